using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels.Paths;

namespace Zenranix.Modeler.Common
{
	/// <summary>
	/// Interface for objects containing an EntityPath, which is basically an
	/// association identifier path starting with the name of an entity. This often has 
	/// To be updatable, either by the Explorer (like expressions) or by the domain model view (like XPath constraints).
	/// </summary>
	public interface IEntityPathContainer : IEntityContainer
	{
		/// <summary>
		/// Path whose first step names the entity; the rest are association steps.
		/// </summary>
		EntityPath EntityPath { get; }
	}
}
