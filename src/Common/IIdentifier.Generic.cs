/*
 * Typed form of IIdentifier. The out keyword makes it covariant, so an identifier of a derived
 * type can be used where a base type is expected.
 */
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
	public interface IIdentifier<out TIdentifiable> : IIdentifier where TIdentifiable : class, INamedObject
	{
		IResult<TIdentifiable> ResolveUncached(IHasContext context);
	}
}
