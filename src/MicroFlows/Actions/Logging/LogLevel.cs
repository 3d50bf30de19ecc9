/*
 * Log severities ordered from Trace up to Critical. Each member carries UsedImplicitly, which
 * tells code analysis not to report it as unused.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Gui.Forms.Checking;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.MicroFlows.Actions.Logging
{
	public enum LogLevel
	{
		[UsedImplicitly]
		Trace,
		[UsedImplicitly]
		Debug,
		[UsedImplicitly]
		Info,
		[UsedImplicitly]
		Warning,
		[UsedImplicitly]
		Error,
		[UsedImplicitly]
		Critical
	}
}
