/*
 * Exported through MEF as an IMicroflowActionType, so the modeler can find the change-variable
 * action with its name, icon and category, and it is marked as allowed in rules. Create returns a
 * new ChangeVariableAction for the given activity.
 */
using System.ComponentModel.Composition;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MicroFlows.Actions.Variables.ChangeVariableActions
{
	[Export(typeof(IMicroflowActionType))]
	class ChangeVariableActionType : IMicroflowActionType
	{
		public MicroflowAction Create(ActionActivity container)
		{
			var action = new ChangeVariableAction(container);
			return action;
		}

		public string Name
		{
			get { return "Change variable"; }
		}

		/// <summary>
		/// Loaded once and shared by all instances of this type.
		/// </summary>
		private static readonly Image icon = Properties.Resources.Variable_change;

		public Image Icon
		{
			get { return icon; }
		}

		public string Category
		{
			get { return "Variable activities"; }
		}

		public bool AllowedInRules
		{
			get { return true; }
		}
	}
}
