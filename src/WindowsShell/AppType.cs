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
        ModelerProjectPackage
    }
}
