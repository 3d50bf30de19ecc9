/*
 * Exports through MEF the "Microflow call" action type. It joins the action call category by that
 * category's NAME constant and is allowed in rules.
 */
using System.ComponentModel.Composition;
using System.Drawing;
using Zenranix.Modeler.Properties;

namespace Zenranix.Modeler.MicroFlows.Actions.Calls.MicroflowCallActions
{
	[Export(typeof(IMicroflowActionType))]
	internal class MicroflowCallActionType : IMicroflowActionType
	{
		private static readonly Image icon = Resources.microflow;

		/// <summary>
		/// Each call builds a new MicroFlowCallAction owned by the given activity; the static icon
		/// is shared.
		/// </summary>
		public MicroflowAction Create(ActionActivity container)
		{
			return new MicroFlowCallAction(container);
		}

		public string Name
		{
			get { return "Microflow call"; }
		}

		public Image Icon
		{
			get { return icon; }
		}

		public string Category
		{
			get { return ActionCallCategory.NAME; }
		}

		public bool AllowedInRules
		{
			get { return true; }
		}
	}
}
