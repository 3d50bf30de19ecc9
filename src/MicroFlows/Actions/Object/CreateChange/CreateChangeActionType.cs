/*
 * Exports through MEF the action type shown as "Create object" in the object category, which is
 * not allowed in rules. Each Create call returns a new CreateChangeAction owned by the given
 * activity, and all instances share one icon.
 */
using System.ComponentModel.Composition;
using System.Drawing;
using Zenranix.Modeler.Properties;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.CreateChange
{
	[Export(typeof(IMicroflowActionType))]
	internal class CreateChangeActionType : IMicroflowActionType
	{
		private static readonly Image icon = Resources.entity_create_change;

		public MicroflowAction Create(ActionActivity container)
		{
			return new CreateChangeAction(container);
		}

		public string Name
		{
			get { return "Create object"; }
		}

		public Image Icon
		{
			get { return icon; }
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
