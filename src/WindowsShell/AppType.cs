namespace Zenranix.Modeler.WindowsShell
{
    /// <summary>
    /// The kind of an App Store app; an IAppStoreTypeHandler imports each kind. Example apps are
    /// projects (asked for as ExampleApp, handled as ExampleProject), and the "my first app" layouts
    /// are project layouts: the names of one kind are one value.
    /// </summary>
    public enum AppType
    {
        RegularApp,
        Module,
        Widget,
        Appearance,
        Project,
        ProjectLayout,
        ModelerProjectPackage,
        /// <summary>An app running in the cloud, which is connected to rather than downloaded.</summary>
        PublishedEnvironment,
        MyFirstApp = ProjectLayout,
        ExampleApp = Project,
        ExampleProject = Project
    }
}
