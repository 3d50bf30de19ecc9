namespace Zenranix.Modeler.WindowsShell
{
    /// <summary>
    /// The kind of an App Store app; an IAppStoreTypeHandler imports each kind.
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
        /// <summary>An app running in the cloud, which is connected to rather than downloaded.</summary>
        PublishedEnvironment
    }
}
