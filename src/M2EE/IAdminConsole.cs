using System;

namespace Zenranix.M2EE
{
    /// <summary>
    /// The host of an M2EERuntimeControl: runs its server requests behind progress and error
    /// dialogs, and starts and stops the server for its buttons.
    /// </summary>
    public interface IAdminConsole
    {
        /// <summary>Runs action, then onFinish (also when the action failed, before the error is shown).</summary>
        void StartAction(string statusText, Action action, Action onFinish);

        /// <summary>The folder where the DDL commands of a database synchronization are saved.</summary>
        string GetDdlCommandsLogDir();

        bool CanStartServer();
        void StartServer();
        bool CanStopServer();
        void StopServer();
        bool SupportsAdvancedActions();
    }
}
