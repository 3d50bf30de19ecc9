/*
 * Abstract target of a reported problem: a jump action plus three descriptive texts.
 */
namespace Zenranix.Modeler.Common
{
	public abstract class Location
	{
		public abstract void GoTo();

		public abstract string GetModuleText();

		public abstract string GetDocumentText();

		public abstract string GetElementText();
	}
}
