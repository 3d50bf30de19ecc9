/*
 * Stepping commands for the debugger: into, over, out or continue.
 */
namespace Zenranix.Modeler.MicroFlows.Debugger
{
	public enum DebuggerCommand
	{
		StepInto,
		StepOver,
		StepOut,
		Continue
	}
}
