/*
 * Exports through MEF the "Logging activities" category with weight 6 and Flexible false. It
 * borrows the log message action's icon instead of loading its own.
 */
using System.ComponentModel.Composition;
using System.Drawing;

namespace Zenranix.Modeler.MicroFlows.Actions.Logging
{
	[Export(typeof(IMicroflowActionCategory))]
	class LoggingCategory : IMicroflowActionCategory
	{
		public const string NAME = "Logging activities";

		public float Weight
		{
			get { return 6; }
		}

		public string Name
		{
			get { return NAME; }
		}

		public Image Icon
		{
			get { return LogMessageActionType.icon; }
		}

		public bool Flexible
		{
			get { return false; }
		}
	}
}
