/*
 * Collects, for a storage unit, which document objects refer to which identifiers or paths, and
 * answers lookups over those records. Usages.CollectUsages hands the collection to every
 * IHasUsages object in the unit, and each calls AddUsage back. The fluent setters on the returned
 * Usage then mark it as relevant to the user, ignored in checks, or needing module roles.
 * FindUsagesOf filters the list by identifier, relevance and containment, GetUniqueName uses it to
 * find a free name, and IdsThatNeedModuleRoles gathers identifiers from public usages.
 * UITypeEditorUtil separately recovers the edited object from a property grid context.
 */
namespace Zenranix.Modeler.Common
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Linq;
	using Zenranix.Modeler.DomainModels.Paths;
	using Zenranix.Modeler.Storage;
	using Zenranix.Modeler.Utility;
	using Zenranix.Modeler.Utility.Property;
	using Zenranix.Modeler.Utility.UIFramework.PropertyGrid;

	[DebuggerDisplay("{DebuggerDisplay, nq}")]
	public class Usage
	{
		/// <summary>
		/// Holds every identifier reachable from the target, nested ones included through
		/// GetAllIdentifiers; cachedToplevelIdentifiers holds only the direct identifier or the
		/// path's own identifiers.
		/// </summary>
		readonly Lazy<IList<IIdentifier>> cachedIdentifiers;
		readonly Lazy<IDocument> cachedDocument;
		readonly Lazy<IDocumentObject> cachedFocusableOrigin;
		readonly Lazy<IList<IIdentifier>> cachedToplevelIdentifiers;

		/// <summary>
		/// Sets the defaults shared by both public constructors: relevant to the user, not ignored
		/// in checks, and IsPublicUse left false.
		/// </summary>
		Usage(IDocumentObject origin, string propertyName)
		{
			Origin = origin;
			PropertyName = propertyName;
			IsRelevantToUser = true;
			IsIgnoredInChecks = false;
			cachedDocument = new Lazy<IDocument>(() => Origin.GetDocument());
			cachedFocusableOrigin = new Lazy<IDocumentObject>(() => DocumentObjectUtil.GetFocusObject(Origin));
		}

		public Usage(IDocumentObject origin, IIdentifier identifier, string propertyName) : this(origin, propertyName)
		{
			Identifier = identifier;
			// The lambda runs only when Identifiers is first read, so a Usage built with a null
			// identifier works until that list is requested.
			cachedIdentifiers = new Lazy<IList<IIdentifier>>(() => identifier.GetAllIdentifiers().ToList());
			cachedToplevelIdentifiers = new Lazy<IList<IIdentifier>>(() => ObjectUtil.Singleton(identifier).ToList());
		}

		public Usage(IDocumentObject origin, IPath path, string propertyName) : this(origin, propertyName)
		{
			Path = path;
			// Flattens every segment of the path into its identifiers, so a lookup matches any
			// identifier anywhere in the path.
			cachedIdentifiers = new Lazy<IList<IIdentifier>>(() => path.Identifiers.SelectMany(id => id.GetAllIdentifiers()).ToList());
			cachedToplevelIdentifiers = new Lazy<IList<IIdentifier>>(() => path.Identifiers.ToList());
		}

		IIdentifier Identifier { get; set; }
		IPath Path { get; set; }

		public IDocumentObject Origin { get; private set; }
		public string PropertyName { get; private set; }
		public bool IsRelevantToUser { get; private set; }
		public bool IsIgnoredInChecks { get; private set; }
		public bool IsPublicUse { get; private set; }

		bool HasPath => Path != null;
		public IList<IIdentifier> Identifiers => cachedIdentifiers.Value;
		public IList<IIdentifier> ToplevelIdentifiers => cachedToplevelIdentifiers.Value;
		public IDocument Document => cachedDocument.Value;
		public IDocumentObject FocusableOrigin => cachedFocusableOrigin.Value;

		/// <summary>
		/// Describes the path when there is one, otherwise the single identifier.
		/// </summary>
		public string Description => HasPath ? Zenranix.Modeler.Utility.Description.TypeAndName(Path, false, true) : Zenranix.Modeler.Utility.Description.TypeAndName(Identifier, false, true);

		[PublicAPI]
		public Usage RelevantToUser(bool isRelevantToUser)
		{
			IsRelevantToUser = isRelevantToUser;
			return this;
		}

		[PublicAPI]
		public Usage NeedsModuleRoles(bool needsModuleRoles)
		{
			// Applies only to identifier usages. Passing false never clears IsPublicUse once it
			// has been set.
			Validate.Precondition(!HasPath, "Paths cannot need module roles");
			if (Identifier != null && needsModuleRoles)
			{
				IsPublicUse = true;				
			}
			return this;
		}

		[PublicAPI]
		public Usage IgnoreInChecks(bool isIgnoredInChecks)
		{
			IsIgnoredInChecks = isIgnoredInChecks;
			return this;
		}

		[UsedImplicitly]
		public string DebuggerDisplay
		{
			get
			{
				var identifierDesc = HasPath ? Path.DebuggerDisplay : Identifier.DebuggerDisplay;
				return $"Document = {((IStorageObject) Document).DebuggerDisplay}, Identifier = {identifierDesc}";
			}
		}
	}

	public class Usages : IUsages
	{
		readonly List<Usage> collection;
		/// <summary>
		/// Built on first access from the usages present at that moment, so read
		/// IdsThatNeedModuleRoles only after all usages are added; later additions are not
		/// reflected.
		/// </summary>
		readonly Lazy<HashSet<IIdentifier>> publicIdsCache;

		public static Usages CollectUsages(IStorageUnit unit)
		{
			var result = new Usages();
			result.AddUsages(unit);
			return result;
		}

		void AddUsages(IStorageUnit unit)
		{
			NamedDocument.ForEachObjectDo<IHasUsages>(unit, hasUsages => { hasUsages.CollectUsages(this); return true; }, false);
		}

		public Usages()
		{
			collection = new List<Usage>();
			publicIdsCache = new Lazy<HashSet<IIdentifier>>(() => GetIdsThatNeedModuleRoles().ToSet());
		}

		public HashSet<IIdentifier> IdsThatNeedModuleRoles => publicIdsCache.Value;

		IEnumerable<IIdentifier> GetIdsThatNeedModuleRoles() => collection.Where(usage => usage.IsPublicUse).SelectMany(usage => usage.Identifiers);

		public Usage AddUsage(IDocumentObject origin, IIdentifier identifier, string propertyName = "")
		{
			Zenranix.Modeler.Utility.Validate.ArgumentNotNull(origin, "origin");
			var usage = new Usage(origin, identifier, propertyName);
			// A null target still yields a Usage, so chained setter calls keep working, but it is
			// not stored and no lookup can find it.
			if (identifier != null)
			{
				collection.Add(usage);
			}
			return usage;
		}

		[UsedImplicitly]
		public Usage AddUsage(IDocumentObject origin, IPath identifier, string propertyName = "")
		{
			Zenranix.Modeler.Utility.Validate.ArgumentNotNull(origin, "origin");
			var usage = new Usage(origin, identifier, propertyName);
			if (identifier != null)
			{
				collection.Add(usage);
			}
			return usage;
		}

		/// <summary>
		/// Tries prefix, prefix_2, prefix_3 and so on, with no upper bound. For example, prefix
		/// "Entity" with existing names {"entity", "Entity_2"} and no createId skips the first two
		/// candidates (the first case-insensitively) and returns "Entity_3". With createId, a
		/// candidate is also rejected while its identifier has any recorded usage.
		/// </summary>
		public string GetUniqueName(string prefix, IEnumerable<string> existingNames, Func<string, Identifier> createId = null)
		{
			var names = existingNames.ToSet();
			string name;
			for (var i = 1; true; i++)
			{
				name = prefix + (i > 1 ? "_" + i : "");
				if (names.Contains(name, StringComparer.InvariantCultureIgnoreCase))
				{
					continue;
				}
				var id = createId == null ? null : createId(name);
				// Passing a null object with skipContainedReferences false means FindUsagesOf
				// never touches obj.
				if (id == null || FindUsagesOf(null, id, false, false).Count <= 0)
				{
					break;
				}
			}
			return name;
		}

		public ReadOnlyList<Usage> GetAllUsages()
		{
			return collection.ReadOnly();
		}

		/// <summary>
		/// A usage matches when the identifier appears anywhere among its identifiers, nested ones
		/// included. obj is only read when skipContainedReferences is true.
		/// </summary>
		public IList<Usage> FindUsagesOf(IStorageObject obj, IIdentifier identifier, bool skipContainedReferences, bool onlyRelevantReferences)
		{
			var allReferences = new List<Usage>();
			HashSet<IStorageObject> containedObjects = null;
			if (skipContainedReferences)
			{
				containedObjects = new HashSet<IStorageObject>(obj.GetAllStorageObjects<IStorageObject>());
			}
			foreach (var usage in collection)
			{
				if (!usage.Identifiers.Contains(identifier))
				{
					continue;
				}
				// Relevant-only mode drops usages flagged irrelevant, those that reach the
				// identifier only through nesting, and any usage whose document, origin and
				// property name repeat an earlier kept one, so the first wins.
				if (onlyRelevantReferences && (!usage.IsRelevantToUser || !usage.ToplevelIdentifiers.Contains(identifier) || allReferences.Exists(r => (r.Document == usage.Document) && (r.Origin == usage.Origin) && (r.PropertyName == usage.PropertyName))))
				{
					continue;
				}
				if (skipContainedReferences)
				{
					// Falls back to the document when there is no origin, then skips references
					// coming from obj's own storage objects.
					var containingObject = usage.Origin ?? (IStorageObject) usage.Document;
					if (containedObjects.Contains(containingObject))
					{
						continue;
					}
				}
				allReferences.Add(usage);
			}
			return allReferences;
		}

	}


	public static class UITypeEditorUtil
	{
		public static TObj ExtractDocumentObject<TObj>(ITypeDescriptorContext context)
			where TObj : class
		{
			// Tries the property-grid descriptor route first. Otherwise it casts context.Instance
			// directly, which throws if the instance is not a TObj.
			return GetDocumentObjectFromPropertiesDescriptor<TObj>(context) ?? (TObj) context.Instance;
		}

		static TObj GetDocumentObjectFromPropertiesDescriptor<TObj>(ITypeDescriptorContext context)
			where TObj : class
		{
			var pd = context.Instance as PropertiesDescriptor;
			var po = pd.Apply(pdPD => pdPD.PropertiesObject, null);
			// Checks document-object properties before form-spec properties. For a form spec, the
			// object returned is its UndoManagerProvider.
			return po.Apply(poPO => GetDocumentObjectFromDocumentObjectPropertiesDocument<TObj>(poPO) ?? GetDocumentObjectFromFormSpec<TObj>(poPO), default(TObj));
		}

		static TObj GetDocumentObjectFromDocumentObjectPropertiesDocument<TObj>(IPropertiesObject propertiesObject)
			where TObj : class
		{
			return (propertiesObject as IDocumentObjectProperties).Apply(dop => (TObj)(object)dop.GetDocumentObject(), default(TObj));
		}

		static TObj GetDocumentObjectFromFormSpec<TObj>(IPropertiesObject propertiesObject)
			where TObj : class
		{
			return (propertiesObject as PropertiesObjectFromFormSpec).Apply(poffs => (TObj)(object)poffs.UndoManagerProvider, default(TObj));
		}
	}
}
