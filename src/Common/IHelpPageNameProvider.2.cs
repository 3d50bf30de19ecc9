/*
 * Exposes the name of a help page for an object through GetHelpPageName.
 */
namespace Zenranix.Modeler.Common
{
	public interface IHelpPageNameProvider
	{
		string GetHelpPageName();
	}
}
