namespace Zenranix.Modeler.WindowsShell
{
    /// <summary>
    /// A subcategory of the App Store that a listing can be narrowed to: the shell's name for the
    /// App Store views' subcategory, which the App Store tab opens.
    /// </summary>
    public class MxSubcategory : AppStoreConnector.Proxies.MxSubcategory
    {
    }
}
