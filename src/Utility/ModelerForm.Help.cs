namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// The help pages open through HelpUtil.
    /// </summary>
    public partial class ModelerForm
    {
        partial void ShowHelpPage(string pageName)
        {
            HelpUtil.OpenHelpPage(pageName);
        }
    }
}
