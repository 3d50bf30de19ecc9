namespace Zenranix.Modeler.WindowsShell
{
    /// <summary>
    /// The kind of an App Store app; an IAppStoreTypeHandler imports each kind. Example apps are
    /// projects (asked for as ExampleApp, handled as ExampleProject), and the "my first app" layouts
    /// are project layouts, an app's appearance: the names of one kind are one value, and the kinds
    /// that make a new project need no open one (AppStoreContainer.CanImportApp).
    /// </summary>
    public enum AppType
    {
        RegularApp,
        Module,
        Widget,
        Appearance,
        Project,
        ModelerProjectPackage,
        /// <summary>An app running in the cloud, which is connected to rather than downloaded.</summary>
        PublishedEnvironment,
        ProjectLayout = Appearance,
        MyFirstApp = Appearance,
        ExampleApp = Project,
        ExampleProject = Project
    }
}
