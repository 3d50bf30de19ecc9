/*
 * Exports through MEF the "Log message" action type. It is allowed in rules and is placed in the
 * logging category through LoggingCategory.NAME.
 */
using System.ComponentModel.Composition;
using System.Drawing;
using Zenranix.Modeler.Properties;

namespace Zenranix.Modeler.MicroFlows.Actions.Logging
{
	[Export(typeof(IMicroflowActionType))]
	class LogMessageActionType : IMicroflowActionType
	{
		/// <summary>
		/// Public so LoggingCategory can show this same image as its own icon.
		/// </summary>
		public static readonly Image icon = Resources.log_action;

		public MicroflowAction Create(ActionActivity container)
		{
			return new LogMessageAction(container);
		}

		public string Name
		{
			get { return "Log message"; }
		}

		public Image Icon
		{
			get { return icon; }
		}

		public string Category
		{
			get { return LoggingCategory.NAME; }
		}

		public bool AllowedInRules
		{
			get { return true; }
		}
	}
}
