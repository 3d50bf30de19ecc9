/*
 * Exports through MEF the "Commit object(s)" action type in the object category, which is not
 * allowed in rules. Each Create call returns a new CommitAction owned by the given activity, and
 * all instances share one static icon.
 */
using System.ComponentModel.Composition;
using System.Drawing;
using Zenranix.Modeler.Properties;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.Commit
{
	[Export(typeof(IMicroflowActionType))]
	class CommitActionType : IMicroflowActionType
	{
		private static readonly Image commitObjectsIcon = Resources.entity_commit;

		public MicroflowAction Create(ActionActivity container)
		{
			return new CommitAction(container);
		}

		public string Name
		{
			get { return "Commit object(s)"; }
		}

		public Image Icon
		{
			get { return commitObjectsIcon; }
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
