/*
 * Declares the full contract of a domain-model entity: its stored properties, derived read-only
 * views, and the operations that edit, query and walk it. ModelProperty attributes bind members to
 * stored keys, and these keys can differ from the C# names. Several collections come in pairs: a
 * Db-prefixed UndoAwareList holds the stored items and a second member exposes them. Get-prefixed
 * queries return a list, while their Collect-prefixed counterparts append into a caller-supplied
 * list and take a HashSet of entities named beenThere. One set and one list can therefore be
 * threaded through a recursive walk over generalizations.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Images;
using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.DomainModels
{
	/// <summary>
	/// The ModelInterface attribute ties this interface to the "DomainModels"/"Entity" pair. The
	/// string in each ModelProperty is the stored key, for example ImageId is stored as "Image".
	/// </summary>
	[ModelInterface("DomainModels", "Entity")]
	public interface IEntity : ICopyable, IDeletable, IContextMenu, IDragDropTarget, ICanSelectImage, IDocumentedObject, IAccessRuleContainer, INamedDocumentObject, IIdentifiable
	{
		[ModelProperty("Image", RetentionType.Exposed)]
		ImageIdentifier ImageId { get; set; }

		/// <summary>
		/// Stored under "MaybeGeneralization". The "Generalization" key belongs to the Hidden
		/// OldGeneralizationId further down, so the two must not be confused when mapping keys.
		/// </summary>
		[ModelProperty("MaybeGeneralization", RetentionType.Exposed)]
		GeneralizationBase GeneralizationBase { get; set; }
		
		/// <summary>
		/// The four Old-prefixed flags keep their stored keys but use RetentionType.Hidden, unlike
		/// the Exposed members around them.
		/// </summary>
		[ModelProperty("HasCreatedDateAttr", RetentionType.Hidden)]
		bool OldHasCreatedDateAttr { get; set; }
		
		[ModelProperty("HasChangedDateAttr", RetentionType.Hidden)]
		bool OldHasChangedDateAttr { get; set; }
		
		[ModelProperty("HasOwnerAttr", RetentionType.Hidden)]
		bool OldHasOwnerAttr { get; set; }
		
		[ModelProperty("HasChangedByAttr", RetentionType.Hidden)]
		bool OldHasChangedByAttr { get; set; }

		/// <summary>
		/// IsIdentifier makes GUID the identifying property. The new modifier hides the same-named
		/// inherited member, so which member a caller reaches depends on the static type of its
		/// reference; the same holds for QualifiedName, Name, UnqualifiedName, Location,
		/// AccessRules and Container.
		/// </summary>
		[ModelProperty("GUID", RetentionType.Exposed, IsIdentifier = true)]
		new Guid Guid { get; set; }

		[ModelProperty("QualifiedName", RetentionType.Getter)]
		new string QualifiedName { get; }

		[ModelProperty("Name", RetentionType.Editable)]
		new string Name { get; set; }

		[ModelProperty("UnqualifiedName", RetentionType.Getter)]
		new string UnqualifiedName { get; }

		[Utility.UINameProperty]
		string FullName { get; }

		[ModelProperty("Generalization", RetentionType.Hidden)]
		EntityIdentifier OldGeneralizationId { get; set; }

		[ModelProperty("Location", RetentionType.Editable)]
		new Point Location { get; set; }

		/// <summary>
		/// DbAttributes holds concrete Attr items in a Mergeable undo-aware list. Attributes below
		/// exposes them through the IAttr interface.
		/// </summary>
		[ModelProperty("Attributes", RetentionType.Exposed, Mergeable = true)]
		Utility.UndoAwareList<Attr> DbAttributes { get; }

		IEnumerable<IAttr> Attributes { get; }

		[ModelProperty("ValidationRules", RetentionType.Exposed, Mergeable = true)]
		Utility.UndoAwareList<ValidationRule> DbValidationRules { get; }

		IList<ValidationRule> ValidationRules { get; }

		[ModelProperty("Events", RetentionType.Exposed, Mergeable = true)]
		Utility.UndoAwareList<EntityEvent> DbEvents { get; }
		Utility.ReadOnlyList<EntityEvent> Events { get; }

		[ModelProperty("Indexes", RetentionType.Exposed, Mergeable = true)]
		Utility.UndoAwareList<EntityIndex> DbIndexes { get; }
		IList<EntityIndex> Indexes { get; }

		EntityIdentifier Identifier { get; }

		/// <summary>
		/// DbAccessRules and AccessRules share the key "AccessRules": the first is marked Editable
		/// and the second Getter.
		/// </summary>
		[ModelProperty("AccessRules", RetentionType.Editable, Mergeable = true)]
		IList<AccessRule> DbAccessRules { get; }

		[ModelProperty("AccessRules", RetentionType.Getter)]
		new IList<AccessRule> AccessRules { get; }

		bool Editable { get; }
		bool HasGeneralization { get; }
		IEntity Generalization { get; }
		bool Persistable { get; }
		new IDomainModel Container { get; set; }

		/// <summary>
		/// With the default flags the result holds the entity's own and inherited attributes,
		/// without system ones. CollectAttributes takes the same three flags plus the visited set
		/// and the output list.
		/// </summary>
		List<IAttr> GetAttributes(bool includeInherited = true, bool includeSelf = true, bool includeSystem = false);
		void CollectAttributes(bool includeInherited, bool includeSelf, bool includeSystem, HashSet<IEntity> beenThere,
		                       List<IAttr> result);

		void AddAttribute(Attr attribute, int index = -1);
		void MoveAttributeUp(Attr attribute);
		void MoveAttributeDown(Attr attribute);

		bool IsCreateAllowed(Security.IUserRole userRole);

		void DeleteAttribute(Attr attribute);
		string UniqueAttributeName(string prefix = "Attribute", bool allowNameCapture = false);
		AbstractAssociation AddAssociation(IEntity child, bool allowNameCapture = false);
		AbstractAssociation AddAssociation(IEntity child, string associationName);
		/// <summary>
		/// By default this returns Reference and ReferenceSet associations in the Normal direction,
		/// with inherited ones included and system ones left out. allowedTypes is a flag
		/// combination, so callers can OR further types into it.
		/// </summary>
		List<IAssociation> GetAssociations(bool includeInherited = true, AssociationDirection direction = AssociationDirection.Normal,
		                                   AssociationType allowedTypes = AssociationType.Reference | AssociationType.ReferenceSet, bool includeSystem = false);
		void CollectAssociations(bool includeInherited, AssociationDirection direction, AssociationType allowedTypes,
		                         bool includeSystem, HashSet<IEntity> beenThere, List<IAssociation> result);
		bool IsParentOf(IAssociation assoc);
		bool IsChildOf(IAssociation assoc);
		bool IsOwnerOf(IAssociation assoc);
		IEnumerable<IAssociation> GetDirectlyParentedAssociations();

		void AddValidationRule(ValidationRule rule);
		void RemoveValidationRule(ValidationRule rule);
		void AddEvent(EntityEvent mxEvent);
		void RemoveEvent(EntityEvent mxEvent);

		void AddIndex(EntityIndex index);
		void RemoveIndex(EntityIndex index);
		void AddAccessRule(AccessRule accessRule);
		void RemoveAccessRule(AccessRule accessRule);
		void UpdateAccessRules();
		bool AreAccessRulesUpToDate();

		bool HasSpecializations();
		/// <summary>
		/// GeneralizationsIncludingSelf returns an IList, while CollectGeneralizationsIncludingSelf
		/// appends the same kind of result into a caller's list.
		/// </summary>
		IList<IEntity> GeneralizationsIncludingSelf();
		void CollectGeneralizationsIncludingSelf(List<IEntity> result);
		List<IEntity> SpecializationsIncludingSelf();
		List<IEntity> SortedSpecializationsIncludingSelf();
		bool IsSpecializationOf(IEntity that);
		void UnsafeRename(string newName);
		bool Rename(ActionMode mode, string newName);

		void CollectUsages(Usages usages);

		[Utility.OldStyle("Use AttributePathConfig or EntityPathConfig instead of MemberTreeConfig")]
		Utility.Trees.Node GetMemberTree(Paths.IPath targetPath, MemberTreeConfig config);

		/// <summary>
		/// This overload carries recursion state: pathSoFar is the entity path reached so far, and
		/// followedAReferenceSet records whether a reference set was crossed along it.
		/// </summary>
		Utility.Trees.Node GetMemberTree(MemberTreeConfig config, Paths.EntityPath pathSoFar, bool followedAReferenceSet, Paths.IPath targetPath);
		void SetGeneralization(IEntity generalization);
		ICopyable GetCopy();
		void CollectJavaFiles(Dependencies.JavaFiles javaFiles, bool includeProxies);
		bool IsMemberAccessable(Security.IUserRole userRole, Identifier memberId, bool write);

		void MoveValidationRuleDown(ValidationRule validationRule);
		void MoveValidationRuleUp(ValidationRule validationRule);
	}
}
