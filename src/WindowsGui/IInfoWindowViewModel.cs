/*
 * About-window data: the version text and named link actions.
 */
using System;
using System.Collections.Generic;

namespace Zenranix.Modeler.WindowsGui
{
    interface IInfoWindowViewModel
    {
        string Version { get; }
        Dictionary<string, Action> GetLinks();
    }
}
