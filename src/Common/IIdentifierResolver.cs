namespace Zenranix.Modeler.Common
{
	/// <summary>
	/// Interface for objects that can resolve identifiers
	/// </summary>
	/// <remarks>Because identifier types are abstract and transparent, they can be tied to the underlying <see cref="Core.IProject"/>
	/// to resolve themselves. This is undesirable for generic use of the class, where you don't want to know about the <see cref="Core.IProject"/>.
	/// This interface allows extracting the core functionality.</remarks>
	public interface IIdentifierResolver
	{
		/// <summary>
		/// Resolve Identifier
		/// </summary>
		T ApplyResolve<T>(Projects.IHasContext context, IIdentifier<T> identifier) where T : class, IIdentifiable;
	}
}
