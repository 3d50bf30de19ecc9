/*
 * Models one domain-model entity: its name, position, image, documentation and generalization,
 * plus lists of attributes, validation rules, events, indexes and access rules. Each of these
 * except the name is held in an undo-aware wrapper, and most edits go through UndoManager so they
 * can be undone. Inherited attributes and associations come from GeneralizationBase, which also
 * decides persistability. Association and specialization queries scan every module of the project,
 * and some of their results are cached in ResolveCache. The class also builds lazily expanding
 * member trees and context menus for the editor, reports model problems, and moves the entity to
 * another module with undo switched off on both domain models.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.DockControls;
using Zenranix.Modeler.DomainModels.GUI;
using Zenranix.Modeler.DomainModels.Model;
using Zenranix.Modeler.DomainModels.Paths;
using Zenranix.Modeler.Dependencies;
using Zenranix.Modeler.Images;
using Zenranix.Modeler.JavaActions;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Security;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.Gui;
using Zenranix.Modeler.Utility.Gui.Icons;
using Zenranix.Modeler.Utility.Trees;
using Zenranix.Modeler.Utility.UIFramework.Forms;
using Zenranix.Modeler.Utility.Undo;

namespace Zenranix.Modeler.DomainModels
{
	[ModelClass( "DomainModels", "EntityImpl", IndependentProperties = true, OldQualifiedNames = new[] { "DomainModels$Entity" } )]
	[FocusObject]
	public class Entity : DocumentObject<IDomainModel>, IEntity, ICopyable, IDeletable, IContextMenu, IDragDropTarget, ICanSelectImage, IDocumentedObject, IAccessRuleContainer, ICustomPropertiesProvider
	{
        // Plain field, not undo-aware: the Name setter and UnsafeRename change it with no undo
        // record, while Rename passes do and undo lambdas to Refactoring.Rename.
        private string name;
        // Starts as a NoGeneralization. Swapping it for a Generalization changes
        // HasGeneralization, Persistable and the inherited members that the Collect methods
        // return.
        private readonly UndoAware<GeneralizationBase> _generalizationBase;
	    private readonly UndoAware<Point> _location;
		private readonly UndoAwareList<Attr> attributes;
		private readonly UndoAware<string> _documentation;
		private readonly UndoAwareList<ValidationRule> validationRules;
		private readonly UndoAwareList<EntityEvent> events;
		private readonly UndoAwareList<EntityIndex> indexes;
        private readonly UndoAwareList<AccessRule> accessRules;
		// Returned by Image only when no ImageId is set and the entity is not persistable.
		private static readonly Image persistableEntityIcon = Resources.nonPersistableEntity; 
		// Name rules used both by Rename and by Check.
		private static readonly NameConfig nameConfig = NameConfig.StrictMaxLength255;

        private static readonly System.Drawing.Bitmap associationIcon = Resources.association;
		private static readonly System.Drawing.Bitmap attributeIcon = Resources.attribute;
		private static readonly System.Drawing.Bitmap inheritedAttrIcon = Resources.attribute_inherited;
        private static readonly System.Drawing.Bitmap specializedEntitiesIcon = Resources.DerivedEntities;

		private static readonly Image microflowIcon = Resources.microflow;
		private static readonly Image eventsIcon = Resources.events2;
		private static readonly Image metaObjectIcon = Resources.entity;
		private static readonly Image validationRuleIcon = Resources.check;
		// Associations that IsMemberAccessable reports as readable but never writable, whatever
		// the access rules say.
		private static readonly IList<AssociationIdentifier> systemAssociations = ListUtil.New( SystemModule.UserRolesId, SystemModule.ChangedById, SystemModule.OwnerId, SystemModule.UserLanguageId, SystemModule.UserTimeZoneId );
		private static readonly Image moduleIcon = Resources.module;

        private readonly UndoAware<ImageIdentifier> _image;
	    // Every new instance gets a fresh Guid, no generalization, empty member lists, a null
	    // image and empty documentation.
	    public Entity(IDomainModel container, string name, Point location)
			: base(container)
		{
			Guid = Guid.NewGuid();
			this.name = name;
            _generalizationBase = new UndoAware<GeneralizationBase>(this, new NoGeneralization(this));
		    _location = new UndoAware<Point>(this, location);
            attributes = new UndoAwareList<Attr>(this);
            _image = new UndoAware<ImageIdentifier>(this, null);
            _documentation = new UndoAware<string>(this, "");
			validationRules = new UndoAwareList<ValidationRule>(this);
			events = new UndoAwareList<EntityEvent>(this);
			indexes = new UndoAwareList<EntityIndex>(this);
			accessRules = new UndoAwareList<AccessRule>(this);
		}

		public Entity(IDomainModel container, string name)
			: this(container, name, new Point(0, 0))
		{}

		// Gives an entity with an empty name at the origin, with all other state as in the main
		// constructor.
		[UsedImplicitly]
		private Entity(IDomainModel container) : this(container, "", new Point(0, 0)) { }

		public IDocumentObject Context { get { return this; } }

        public ImageIdentifier ImageId
        {
            get { return _image.Value; }
            // PropDo records the change, so undo restores the previous image identifier.
            set { UndoManager.PropDo(this, "change image", () => _image.Value = value); }
        }

        public GeneralizationBase GeneralizationBase
        {
            get { return _generalizationBase.Value; }
            set { UndoManager.PropDo(this, "generalization", () => _generalizationBase.Value = value); }
        }

        bool IEntity.OldHasCreatedDateAttr { get; set; }

        bool IEntity.OldHasChangedDateAttr { get; set; }

        bool IEntity.OldHasOwnerAttr { get; set; }

        bool IEntity.OldHasChangedByAttr { get; set; }

		public Guid Guid { get; set; }

	    // Built from Identifier, so it needs the entity to have a module and reflects the current
	    // name.
	    public string QualifiedName { get { return Identifier.ToString(); } }

	    // Writes the field directly, with no undo record and no ApiChanged event; Rename is the
	    // undoable route.
	    public string Name { get { return name; } set { name = value; } }

        string IEntity.UnqualifiedName { get { return name; } }

        [UINameProperty]
        public string FullName { get { return Identifier.ToString(); } }

        EntityIdentifier IEntity.OldGeneralizationId { get; set; }

        public Point Location { get { return _location.Value; } set { UndoManager.PropDo(this, "location", () => _location.Value = value); } }

		public ICustomTypeDescriptor GetCustomProperties()
		{
			return PropertiesControl.GetCustomTypeDescriptor(new EntityForm(this), this);
		}

        // The Db* members hand out the raw undo-aware lists. The public Attributes,
        // ValidationRules, Events and Indexes expose them only as an enumerable, a WrapWithDo view
        // or a read-only view.
        UndoAwareList<Attr> IEntity.DbAttributes { get { return attributes; } }

	    public IEnumerable<IAttr> Attributes { get { return attributes; } }

	    UndoAwareList<ValidationRule> IEntity.DbValidationRules { get { return validationRules; } }

	    public IList<ValidationRule> ValidationRules { get { return validationRules.WrapWithDo(); } }

        UndoAwareList<EntityEvent> IEntity.DbEvents { get { return events; } }

		public ReadOnlyList<EntityEvent> Events { get { return events.ReadOnly(); } }

		UndoAwareList<EntityIndex> IEntity.DbIndexes { get { return indexes; } }

		public IList<EntityIndex> Indexes { get { return indexes.WrapWithDo(); } }

		// A new identifier is made on every call from the module identifier and the current Name,
		// so it follows renames and moves.
		public EntityIdentifier Identifier { get { return new EntityIdentifier(GetModule().Identifier, Name); } }

        public string Documentation { get { return _documentation.Value; } set { UndoManager.PropDo(this, "documentation", () => _documentation.Value = value); } }

        IList<AccessRule> IEntity.DbAccessRules { get { return accessRules; } }

        // In a generated module the stored rules are ignored. Each call builds one new rule,
        // inside UndoManager.JustDo, that covers every module role and grants ReadWrite on all
        // members plus create and delete. It is returned in a new list and never added to
        // accessRules.
        public IList<AccessRule> AccessRules
        {
            get
            {
                if( !GetModule().IsGenerated ) {
                    return accessRules;
                }
                AccessRule systemRule = null;
                UndoManager.JustDo( this, () => {
                    systemRule = new AccessRule( this );
                    systemRule.SetModuleRoleIds( GetModule().ModuleSecurity.ModuleRoles.Select( role => role.Identifier ) );
                    systemRule.UpdateMemberAccesses();
                    systemRule.SetAllMemberAccess( MemberAccessRights.ReadWrite );
                    systemRule.AllowCreate = true;
                    systemRule.AllowDelete = true;
                } );
                return ListUtil.New( systemRule );
            }
        }

        public bool Editable { get { return Container.Editable; } }

        public bool HasGeneralization
        {
            // True only when the base is a Generalization; any other GeneralizationBase counts as
            // having none.
            get { return GeneralizationBase is Generalization; }
        }

        public IEntity Generalization
        {
            get { return GeneralizationBase.Generalization; }
        }

        public bool  Persistable
        {
            get { return GeneralizationBase.Persistable; }
        }

        // With an ImageId set, the result is the resolved image, or null if it doesn't resolve.
        // Without one, a non-persistable entity gets the static icon and a persistable one gets
        // null.
        public Image Image
		{
			get
			{
				if (ImageId != null)
				{
				    MxImage image = ImageId.Resolve<MxImage>(this);
					if (image != null)
						return image.Image;
				}
				else if (!Persistable)
					return Entity.persistableEntityIcon;
				return null;
			}
		}

        // The defaults give own plus inherited attributes without system ones. A fresh visited set
        // is started for each call.
        public List<IAttr> GetAttributes( bool includeInherited = true, bool includeSelf = true, bool includeSystem = false )
        {
            var result = new List<IAttr>();
            CollectAttributes( includeInherited, includeSelf, includeSystem, new HashSet<IEntity>(), result );
            return result;
        }

        // The visited set ends the walk if the generalization chain loops back to an entity
        // already seen. Own attributes go in first, in list order. includeSelf is not passed on,
        // so ancestors are collected under GeneralizationBase's own rules.
        public void CollectAttributes( bool includeInherited, bool includeSelf, bool includeSystem, HashSet<IEntity> beenThere, List<IAttr> result )
        {
            if (beenThere.Contains(this))
                return;
            
            beenThere.Add( this );
            if ( includeSelf ) {
                foreach ( Attr attr in attributes ) {
                    result.Add(attr);
                }
            }
            GeneralizationBase.CollectAttributes( includeInherited, includeSystem, beenThere, result );
        }

        // An index of -1 appends, and any other value inserts at that position. The container is
        // set before the attribute joins the list, and ApiChanged is raised inside the same undo
        // step.
        public void AddAttribute(Attr attribute, int index = -1)
        {
            UndoManager.Do(this, "add attribute", () =>
            {
                attribute.Container = this;
                if (index == -1)
                    attributes.Add(attribute);
                else
                    attributes.Insert(index, attribute);
                Container.RaiseApiChanged();
            });
        }

        public void MoveAttributeUp(Attr attribute)
        {
            UndoManager.Do(this, "move attribute up", () => { attributes.MoveUp(attribute); });
        }

        public void MoveAttributeDown(Attr attribute)
        {
            UndoManager.Do(this, "move attribute down", () => { attributes.MoveDown(attribute); });
        }

        public void DeleteAttribute(Attr attribute)
        {
            // The undo step is recorded against the attribute, and it covers the removal of
            // dependent rules and index entries too.
            UndoManager.Do(attribute, "delete " + Description.TypeAndName(attribute), () => DeleteAttributeWithoutUndo(attribute));
        }

        // The attribute leaves the list first, then the validation rules that point to it, then
        // its index entries; ApiChanged is raised only after all three.
        private void DeleteAttributeWithoutUndo(Attr attribute)
        {
            attributes.Remove(attribute);
            RemoveRulesOfAttribute(attribute);
            RemoveAttributeFromIndexes(attribute);
            Container.RaiseApiChanged();
        }

        // Only this entity's own attribute names, copied into a list, are used as taken names.
        private IEnumerable<string> AttributeNames()
        {
            return (from a in attributes select a.Name).ToList();
        }

		// When allowNameCapture is false, each candidate name is also turned into an
		// AttributeIdentifier under this entity and given to the project's usages. When it is
		// true, null is passed and only the own-name list limits the choice.
		public string UniqueAttributeName(string prefix = "Attribute", bool allowNameCapture = false)
		{
		    Func<string, Identifier> identifierFunc = null;
		    if (!allowNameCapture)
		    {
		        EntityIdentifier entityId = Identifier;
                identifierFunc = (n) => new AttributeIdentifier( entityId, n );
		    }
		    return GetProject().CollectUsages().GetUniqueName(prefix, AttributeNames(), identifierFunc);
		}

		public AbstractAssociation AddAssociation(IEntity child, bool allowNameCapture = false)
		{
			// The name comes from the container and is based on both entity names, so this entity
			// always becomes the parent.
			string associationName = Container.UniqueAssociationName(Name, child.Name, allowNameCapture);
		    return AddAssociation(child, associationName);
		}

        // If the child is in the same domain model, a plain Association is made, with zero points
        // for both of its Point arguments. Otherwise a CrossAssociation is stored in this entity's
        // container. Both kinds are Reference type with default owner and
        // DeleteMeButKeepReferences on both sides.
        public AbstractAssociation AddAssociation(IEntity child, string associationName) {
			AbstractAssociation association;

			if (child.Container == this.Container)
			{
			    var assoc = new Association( Container, Guid.NewGuid(), associationName, this, child, AssociationType.Reference, AssociationOwner.Default,
                                     DeletingBehavior.DeleteMeButKeepReferences, DeletingBehavior.DeleteMeButKeepReferences,
                                     new System.Drawing.Point( 0, 0 ), new System.Drawing.Point( 0, 0 ), "" );
				Container.AddAssociation(assoc);
				association = assoc;
			} else
			{
				var assoc = new CrossAssociation(Container,
				                                 Guid.NewGuid(),
				                                 associationName,
				                                 this,
				                                 child,
				                                 AssociationType.Reference,
				                                 AssociationOwner.Default,
				                                 DeletingBehavior.DeleteMeButKeepReferences,
				                                 DeletingBehavior.DeleteMeButKeepReferences,
				                                 "");
                Container.AddCrossAssociation(assoc);
				association = assoc;
			}

			return association;
		}

        // The defaults give normal direction, both Reference and ReferenceSet, inherited ones
        // included and system ones left out.
        public List<IAssociation> GetAssociations( bool includeInherited = true, AssociationDirection direction = AssociationDirection.Normal, AssociationType allowedTypes = AssociationType.Reference | AssociationType.ReferenceSet, bool includeSystem = false ) {
            var result = new List<IAssociation>();
            CollectAssociations( includeInherited, direction, allowedTypes, includeSystem, new HashSet<IEntity>(), result );
            return result;
        }

        public void CollectAssociations( bool includeInherited, AssociationDirection direction, AssociationType allowedTypes, bool includeSystem, HashSet<IEntity> beenThere, List<IAssociation> result ) {
            if( beenThere.Contains( this ) ) return;

            beenThere.Add( this );
            foreach ( var a in GetAllAssociations() ) {
                // Example: with Parent == this, Owner Default and Type Reference, Normal includes
                // it. Reversed drops it unless ChildEntity is also this. Both keeps it because
                // neither direction test applies.
                if ((allowedTypes & a.Type) != 0 // Type allowed
                    && ( direction != AssociationDirection.Normal || a.Parent == this || a.Owner == AssociationOwner.Both ) // in normal direction this must be the parent or both-owned
                    && ( direction != AssociationDirection.Reversed || ( a.ChildEntity == this && a.Owner == AssociationOwner.Default ) ) // in reversed direction looking from the child side
               ) {
                    // A linear Contains check keeps an association from being added twice when it
                    // is reached again through a generalization.
                    if( !result.Contains( a ) ) result.Add( a );
                }
            }
            GeneralizationBase.CollectAssociations(includeInherited, direction, allowedTypes, includeSystem, beenThere, result);
        }

        private IEnumerable<IAssociation> GetAllAssociations()
        {
            // The cache is keyed on this entity. The uncached scan goes through every module, so
            // it is costly to repeat.
            return ResolveCache.Instance.GetAllAssociations( this, GetAllAssociationsUncached );
        }

        // Local associations qualify when this entity is parent or child. Cross associations from
        // all modules qualify when the parent is this entity or the ChildId equals this entity's
        // identifier.
        private IEnumerable<AbstractAssociation> GetAllAssociationsUncached() {
            foreach( var association in Container.Associations.Cast<Association>() ) {
                if( association.Child == this || association.Parent == this )
                    yield return association;
            }

            EntityIdentifier me = this.Identifier;

            foreach( IModule module in this.GetProject().AllModules ) {
                foreach( var crossAssociation in module.DomainModel.CrossAssociations.Cast<CrossAssociation>() ) {
                    if( crossAssociation.Parent == this || crossAssociation.ChildId.Equals( me ) )
                        yield return crossAssociation;
                }
            }
        }

	    public bool IsParentOf( IAssociation assoc ) {
            // True for the parent itself and for any of its specializations.
            return IsSpecializationOf( assoc.Parent );
	    }

	    public bool IsChildOf( IAssociation assoc ) {
            return IsSpecializationOf( assoc.ChildEntity );
	    }

	    public bool IsOwnerOf( IAssociation assoc ) {
	        // Ownership by both sides lets either end own the association; default ownership lets
	        // only the parent side own it.
	        return assoc.Owner != AssociationOwner.Default ? IsParentOf( assoc ) || IsChildOf( assoc ) : IsParentOf( assoc );
	    }

	    // Only this container's associations whose Parent is exactly this entity, with no
	    // inheritance and no child side.
	    public IEnumerable<IAssociation> GetDirectlyParentedAssociations() {
            foreach (var assoc in Container.Associations) {
				if (assoc.Parent == this) {
					yield return assoc;
				}
			}

            foreach ( var assoc in Container.CrossAssociations) {
				if (assoc.Parent == this) {
					yield return assoc;
				}
			}
		}

		public void AddValidationRule(ValidationRule rule)
		{
			// The rule joins the list before its Container is set, and both happen in one undo
			// step.
			UndoManager.Do(this, "add validation rule", () =>
				{
					validationRules.Add(rule);
					rule.Container = this;
				});
		}
        public void RemoveValidationRule(ValidationRule rule)
        {
            UndoManager.Do(this, "delete validation rule", () => validationRules.Remove(rule));
        }

		private void RemoveRulesOfAttribute(Attr attr)
		{
			// Matches are gathered first and removed afterwards, so validationRules is not changed
			// while it is being enumerated.
			var toRemove = new List<ValidationRule>();
			AttributeIdentifier attrId = attr.Identifier;
			foreach (ValidationRule rule in validationRules)
			{
				if (rule.AttributeId.Equals(attrId))
					toRemove.Add(rule);
			}
			foreach (ValidationRule rule in toRemove)
			{
				validationRules.Remove(rule);
			}
		}

		public void AddEvent(EntityEvent mxEvent)
		{
			UndoManager.Do(this, "add event", () => events.Add(mxEvent));
		}

        public void RemoveEvent(EntityEvent mxEvent)
        {
            UndoManager.Do(this, "remove event", () => events.Remove(mxEvent));
        }

		public void AddIndex(EntityIndex index)
		{
			// Both checks throw before any undo step is recorded, so a rejected index leaves no
			// history.
			if (index == null)
				throw new ArgumentNullException("index");

			if (index.Attributes.Count == 0)
				throw new ArgumentException("The index cannot be empty.");

			UndoManager.Do(this, "add index", () => indexes.Add(index));
		}

		public void RemoveIndex(EntityIndex index)
		{
			UndoManager.Do(this, "delete index", () => indexes.Remove(index));
		}

		private void RemoveAttributeFromIndexes(Attr attribute)
		{
			// Example: removing A from index (A,B) leaves index (B). Index (A) becomes empty and
			// is dropped, which keeps the non-empty rule that AddIndex enforces.
			var emptyIndices = new List<EntityIndex>();
			foreach (EntityIndex index in indexes)
			{
				if (index.Attributes.Contains(attribute))
				{
					index.RemoveAttribute(attribute);
					if (index.Attributes.Count == 0)
						emptyIndices.Add(index);
				}
			}

			foreach (EntityIndex empty in emptyIndices)
				indexes.Remove(empty);
		}

        public void AddAccessRule( AccessRule accessRule )
        {
            UndoManager.Do( this, "add access rule", () => accessRules.Add( accessRule ) );
        }

        public void RemoveAccessRule( AccessRule accessRule )
        {
            UndoManager.Do( this, "remove access rule", () => accessRules.Remove( accessRule ) );
        }

        public void UpdateAccessRules()
        {
            // Every rule is refreshed in one undo step.
            UndoManager.Do( this, "update access rules", () => {
                foreach( AccessRule rule in accessRules )
                    rule.UpdateMemberAccesses();
            } );
        }

        public bool AreAccessRulesUpToDate()
        {
            // True when there are no rules, since All over an empty list gives true.
            return accessRules.All( o => o.AreMemberAccessesUpToDate() );
        }

        // Only direct specializations are found, by comparing each entity's immediate
        // generalization with this one.
        public bool HasSpecializations()
        {
            foreach( IModule module in GetProject().AllModules )
            {
                foreach( IEntity entity in module.DomainModel.Entities )
                {
                    if( Equals( entity.GeneralizationBase.Generalization, this ) )
                        return true;
                }
            }
            return false;
        }

		public IList<IEntity> GeneralizationsIncludingSelf()
		{
			var result = new List<IEntity>();
			CollectGeneralizationsIncludingSelf(result);
			return result;
		}

		// The Contains check stops at an entity already present, which ends a looping chain.
		// Example: for C : B : A the result is [C, B, A], nearest first.
		public void CollectGeneralizationsIncludingSelf(List<IEntity> result)
		{
            if (result.Contains(this))
				return;
			result.Add( this );
		    IEntity parent = this.Generalization;
			if (parent != null)
				parent.CollectGeneralizationsIncludingSelf(result);
		}

		public List<IEntity> SpecializationsIncludingSelf()
		{
			return ResolveCache.Instance.GetSpecializationsIncludingSelf(this, SpecializationsIncludingSelfUncached);
		}

		// Every entity in every module whose generalization chain contains this one, this entity
		// included.
		private List<IEntity> SpecializationsIncludingSelfUncached() {
		    var result = new List<IEntity>();
			foreach (IModule module in GetProject().AllModules)
			{
				foreach (IEntity entity in module.DomainModel.Entities)
				{
					if (entity.IsSpecializationOf(this))
						result.Add(entity);
				}
			}
			return result;
		}

		public List<IEntity> SortedSpecializationsIncludingSelf()
		{
            List<IEntity> result = SpecializationsIncludingSelf();
			// Sorted by chain length, then by ordinal name. Example: A, B : A, C : A and D : B
			// give A(1), B(2), C(2), D(3). Because every specialization has a longer chain than
			// this entity, this entity always sorts to index 0.
			result.Sort((x, y) =>
				{
					int cmp = x.GeneralizationsIncludingSelf().Count - y.GeneralizationsIncludingSelf().Count;
					if (cmp != 0)
						return cmp;
					return String.CompareOrdinal(x.Name, y.Name);
				});
			return result;
		}

	    public bool IsSpecializationOf(IEntity that)
		{
			// True when that is this entity or any generalization of it.
			return GeneralizationsIncludingSelf().Contains(that);
		}

        public void UnsafeRename(string newName)
        {
            // Bypasses name checks, refactoring and undo.
            Name = newName;
        }

		public bool Rename(ActionMode mode, string newName)
		{
		    // oldName is captured before the call so the undo lambda can restore it. Both lambdas
		    // write the field directly and raise ApiChanged(false).
		    string oldName = Name;
		    return Refactoring.Rename( mode, this, nameConfig, Name, newName, Container.GetExistingNames(), () => { name = newName; Container.RaiseApiChanged(false); }, () => { name = oldName; Container.RaiseApiChanged(false); } );
		}

		public override string ToString() { return Identifier.ToString(); }

		#region CheckableObject

		public void CollectUsages(Usages usages)
		{
		    // The generalization identifier is recorded under the label "Generalization", then
		    // each attribute, rule, event and access rule adds its own usages.
		    usages.AddUsage( this, GeneralizationBase.GeneralizationId, "Generalization" );

			foreach (Attr attr in attributes)
				attr.CollectUsages(usages);
			foreach (ValidationRule item in validationRules)
				item.CollectUsages(usages);
			foreach (EntityEvent item in events)
				item.CollectUsages(usages);
			foreach (AccessRule item in accessRules)
				item.CollectUsages(usages);
		}

		public void Check(Problems problems)
		{
			problems.CheckName(nameConfig, this, Name);

			// The name is checked first, then member names, indexes and validation rules.
			CheckDuplicateMemberNames(problems);
			CheckIndexes(problems);
			CheckValidationRules(problems);
		}

		// Attributes and normal-direction associations, inherited ones included, share one name
		// space. Example: an attribute and an association both named "Owner" give one error placed
		// at both.
		private void CheckDuplicateMemberNames(Problems problems)
		{
			var possibleDuplicates = new List<IDocumentObject>();
			possibleDuplicates.AddRange(GetAttributes());
			possibleDuplicates.AddRange(GetAssociations(true, AssociationDirection.Normal));

		    // Anything that is not an Attr is cast to AbstractAssociation to read its name.
		    Dictionary<string, IEnumerable<IDocumentObject>> dupes = EnumerableUtil.DuplicatesAsDictionary( possibleDuplicates, m => m is Attr ? ( ( Attr ) m ).Name : ( ( AbstractAssociation ) m ).Name, null );
			foreach (var item in dupes)
				problems.AddError("Duplicate member name '{0}'.", item.Key).AtMany(item.Value);
		}

		private void CheckValidationRules(Problems problems)
		{
			// A non-persistable entity with rules gets a single error and its rules are not
			// checked one by one.
			if (!Persistable) {
				if ( ValidationRules.Any() ) {
				    problems.AddError("Validations rules are not allowed on {0}, because it is not persistable.", Description.TypeAndName( this ) );
				}
			} else {
			    foreach ( var rule in validationRules )
			        rule.Check( problems );
			}
		}

		private void CheckIndexes(Problems problems)
		{
			// An index on a non-persistable entity is an error, and the indexes are still checked
			// one by one below.
			if (indexes.Any() && !Persistable) {
			        problems.AddError("{0} may not have indexes, because it is not persistable.", Description.TypeAndName(this, false, true));
			}

		    if (HasDuplicateIndexes())
				problems.AddError("Duplicate indexes.").At(this);
		
            foreach (EntityIndex ind in indexes)
				ind.Check(problems);
		}

		// Each index is compared with every earlier one. A duplicate has the same attribute count
		// and the same attributes in the same order, compared by reference. Example: (A,B) and
		// (B,A) are not duplicates.
		private Boolean HasDuplicateIndexes()
		{
			for (Int32 i = 1; i < indexes.Count; i++)
			{
				EntityIndex left = indexes[i];
				for (Int32 j = 0; j < i; j++)
				{
					EntityIndex right = indexes[j];
					if (left.Attributes.Count == right.Attributes.Count)
					{
						Boolean duplicate = true;
						for (Int32 k = 0; k < left.Attributes.Count; k++)
						{
							if (left.Attributes[k] != right.Attributes[k])
							{
								duplicate = false;
								break;
							}
						}
						if (duplicate)
							return true;
					}
				}
			}
			return false;
		}

		#endregion

		#region IMemberTreeNodeObject Members

        [OldStyle("Use AttributePathCOnfig or EntityPathConfig instead of MemberTreeConfig")]
        public Node GetMemberTree(IPath targetPath, MemberTreeConfig config )
        {
            // The root starts from a path with no steps and no reference set followed, and is
            // shown expanded.
            Node node = GetMemberTree(config, new RootEntityPath(this), false, targetPath);
		    node.InitiallyExpanded = true;
		    return node;
        }

        public Node GetMemberTree( MemberTreeConfig config, EntityPath pathSoFar, bool followedAReferenceSet, IPath targetPath )
        {
            bool allowDragging = config.AllowDraggingEntities;
            // Dragging is turned off when an expected entity is given and this entity doesn't
            // specialize it.
            if (config.ExpectedEntity != null && !IsSpecializationOf(config.ExpectedEntity))
                allowDragging = false;

            var result = new Node( pathSoFar, Name, ImageRegistry.Get( this ), allowDragging );

            // If the pathSoFar contains the path the user wants to see, or the path contains the
            // pathSoFar, we know that we should make the children's child's lazily loaded
            if ( targetPath != null && pathSoFar != null && ( !pathSoFar.HasSteps || targetPath.ToString().StartsWith( pathSoFar.ToString() ) ) ) {
                // Otherwise children are built only when the node is expanded. This keeps the tree
                // from recursing without end when associations form a loop, such as A to B and
                // back to A.
                result.AddRange( GetSubnodes( config, pathSoFar, followedAReferenceSet, targetPath ) );
            } else {
                result.MakeLazy( () => GetSubnodes( config, pathSoFar, followedAReferenceSet, targetPath ) );
            }
            return result;
        }

        // Attributes come first, own and inherited, with system ones included. After them come
        // associations, each with the other entity's subtree and, where that entity has
        // specializations, a Specializations node.
        private List<Node> GetSubnodes( MemberTreeConfig config, EntityPath pathSoFar, bool followedAReferenceSet, IPath targetPath )
        {
            var result = new List<Node>();

            if ( config.IncludeAttributes ) {
                foreach ( var attr in GetAttributes( true, true, true ) ) {
                    if ( config.AllowedAttributeTypes != null && ! config.AllowedAttributeTypes.Contains( attr.Type ) )
                        continue;
                    // Own attributes get the plain icon and inherited ones get the inherited icon.
                    Image icon = Attributes.Contains( attr ) ? attributeIcon : inheritedAttrIcon;
                    var node = new Node( new AttributePath( pathSoFar, attr ), attr.NameAndType, icon, true, true );
                    result.Add( node );
                }
            }

            // Once the path has crossed a reference set, only attributes are listed, unless
            // arbitrary associations are allowed.
            if ( followedAReferenceSet && !config.AllowArbitraryAssociations )
                return result;

            if ( config.AllowedAssociationTypes != 0 ) {
                // Arbitrary associations take precedence and use both directions. Otherwise
                // reversed is used if required, and normal by default.
                AssociationDirection direction = AssociationDirection.Normal;
                if ( config.AllowArbitraryAssociations ) {
                    direction = AssociationDirection.Both;
                } else if ( config.RequireReversedAssociations ) {
                    direction = AssociationDirection.Reversed;
                }

                foreach ( IAssociation association in GetAssociations(true, direction, config.AllowedAssociationTypes, true ) ) {
                    IEntity otherEntity = association.OtherSide( this );
                    if ( otherEntity != null ) {
                        var subNode = new Node(association, association.Name, associationIcon);
                        result.Add( subNode );

                        // AssociatedConfig, when set, applies to everything below the association;
                        // without it the current config is reused.
                        MemberTreeConfig subConfig = config.AssociatedConfig ?? config;
                        var path = pathSoFar.AddStep( new EntityPathStep( association.Identifier, otherEntity.Identifier ) );
                        // The flag passed down is true only when this association is a
                        // ReferenceSet, which limits the child's subnodes to attributes.
                        subNode.Add( otherEntity.GetMemberTree( subConfig, path, association.Type == AssociationType.ReferenceSet, targetPath ) );

                        List<IEntity> specializations = otherEntity.SortedSpecializationsIncludingSelf();
                        if ( specializations.Count > 1 ) {
                            var specializationNode = new Node( this, "Specializations", specializedEntitiesIcon );
                            // Starts at 1 because index 0 of the sorted list is otherEntity
                            // itself.
                            for ( int i = 1; i < specializations.Count; i++ ) {
                                IEntity spEntity = specializations[i];
                                var spPath = pathSoFar.AddStep( new EntityPathStep( association.Identifier, spEntity.Identifier ) );
                                specializationNode.Add( spEntity.GetMemberTree( subConfig, spPath, association.Type == AssociationType.ReferenceSet, targetPath ) );
                            }
                            subNode.Add( specializationNode );
                        }
                    }

                }
            }

            return result;
        }

		#endregion

		#region CustomizableMenu Members

        public List<ToolStripItem> GetExtraContextMenuItems( TabbedEditorControl editor, Point location )
        {
            var extraMenuItems = new List<ToolStripItem>();
			// Go to generalization and both find items are always offered. Editing items appear
			// only when the container is editable. Select association appears only when it has
			// entries.
			extraMenuItems.Add(GetGoToGeneralizationItem());
			if (Container.Editable)
			{
				extraMenuItems.Add(GetSelectGeneralizationItem());
				extraMenuItems.Add(new ToolStripSeparator());
				extraMenuItems.Add(GetGotoEventMenuItem());
				extraMenuItems.Add(new ToolStripSeparator());
				extraMenuItems.Add(GetAddMenuItem());
				extraMenuItems.Add(GetMoveEntityItem());
			}
		    ToolStripMenuItem selectAssociation = GetSelectAssociationItem(editor);
            if (selectAssociation.DropDownItems.Count > 0) {
		        extraMenuItems.Add(selectAssociation);
		    }
		    extraMenuItems.Add(GetFindMicroflowActionsItem());
			extraMenuItems.Add(GetFindSpecializationsItem());
			return extraMenuItems;
		}

		private ToolStripMenuItem GetFindSpecializationsItem()
		{
			return new ToolStripMenuItem( "Find specializations", null, (s, e) => {
			    var query = PluginBase<FindQueryRegistry>.Instance.GetQuery<FindSpecializations>();
			    query.Entity = this;
			    FindAdvancedDialog.PerformSearch(query);
			} );
		}

		private ToolStripMenuItem GetFindMicroflowActionsItem()
		{
		    return new ToolStripMenuItem( "Find microflow actions...", null, ( s, e ) => {
		        var query = PluginBase<FindQueryRegistry>.Instance.GetQuery<FindMicroflowActions>();
		        query.Entity = this;
		        FindAdvancedDialog.Show( query );
		    } );
		}

		private ToolStripMenuItem GetSelectAssociationItem(TabbedEditorControl editor)
		{
			var selectMenu = new ToolStripMenuItem("Select association");

            // Only this entity's own associations, in both directions, each labelled with the
            // other side's identifier.
            foreach (var a in GetAssociations(false, AssociationDirection.Both))
			{
                var assoc = (AbstractAssociation)a;
                Identifier<IEntity> @otherEntity = assoc.OtherSideIdentifier(this);
                selectMenu.DropDownItems.Add(new ToolStripMenuItem(assoc.Name + " (" + otherEntity + ")", null, (s, e) => editor.Selection.Set(assoc)));
            }

			return selectMenu;
		}

		private ToolStripMenuItem GetMoveEntityItem()
		{
			var menuItem = new ToolStripMenuItem("Move to");

            string reason = ""; 
		    IProject project = GetProject();
		    // When the entity can't move at all, a single disabled item shows the reason instead
		    // of a module list.
		    if (!new EntityMover(project).CanMoveEntity(this, ref reason))
			{
				menuItem.Enabled = false;
				menuItem.ToolTipText = reason;
				return menuItem;
			}

            foreach (IModule module in project.UserModules)
			{
			    // The entity's current module is skipped.
			    if (module == Container.Container)
			        continue;
                
                // A per-iteration copy captured by the click handler.
                IModule moduleCopy = module;
                var moduleMenuItem = new ToolStripMenuItem(module.Name, moduleIcon);

                // Each target gets its own check. A blocked target stays listed but disabled, with
                // its reason as the tooltip.
                if ( !EntityMover.CanMoveEntityTo( this, module, ref reason ) )
                {
                    moduleMenuItem.Enabled = false;
                    moduleMenuItem.ToolTipText = reason;
                }
                else
                    moduleMenuItem.Click += ( s, e ) => MoveTo( moduleCopy );

				menuItem.DropDownItems.Add(moduleMenuItem);
			}

			return menuItem;
		}

		private ToolStripMenuItem GetAddMenuItem()
		{
			return new ToolStripMenuItem("Add")
			{
				DropDownItems =
				{
					new ToolStripMenuItem("Attribute", attributeIcon, (s, e) =>
					{
						// A String attribute with a unique name is added only when its edit dialog
						// is confirmed.
						var attribute = new Attr(this, UniqueAttributeName(), AttributeType.String);
						if (attribute.Edit(true))
							AddAttribute(attribute);
					}),

					new ToolStripMenuItem("Association", associationIcon, (s, e) => {
					    Option<IEntity> child = CommonSelectors.SelectEntity(GetModule(), null);
					    if (child.HasValue)
					        AddAssociation(child.Value);
					}),

					new ToolStripMenuItem("Validation rule", validationRuleIcon, (s, e) => {
					    var rule = new ValidationRule(this);
					    // The dialog runs inside the undo action, and only OK adds the rule.
					    UndoManager.Do(this, "add validation rule", () => {
					        using ( var form = new ValidationRuleEditor(rule) ) {
					            if ( form.ShowDialog() == DialogResult.OK ) {
					                validationRules.Add(rule);
					            }
					        }
					    } );
					})
				}
			};
		}

		private ToolStripMenuItem GetGotoEventMenuItem()
		{
			var menuItems = new List<ToolStripItem>();
			// Events without a microflow get no item. The parent item is disabled when no item is
			// left.
			foreach (var ev in events)
			{
                string text;
                IMicroflow mf = ev.Microflow;
                if (mf != null)
                {
                    text =
                        string.Format( "{0} {1} microflow ({2})", ev.Moment, ev.Type.ToString().ToLowerInvariant(),
                                       mf.Identifier );
                    menuItems.Add( new ToolStripMenuItem( text, microflowIcon,
                                                  ( s, e ) =>
                                                  DocumentUtil.Edit( mf, null ) ) );
                }
			}

			var eventMenuItem = new ToolStripMenuItem("Go to event microflow", eventsIcon) { Enabled = (menuItems.Count > 0) };
			eventMenuItem.DropDownItems.AddRange(menuItems.ToArray());
			return eventMenuItem;
		}

		private ToolStripMenuItem GetSelectGeneralizationItem()
		{
		    var item = new ToolStripMenuItem("Select generalization...", metaObjectIcon, (s, e) => {
		        IEntity current = GeneralizationBase.Generalization;
		        Option<IEntity> selected = CommonSelectors.SelectGeneralization(GetModule(), current);
		        if (selected.HasValue)
		            SetGeneralization(selected.Value);
		    });

		    return item;
		}

		private ToolStripMenuItem GetGoToGeneralizationItem()
		{
		    // The label shows the generalization identifier when one is set, and the item is
		    // enabled only when it resolves to an entity.
		    ToolStripMenuItem item = new ToolStripMenuItem(string.Format("Go to generalization{0}", GeneralizationBase.GeneralizationId == null ? "" : " (" + GeneralizationBase.GeneralizationId + ")"), null, (s, e) =>
		        {
		            IEntity entity = IdentifierUtil.Resolve<IEntity>(GeneralizationBase.GeneralizationId, this);
		            DocumentUtil.Edit( entity.Container, entity );
		        }) { Enabled = (GeneralizationBase.Generalization != null) };
		    return item;
		}

		public void SetGeneralization(IEntity generalization)
		{
            // A null entity becomes a null identifier, which removes the generalization.
            SetGeneralization( generalization.Apply(e => e.Identifier, null) );
		}

        public void SetGeneralization(EntityIdentifier generalizationId)
        {
            // Null with an existing Generalization switches to NoGeneralization. A new, different
            // identifier makes a new Generalization. Any other case changes nothing.
            if( generalizationId == null && GeneralizationBase is Generalization )
                GeneralizationBase = new NoGeneralization(this);
            else if( generalizationId != null && GeneralizationBase.GeneralizationId != generalizationId )
                GeneralizationBase = new Generalization( this, generalizationId );
        }

        public void SetPersistable(bool persistable)
        {
            var noGeneralization = GeneralizationBase as NoGeneralization;
            // Persistability can be set directly only with no generalization; with one, it comes
            // from the generalization.
            Validate.Precondition(noGeneralization != null, "cannot set persistable if entity has a generalization");
            noGeneralization.DbPersistable = persistable;
        }

        private void MoveTo(IModule destination) {
            // Stops unless the user confirms, since the move is not undoable.
            if ( !Dialogs.AskWarning( "Moving an entity cannot be undone and both domain models will lose their undo/redo history. Proceed?" ) )
                return;

            // Both models are saved, and undo is turned off on both while the move and renames
            // run. The earlier enabled flags are restored afterwards.
            ModelerGui.Instance.Save( Container );
            ModelerGui.Instance.Save( destination.DomainModel );
            bool wasUndoEnabled = Container.GetUndoManager().Enabled;
            bool otherUndoEnabled = destination.DomainModel.GetUndoManager().Enabled;
            Container.GetUndoManager().Enabled = false;
            destination.DomainModel.GetUndoManager().Enabled = false;
            var renames = EntityMover.MoveEntity( this, destination, false );
            new Refactoring( GetProject() ).RenameWithoutUndo( renames,
                                                               () => EntityMover.MoveEntityAndSave( this, destination ),
                                                               null, true );
            Container.GetUndoManager().Enabled = wasUndoEnabled;
            destination.DomainModel.GetUndoManager().Enabled = otherUndoEnabled;
        }

        #endregion

		#region IDeletable members

        public bool CanBeDeleted()
        {
            return true;
        }

        public void Delete()
        {
            ((DomainModel) Container).DeleteEntity(this);
        }
        #endregion

		#region ICopyable Members

		public ICopyable GetCopy() { return Replicator.MakeCopy(this, Container, typeof (DomainModel)); }

		#endregion

		#region IDragTarget Members

		// Only attributes can be dropped on an entity.
		public Result Accepts(object obj) { return Result.Conditional(obj is Attr, "Entities only accept attributes."); }

		public void Drop(object obj, Point location)
		{
			var attr = (Attr) obj;
			attr.Container = this;
			// The dropped attribute is renamed without undo to a name unique here, using its old
			// name as prefix. AddAttribute then records the undoable add.
			attr.UnsafeRename(UniqueAttributeName(attr.Name));
			AddAttribute(attr);
		}

		#endregion

        Identifier IIdentifiable.Identifier { get { return Identifier; } }

		#region IHelpPage members

		public override string GetHelpPageName() { return "Entities"; }

		#endregion

        #region Implementation of IAccessRuleContainer
        IEntity IAccessRuleContainer.GetEntity() {
            return this;
        }

        bool IAccessRuleContainer.AreAccessRulesEditable {
            get { return Editable; }
        }

        #endregion

        // Walks entity1's chain nearest first and returns the first entity also in entity2's
        // chain. Example: D : B : A with C : A gives A. Null if either is null or no common entity
        // exists.
        internal static IEntity CommonGeneralization(IEntity entity1, IEntity entity2)
		{
			if (entity1 == null || entity2 == null) {
			    return null;
			}
			IList<IEntity> entity1Gens = entity1.GeneralizationsIncludingSelf();
			IList<IEntity> entity2Gens = entity2.GeneralizationsIncludingSelf();
			return entity1Gens.FirstOrDefault( x => entity2Gens.Contains( x ) );
		}

        public void CollectJavaFiles(JavaFiles javaFiles, bool includeProxies)
        {
            // Only proxy files are added, and only when asked for.
            if (includeProxies)
            {
                javaFiles.Add(JavaFileKind.JavaProxy, ProxiesCode.GetProxiesFile(GetModule(), Name, true));
            }
        }

		public bool IsMemberAccessable( IUserRole userRole, Identifier memberId, bool write ) {
		    var associationIdentifier = memberId as AssociationIdentifier;
            // System associations and attributes whose identifier starts with "System.User." can
            // be read but never written.
            if ( associationIdentifier != null && systemAssociations.Contains( associationIdentifier ) ) {
				return !write;
			}
			if (memberId is AttributeIdentifier && memberId.ToString().StartsWith("System.User.")) {
				return !write;
			}

			// A read needs at least ReadOnly and a write needs at least ReadWrite, compared by
			// enum order. AccessRules is used, so a generated module's single full-access rule
			// applies.
			MemberAccessRights access = write ? MemberAccessRights.ReadWrite : MemberAccessRights.ReadOnly;
			return AccessRules.Any(rule => ( rule.ModuleRoleIds.OverlapsWith(userRole.ModuleRoleIds) && rule.MemberAccesses.Any(a => a.MemberId.Equals(memberId) && a.AccessRights >= access)));
		}

		public bool IsCreateAllowed( IUserRole userRole ) {
		    // Allowed when any rule shares a module role with the user role and permits create.
		    return AccessRules.Any( rule => ( rule.ModuleRoleIds.OverlapsWith( userRole.ModuleRoleIds ) && rule.AllowCreate ) );
		}

	    public void MoveValidationRuleDown( ValidationRule validationRule ) {
	        // The move goes through a SimpleUndoAwareList wrapper over validationRules rather than
	        // through UndoManager.Do, unlike the attribute moves.
	        ListUtil.MoveDown( new SimpleUndoAwareList<ValidationRule>( validationRules ), validationRule );
	    }

	    public void MoveValidationRuleUp( ValidationRule validationRule ) {
	        ListUtil.MoveUp( new SimpleUndoAwareList<ValidationRule>( validationRules ), validationRule );
	    }
    }
}
