/*
 * Debugger failure categories: not found, unauthorized, client side or server side.
 */
namespace Zenranix.Modeler.MicroFlows.Debugger
{
	public enum DebuggerExceptionType
	{
		NotFound,
		Unauthorized,
		Client,
		Server
	}
}
