namespace Zenranix.Modeler.WindowsGui.ProjectManagement
{
    /// <summary>
    /// Each method opens a project from a different source, identified by a GUID, app id or file
    /// path.
    /// </summary>
    public interface IProjectOpener
    {
        /// <returns>True if the project was opened</returns>
        bool OpenTeamServerProject(string projectGuid);

        /// <summary>
        /// Unlike the team server and file openers, this returns nothing, so callers cannot tell
        /// whether the project was opened.
        /// </summary>
        void OpenAppStoreProject(string appStoreAppId);

        /// <summary>
        /// Opens a file project
        /// </summary>
        /// <returns>True if the project was opened</returns>
        bool OpenFileProject(string projectFilePath);
    }
}
