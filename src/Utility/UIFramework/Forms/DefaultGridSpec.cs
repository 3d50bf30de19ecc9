namespace Zenranix.Modeler.Utility.UIFramework.Forms
{
    /// <summary>
    /// Base of the form specifications that the properties view shows for a selected element (not as
    /// a dialog): the fields become the element's properties, group boxes their categories.
    /// </summary>
    public abstract class DefaultGridSpec : DefaultFormSpec
    {
    }
}
