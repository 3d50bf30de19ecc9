/*
 * Exports through MEF the "Change object" action type in the object category, which is not allowed
 * in rules. Each Create call returns a new ChangeAction owned by the given activity, and all
 * instances share one static icon.
 */
using System.ComponentModel.Composition;
using System.Drawing;
using Zenranix.Modeler.Properties;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.Change
{
	[Export(typeof(IMicroflowActionType))]
	class ChangeActionType : IMicroflowActionType
	{
		private static readonly Image changeObjectIcon = Resources.entity_edit;

		public MicroflowAction Create(ActionActivity container)
		{
			return new ChangeAction(container);
		}

		public string Name
		{
			get { return "Change object"; }
		}

		public Image Icon
		{
			get { return changeObjectIcon; }
		}

		public string Category
		{
			get { return ObjectCategory.NAME; }
		}

		public bool AllowedInRules
		{
			get { return false; }
		}
	}
}
