/*
 * Root contract of the modeler, which gives access to the current IProject.
 */
namespace Zenranix.Modeler.Core
{
	public interface IModelerCore
	{
		IProject Project { get; }
	}
}
