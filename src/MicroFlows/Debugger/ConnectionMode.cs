/*
 * How the debugger reaches the app: on the local machine or on a remote server.
 */
using System.ComponentModel;

namespace Zenranix.Modeler.MicroFlows.Debugger
{
	public enum ConnectionMode
	{
		[Description("A local app, for example when running from Eclipse.")]
		Local,
		[Description("An app running in the Zenranix Cloud or on another remote server.")]
		Remote
	}
}
