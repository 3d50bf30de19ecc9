/*
 * Kinds of package; only CustomWidget carries a Description attribute, giving it the readable
 * label "Add-on widget".
 */
using System.ComponentModel;

namespace Zenranix.Modeler.Packages
{
    public enum PackageType
    {
        Document,

        Module,

        Project,

        [Description("Add-on widget")]
        CustomWidget,

        Unknown,
    }
}
