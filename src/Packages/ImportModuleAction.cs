/*
 * How an imported module is placed: added as a new module or replacing an existing one.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Trees;

namespace Zenranix.Modeler.Packages
{
	public enum ImportModuleAction
	{
		[Description("Add as a new module")]
		Add,
		[Description("Replace existing module")]
		Replace
	}
}
