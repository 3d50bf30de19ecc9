/*
 * Lists the kinds of revision line and the repository backends, each backend carrying a readable
 * Description attribute.
 */
namespace Zenranix.Modeler.VersionControl
{
    public enum RevLineType
    {
        Trunk,
        Branch,
        Custom
    }

    public enum RevRepositoryType
    {
        [System.ComponentModel.Description("Team Server")]
        Sprintr,
        [System.ComponentModel.Description("Subversion")]
        Svn
    }
}
