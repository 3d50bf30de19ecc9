/*
 * Holds the state and rules shared by every domain-model association: a name, a parent entity, and
 * undo-tracked type, owner, delete behavior and documentation, with subclasses supplying the child
 * end and deletion. The public setters for type, owner, documentation and delete behavior run
 * through UndoManager.PropDo, whose delegate writes the undo-aware value. Type and owner changes
 * also call Container.RaiseApiChanged. Identity is rebuilt on each read from the containing
 * module's identifier and the current name. Check runs name, self-reference, persistability and
 * delete-behavior validation in turn, and the multiplicity, cardinality and data-type queries are
 * derived from type and owner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.DockControls;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.DomainModels
{
    [UINameAttribute("Association")]
    [ModelClass("DomainModels", "AbstractAssociation")]
    [FocusObject]
    public abstract class AbstractAssociation : DocumentObject<IDomainModel>, IContextMenu, IDeletable, IHasCheck, ICustomPropertiesProvider, IAssociation
    {
        /// <summary>
        /// Shared by Rename and Check, so renaming and validation apply the same name rules.
        /// </summary>
        private static readonly NameConfig nameConfig = NameConfig.StrictMaxLength255;

        /// <summary>
        /// Unlike the other fields, this is a plain field rather than UndoAware, so Rename supplies
        /// its own apply and restore delegates to make renames undoable.
        /// </summary>
        private string name;
        private readonly UndoAware<AssociationType> _type;
        private readonly UndoAware<AssociationOwner> _owner;
        private readonly UndoAware<AssociationDeleteBehavior> _deleteBehavior;
        private IEntity parent;
        private readonly UndoAware<string> _documentation;

        public abstract IEntity ChildEntity { get; }
        public abstract Identifier<IEntity> ChildIdentifier { get; }

        public abstract void Delete();

        /// <summary>
        /// Stores every value directly with no undo step, so building an association is not itself
        /// an undoable property change; the delete-behavior object receives this association as its
        /// owner.
        /// </summary>
        protected AbstractAssociation(IDomainModel container, Guid guid, string name, IEntity parent, AssociationType type, 
            AssociationOwner ownerType, DeletingBehavior parentDeleteBehavior, DeletingBehavior childDeleteBehavior, string documentation)
            : base(container)
        {
            this.Guid = guid;
            this.name = name;
            this.parent = parent;
            _type = new UndoAware<AssociationType>(this, type);
            _owner = new UndoAware<AssociationOwner>(this, ownerType);
            _deleteBehavior = new UndoAware<AssociationDeleteBehavior>(this, new AssociationDeleteBehavior(this, parentDeleteBehavior, childDeleteBehavior));
            _documentation = new UndoAware<string>(this, documentation);
        }

        [ModelProperty("GUID", RetentionType.SaveAlways, IsIdentifier = true)]
        public Guid Guid { get; set; }

        [ModelProperty("QualifiedName", RetentionType.Never)]
        public string QualifiedName
        {
            get { return Identifier.ToString(); }
        }

        [ModelProperty("Name", RetentionType.UnlessDefault)]
        public string Name
        {
            get
            {
                return name;
            }
            protected set
            {
                name = value;
            }
        }

        [ModelProperty("UnqualifiedName", RetentionType.Never)]
        protected string UnqualifiedName
        {
            get
            {
                return name;
            }
        }

        [UINamePropertyAttribute]
        public string FullName
        {
            get { return Identifier.ToString(); }
        }

        [ModelProperty("ParentPointer", RetentionType.SaveAlways, StorageType = StorageType.Embedded)]
        public IEntity Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        /// <summary>
        /// This persisted property reads and writes the undo-aware value directly, without an undo
        /// step or an API-changed notification; the public Type property wraps it with both.
        /// </summary>
        [ModelProperty("Type", RetentionType.SaveAlways)]
        private AssociationType TypeStorage
        {
            get
            {
                return _type.Value;
            }
            set
            {
                _type.Value = value;
            }
        }

        public AssociationType Type
        {
            get
            {
                return TypeStorage;
            }
            set
            {
                // Assignment and notification happen inside one PropDo delegate, so the change is
                // recorded as a single undo step named "type".
                UndoManager.PropDo(this, "type",
                    delegate
                    {
                        TypeStorage = value;
                        Container.RaiseApiChanged(false);
                    });
            }
        }

        [ModelProperty("Owner", RetentionType.SaveAlways)]
        private AssociationOwner OwnerStorage
        {
            get
            {
                return _owner.Value;
            }
            set
            {
                _owner.Value = value;
            }
        }

        public AssociationOwner Owner
        {
            get
            {
                return OwnerStorage;
            }
            set
            {
                UndoManager.PropDo(this, "owner",
                    delegate
                    {
                        OwnerStorage = value;
                        // Unlike the Type setter, this passes true to RaiseApiChanged.
                        Container.RaiseApiChanged(true);
                    });
            }
        }

        public string Documentation
        {
            get
            {
                return _documentation.Value;
            }
            set
            {
                UndoManager.PropDo(this, "documentation",
                    delegate
                    {
                        _documentation.Value = value;
                    });
            }
        }

        [ModelProperty("DeleteBehavior", RetentionType.SaveAlways)]
        public AssociationDeleteBehavior DeleteBehavior
        {
            get
            {
                return _deleteBehavior.Value;
            }
            set
            {
                UndoManager.PropDo(this, "delete behavior",
                    delegate
                    {
                        _deleteBehavior.Value = value;
                    });
            }
        }

        /// <summary>
        /// A new identifier is built on every access from the module identifier and the current
        /// Name, so it reflects a rename immediately.
        /// </summary>
        public AssociationIdentifier Identifier
        {
            get
            {
                return new AssociationIdentifier(this.Container.Container.Identifier, Name);
            }
        }

        public bool Persistable
        {
            get { return Parent.Persistable; }
        }

        public bool Rename(ActionMode mode, string newName)
        {
            // Captured before the rename so that the restore delegate can put the old name back.
            string oldName = Name;
            // Passes the current and requested names, the container's existing names, and two
            // delegates: the first applies newName and the second restores oldName, each followed
            // by a non-true API-changed notification.
            return Refactoring.Rename(mode, this, nameConfig, Name, newName, Container.GetExistingNames(),
                delegate
                {
                    name = newName;
                    Container.RaiseApiChanged(false);
                },
                delegate
                {
                    name = oldName;
                    Container.RaiseApiChanged(false);
                });
        }

        [CanBeNull]
        public IEntity OtherSide(IEntity entity)
        {
            // The parent test comes first, so an entity that is both parent and child (a
            // self-association) gets ChildEntity back; an entity on neither side gets null.
            if (entity.IsParentOf(this))
            {
                return ChildEntity;
            }
            else if (entity.IsChildOf(this))
            {
                return Parent;
            }
            return null;
        }

        /// <summary>
        /// Follows the same order as OtherSide but returns identifiers, using ChildIdentifier for
        /// the child side and Parent.Identifier for the parent side.
        /// </summary>
        public Identifier<IEntity> OtherSideIdentifier(IEntity entity)
        {
            if (entity.IsParentOf(this))
            {
                return ChildIdentifier;
            }
            else if (entity.IsChildOf(this))
            {
                return Parent.Identifier;
            }
            return null;
        }

        public DataType GetDataType(IEntity from)
        {
            // Example: a Reference association viewed from its owner yields Object(other); the
            // same association viewed from the other side, or any ReferenceSet, yields
            // List(other); an entity on neither side yields Unknown.
            IEntity other = OtherSide(from);
            if (other == null)
            {
                return DataType.Unknown;
            }
            if (from.IsOwnerOf(this) && Type == AssociationType.Reference)
            {
                return DataType.Object(other);
            }
            else
            {
                return DataType.List(other);
            }
        }

        public string NameAndType(IEntity from)
        {
            DataType type = GetDataType(from);
            // Produces the association identifier followed by the computed data type in
            // parentheses.
            return string.Format("{0} ({1})", this.Identifier, type);
        }

        public virtual void Check(Problems problems)
        {
            // Runs the name, self-reference, persistability and delete-behavior checks in that
            // order, adding their results to the same problems collection.
            problems.CheckName(nameConfig, this, Name);
            CheckSelfReference(problems);
            CheckNonPersistable(problems);
            DeleteBehavior.Check(problems);
        }

        private void CheckNonPersistable(Problems problems)
        {
            // The child is resolved through its identifier, and if it does not resolve, this check
            // adds nothing.
            IEntity child = ChildIdentifier.Resolve(this);
            if (child == null)
            {
                return;
            }

            if (Parent.Persistable == child.Persistable)
            {
                return;
            }

            // Mixed persistability is accepted only when the parent is the non-persistable side
            // and the owner is Default. Example: a persistable parent with a non-persistable child
            // is reported whatever the owner.
            bool isAllowed = !Parent.Persistable && Owner == AssociationOwner.Default;
            if (!isAllowed)
            {
                problems.AddError("An association between a persistable entity and a non-persistable entity " +
                                  "must start in the non-persistable entity and have owner 'Default'.").At(this);
            }
        }

        private void CheckSelfReference(Problems problems)
        {
            IEntity child = ChildEntity;
            // Counts as self-referential when either end is a specialization of the other, not
            // only when both ends are the same entity.
            bool isSelfRef = child.IsSpecializationOf(parent) || parent.IsSpecializationOf(child);
            if (isSelfRef)
            {
                if (Owner != AssociationOwner.Default)
                {
                    problems.AddError("Owner must be 'Default' for self-referential associations.").At(this);
                }
            }
        }

        public virtual bool CanBeDeleted()
        {
            return true;
        }

        public virtual List<ToolStripItem> GetExtraContextMenuItems(TabbedEditorControl editor, System.Drawing.Point location)
        {
            return new List<ToolStripItem>()
            {
                new ToolStripMenuItem("Find changes in microflows", null, (s, e) => FindChanges())
            };
        }

        private void FindChanges()
        {
            // Looks up the registered member-changes query, targets it at this association, and
            // runs it through the advanced find dialog.
            FindMemberChanges query = PluginBase<FindQueryRegistry>.Instance.GetQuery<FindMemberChanges>();
            query.SetMember(this);
            FindAdvancedDialog.PerformSearch(query);
        }

        /// <summary>
        /// Exposes the typed AssociationIdentifier through the general identifier interface.
        /// </summary>
        Zenranix.Modeler.Common.Identifier IIdentifiable.Identifier
        {
            get { return Identifier; }
        }

        public virtual bool Edit()
        {
            string undoText = string.Format("edit {0}", this.TypeAndName(true, true));
            // The dialog runs inside a transaction labelled with this association's type and name.
            return FormSpecUtil.ShowDialogInTransaction(new AssociationForm(this, false), this, undoText);
        }

        public MultiplicityType GetMultiplicity()
        {
            // ReferenceSet always gives ManyToMany regardless of owner; for Reference, owner Both
            // gives OneToOne and any other owner gives OneToMany.
            if (Type == AssociationType.ReferenceSet)
            {
                return MultiplicityType.ManyToMany;
            }
            else if (Owner == AssociationOwner.Both)
            {
                return MultiplicityType.OneToOne;
            }
            else
            {
                return MultiplicityType.OneToMany;
            }
        }

        public AssociationOwner GetOwner()
        {
            // For a Reference association the stored Owner is not reported, and Default is
            // returned instead.
            if (Type == AssociationType.ReferenceSet)
            {
                return Owner;
            }
            else
            {
                return AssociationOwner.Default;
            }
        }

        public Cardinality GetCardinality(bool fromParent)
        {
            // ReferenceSet is Many from either end. For Reference, the child side is always One;
            // the parent side is One only when owner is Both. Example: Reference with owner
            // Default asked from the parent gives Many.
            if (Type == AssociationType.ReferenceSet)
            {
                return Cardinality.Many;
            }
            else
            {
                if (!fromParent)
                {
                    return Cardinality.One;
                }
                if (Owner == AssociationOwner.Both)
                {
                    return Cardinality.One;
                }
                else
                {
                    return Cardinality.Many;
                }
            }
        }

        public System.ComponentModel.ICustomTypeDescriptor GetCustomProperties()
        {
            // Builds the property-grid descriptor from the same AssociationForm used by Edit, with
            // its second argument set to true instead of false.
            return PropertiesControl.GetCustomTypeDescriptor(new AssociationForm(this, true), this);
        }
    }
}
