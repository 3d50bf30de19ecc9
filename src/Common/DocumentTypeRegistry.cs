/*
 * Plugin that gathers every exported document type through MEF imports, indexes them by their
 * document class, answers lookups and builds a listing grouped by category for display. Init must
 * run before any lookup, because the dictionary is filled only there. Init also registers each
 * type's icon and its name and lower name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Utility;
using System.ComponentModel.Composition;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Projects;

namespace Zenranix.Modeler.Common
{
	[Export(typeof(IPlugin))]
	public class DocumentTypeRegistry : PluginBase<DocumentTypeRegistry>, IDocumentTypeRegistry
	{
		public const string COMMON_CATEGORY = "Common";
		public const string PAGE_RESOURCES_CATEGORY = "Page resources";
		public const string RESOURCES_CATEGORY = "Resources";
		public const string INTEGRATION_CATEGORY = "Integration";

		private readonly Dictionary<Type, IDocumentType> entries = new Dictionary<Type, IDocumentType>();

		[ImportMany, UsedImplicitly]
		private IEnumerable<IDocumentType> DocumentTypes { get; set; }

		public override void Init()
		{
            foreach (var documentType in DocumentTypes)
            {
                Type type = documentType.Type;
                // A second document type that claims the same class fails validation instead of
                // overwriting the first entry.
                Validate.Argument(!entries.ContainsKey(type), string.Format("TDocument type '{0}' is already registered", type.FullName));
                entries.Add(type, documentType);
                ImageRegistry.Register(type, documentType.Icon);
                Description.RegisterTypeName(type, false, documentType.Name);
                Description.RegisterTypeName(type, true, documentType.LowerName);
            }
		}

		public IEnumerable<INamedDocumentType> NamedDocumentTypes { get { return entries.Values.OfType<INamedDocumentType>(); } }
		public IEnumerable<IProjectDocumentType> ProjectDocumentTypes { get { return entries.Values.OfType<IProjectDocumentType>(); } }

		public IDocumentType Get(IDocument document)
		{
			return GetInner(document.GetType());
		}

		public IProjectDocumentType Get(ProjectDocument document)
		{
			// The cast assumes the entry registered for this class implements
			// IProjectDocumentType; if it does not, it throws InvalidCastException.
			return (IProjectDocumentType)GetInner(document.GetType());
		}

		public INamedDocumentType Get(INamedDocument document)
		{
			return (INamedDocumentType)GetInner(document.GetType());
		}

        public NamedDocumentType<TDocument> Get<TDocument>() where TDocument : class, INamedDocument
        {
            return (NamedDocumentType<TDocument>)GetInner(typeof(TDocument));
        }

		private IDocumentType GetInner(Type type)
		{
			// Lookup is by exact runtime type, so an unregistered class fails validation,
			// including a subclass of a registered class.
			Validate.Argument(entries.ContainsKey(type), string.Format("Type '{0}' is not a registered type", type.FullName));
			return entries[type];
		}

		public KeyValueList<List<INamedDocumentType>> GetAllCategorized()
		{
			// The four standard categories are seeded before the loop, ahead of any other category
			// it adds, so they are present even if briefly empty.
			var list = new KeyValueList<List<INamedDocumentType>>
            {
                { COMMON_CATEGORY, new List<INamedDocumentType>() },
                { PAGE_RESOURCES_CATEGORY, new List<INamedDocumentType>() },
                { INTEGRATION_CATEGORY, new List<INamedDocumentType>() },
                { RESOURCES_CATEGORY, new List<INamedDocumentType>() }
            };
		    // Only visible named types are listed, sorted by name, so each category's list comes
		    // out alphabetical.
		    var t = from dt in entries.Values.OfType<INamedDocumentType>() where dt.Visible orderby dt.Name select dt;
			foreach (var documentType in t)
			{
				// A category not seen yet gets its own list the first time one of its types
				// appears.
				if (!list.Keys.Contains(documentType.Category))
				    list.Add(documentType.Category, new List<INamedDocumentType>());
				list[documentType.Category].Add(documentType);
			}
			//Remove empty categories
		    list.RemoveAll(p => p.Value.Count == 0);
		    return list;
		}
	}
}
