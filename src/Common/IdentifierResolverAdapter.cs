/*
 * Exposes the ApplyResolve extension through the IIdentifierResolver interface, so a null
 * identifier resolves to null instead of throwing.
 */
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
	public class IdentifierResolverAdapter : IIdentifierResolver
	{
		public T ApplyResolve<T>(IHasContext context, IIdentifier<T> identifier) where T : class, IIdentifiable
		{
			return identifier.ApplyResolve(context);
		}
	}
}
