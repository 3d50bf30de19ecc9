/*
 * Exports through MEF the "Java action call" action type. It joins the action call category by
 * that category's NAME constant and is allowed in rules.
 */
using System.ComponentModel.Composition;
using System.Drawing;
using Zenranix.Modeler.Properties;

namespace Zenranix.Modeler.MicroFlows.Actions.Calls.JavaActionCallActions
{
	[Export(typeof(IMicroflowActionType))]
	internal class JavaActionCallActionType : IMicroflowActionType
	{
		private static readonly Image icon = Resources.JavaAction;

		/// <summary>
		/// Each call builds a new JavaActionCallAction owned by the given activity, while the icon
		/// stays one static image.
		/// </summary>
		public MicroflowAction Create(ActionActivity container)
		{
			return new JavaActionCallAction(container);
		}

		public string Name
		{
			get { return "Java action call"; }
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
