/*
 * Kinds of debugger disconnection: silent, after an exception, or by session takeover.
 */
namespace Zenranix.Modeler.MicroFlows.Debugger
{
	public enum DisconnectedType
	{
		Silent,
		Exception,
		SessionTakeover
	}
}
