/*
 * Identifies a document by its module and name. Storage text has the form "Module.Document" and is
 * parsed with a ModuleIdentifier as the single parent. Resolution searches the module's documents
 * of type TType for that name.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.Common
{
	public abstract class NamedDocumentIdentifier<TIdentifier, TType> : IdentifierWithParent<TIdentifier, TType, IModule>
		where TIdentifier : IdentifierWithParent<TIdentifier, TType, IModule>
		where TType : class, INamedDocument
	{
		protected NamedDocumentIdentifier(ModuleIdentifier parentId, string name)
			: base(parentId, name)
		{ }

		[FromStorage]
		public static TIdentifier FromString(string text)
		{
			return FromString<TIdentifier>(text, typeof(ModuleIdentifier));
		}


		protected override IEnumerable<TType> GetObjectsInSameScope(IModule parent)
		{
			return parent.GetDocuments<TType>(false);
		}
	}
}
