namespace Zenranix.Modeler.MicroFlows
{
	/// <summary>
	/// An object that refers to variables by name; see UseVariablesUtil for the two ways
	/// (IUseVariable and IUseVariables) it does so.
	/// </summary>
	public interface IUseVariableBase
	{
	}
}
