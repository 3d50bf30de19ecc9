/*
 * An exclusive split takes its condition either from an expression or from a rule.
 */
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility.Gui.Forms;
using Zenranix.Modeler.Utility.Gui.Forms.Checking;

namespace Zenranix.Modeler.MicroFlows
{
	public enum ExclusiveSplitType
	{
		Expression,
		Rule
	}
}
