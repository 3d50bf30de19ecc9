namespace Zenranix.Modeler.Common
{
	/// <summary>
	/// Represents a storage object that can collect its usages of other objects.
	/// </summary>
	public interface IHasUsages
	{
		/// <summary>
		/// Collects the usages of other objects by this storage object.
		/// </summary>
		/// <param name="usages">Instance of <see cref="Usages"/> to collect the usages in</param>
		void CollectUsages(Usages usages);
	}
}
