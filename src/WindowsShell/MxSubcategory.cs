namespace Zenranix.Modeler.WindowsShell
{
    /// <summary>A subcategory of the App Store that a listing can be narrowed to.</summary>
    public class MxSubcategory
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
