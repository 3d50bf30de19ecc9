/*
 * Exports through MEF the "Delete object(s)" action type in the object category, which is not
 * allowed in rules. Each Create call returns a new DeleteAction owned by the given activity, and
 * all instances share one static icon.
 */
using System.ComponentModel.Composition;
using System.Drawing;
using Zenranix.Modeler.Properties;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.Delete
{
	[Export(typeof(IMicroflowActionType))]
	class DeleteActionType : IMicroflowActionType
	{
		private static readonly Image deleteObjectIcon = Resources.entity_delete;

		public MicroflowAction Create(ActionActivity container)
		{
			return new DeleteAction(container);
		}

		public string Name
		{
			get { return "Delete object(s)"; }
		}

		public Image Icon
		{
			get { return deleteObjectIcon; }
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
