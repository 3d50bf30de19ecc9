/*
 * Declares a named, stored model object with a context, which can be referred to through its
 * Identifier.
 */
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
	public interface IIdentifiable : INamedObject, IStorageObject, IHasContext
	{
		Identifier Identifier { get; }
	}
}
