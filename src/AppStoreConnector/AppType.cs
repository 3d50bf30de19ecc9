namespace Zenranix.Modeler.AppStoreConnector
{
    /// <summary>
    /// The kind of an App Store app. The names are those of WindowsShell.AppType, by which the
    /// Modeler's importer handles a download, plus published environments, which are connected to
    /// rather than downloaded.
    /// </summary>
    public enum AppType
    {
        RegularApp,
        Module,
        Widget,
        Appearance,
        Project,
        ProjectLayout,
        MyFirstApp,
        ExampleApp,
        ExampleProject,
        ModelerProjectPackage,
        PublishedEnvironment
    }
}
