/*
 * Plugin that exposes a RunModeChanged event carrying a ProjectRunMode value.
 */
using System;

namespace Zenranix.Modeler.Runners
{
    public interface IRunProjectPlugin
    {
        event Action<ProjectRunMode> RunModeChanged;
    }
}
