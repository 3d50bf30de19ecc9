/*
 * Starts and stops a project at runtime and tells whether it is running. It declares events for
 * runtime start and stop.
 */
using System;
using Zenranix.Modeler.Core;

namespace Zenranix.Modeler.Deployment
{
    public interface IRunner
    {
        bool Running { get; }
        void Start(IProject project, bool updateRunningProject);
        bool Stop();
        event Action RuntimeStarted;
        event Action RuntimeStopped;
    }
}
