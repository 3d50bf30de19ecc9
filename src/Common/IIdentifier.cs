using System;
using System.Collections.Generic;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
	/// <summary>
	/// Identifier is a reference to an object. They are resolved by <see cref="IIdentifierResolver"/>.
	/// </summary>
	public interface IIdentifier
	{
		/// <summary>
		/// Name as written in the reference, not necessarily the resolved object's name.
		/// </summary>
		string Name { get; }

		/// <summary>
		/// Return type of the IIdentifier, or the object type that this Identifier identifies, i.e. Entity, Microflow, etc.
		/// </summary>
		System.Type ResolvedType { get; }

		/// <summary>
		/// Identifiers refer to the "same" object if they can be serialized to the same string. Problems with mutability are caused by this
		/// interface. This method makes Identifiers identical, that is, in such a way that they would serialize to the same string.
		/// </summary>
		/// <param name="newIdentifier">Identifier let this identifier refer to the same object</param>
		void MakeIdenticalTo(IIdentifier newIdentifier);

		/// <summary>
		/// IIdentifier's can reference multiple IIdentifier's, i.e. we reference a parameter of a Microflow with an identifier
		/// that is an IIdentifier for the Microflow, and has an IIdentifier for the primitive type for the Microflow parameter.
		/// That means that when doing a rename of a Microflow, we need to remove all usages to Microflow identifiers
		/// that have the old name in it.
		/// </summary>
		/// <returns>All IIdentifiers that can be found inside the current IIdentifier</returns>
		IEnumerable<IIdentifier> GetAllIdentifiers();

		/// <summary>
		/// Resolves without a cache, so each call repeats the lookup in the given context; the
		/// result carries failure instead of a null object.
		/// </summary>
		Result<INamedObject> ResolveUntypedUncached(IHasContext context);

		/// <summary>
		/// Short text meant for display while debugging.
		/// </summary>
		string DebuggerDisplay { get; }
	}
}
