using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.Common
{
	/// <summary>
	/// Interface for the class containing the logic to find the usages of an IIdentifiable
	/// </summary>
	public interface IUsageFinder
	{
		/// <summary>
		/// The method that is used to find the usages
		/// </summary>
		void FindUsages(IIdentifiable identifiable);
	}
}
