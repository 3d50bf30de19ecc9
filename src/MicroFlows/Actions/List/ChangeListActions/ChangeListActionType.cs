/*
 * Exports the change list action to MEF as an IMicroflowActionType that creates ChangeListAction
 * instances for an activity and supplies its name, shared icon, category and permission for rules.
 */
using Zenranix.Modeler.Properties;
using System.ComponentModel.Composition;
using System.Drawing;

namespace Zenranix.Modeler.MicroFlows.Actions.List.ChangeListActions
{
	[Export(typeof(IMicroflowActionType))]
	class ChangeListActionType : IMicroflowActionType
	{
		public MicroflowAction Create(ActionActivity container)
		{
			return new ChangeListAction(container);
		}

		public string Name
		{
			get { return "Change list"; }
		}

		private static readonly Image icon = Resources.entities_edit;
		public Image Icon
		{
			get { return icon; }
		}

		public string Category
		{
			get { return "List activities"; }
		}

		public bool AllowedInRules
		{
			get { return true; }
		}
	}
}
