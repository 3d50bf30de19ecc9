/*
 * A concrete association that holds its child entity directly, alongside two undo-tracked diagram
 * connection points. Duplicate and ConvertToCrossAssociation build a new association between given
 * endpoints in the new parent's container, copying the guid, name, type, owner, delete behaviors
 * and documentation. After construction they copy each delete error message text whenever the new
 * delete behavior has one. Delete hands the association to the containing DomainModel for removal.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DomainModels
{
    [DebuggerDisplay("Association {Name}")]
    [ModelClass("DomainModels", "Association", IndependentProperties = true)]
    public class Association : AbstractAssociation
    {
        /// <summary>
        /// Like the parent field, this is a plain field, and the Child setter changes it without an
        /// undo step.
        /// </summary>
        private IEntity child;
        private readonly UndoAware<Point> _parentConnection;
        private readonly UndoAware<Point> _childConnection;

        public Association(IDomainModel container, Guid guid, string name, IEntity parent, IEntity child, AssociationType type, 
            AssociationOwner ownerType, DeletingBehavior parentDeleteBehavior, DeletingBehavior childDeleteBehavior, Point parentConnection, Point childConnection, string documentation)
            : base(container, guid, name, parent, type, ownerType, parentDeleteBehavior, childDeleteBehavior, documentation)
        {
            this.child = child;
            _parentConnection = new UndoAware<Point>(this, parentConnection);
            _childConnection = new UndoAware<Point>(this, childConnection);
        }

        /// <summary>
        /// Default constructor for model loading purposes
        /// </summary>
        [UsedImplicitly]
        private Association(IDomainModel container)
            : this(container, Guid.NewGuid(), "", null, null, AssociationType.Reference, AssociationOwner.Default, DeletingBehavior.DeleteMeButKeepReferences, DeletingBehavior.DeleteMeButKeepReferences, new Point(0, 0), new Point(0, 0), "")
        {
        }

        [ModelProperty("ChildPointer", RetentionType.SaveAlways, StorageType = StorageType.Embedded)]
        public IEntity Child
        {
            get { return child; }
            set { child = value; }
        }

        public override IEntity ChildEntity
        {
            get { return child; }
        }

        public override Identifier<IEntity> ChildIdentifier
        {
            // Taken from the child entity itself, so a child must be set before this is read.
            get { return child.Identifier; }
        }

        [ModelProperty("ParentConnection", RetentionType.UnlessDefault)]
        public Point ParentConnection
        {
            get
            {
                return _parentConnection.Value;
            }
            set
            {
                // Uses UndoManager.Do rather than PropDo, and both connection points share the
                // undo label "move association".
                UndoManager.Do(this, "move association",
                  delegate
                  {
                      _parentConnection.Value = value;
                  });
            }
        }

        [ModelProperty("ChildConnection", RetentionType.UnlessDefault)]
        public Point ChildConnection
        {
            get
            {
                return _childConnection.Value;
            }
            set
            {
                UndoManager.Do(this, "move association",
                  delegate
                  {
                      _childConnection.Value = value;
                  });
            }
        }

        public override void Delete()
        {
            ((DomainModel)Container).DeleteAssociation(this);
        }

        internal CrossAssociation ConvertToCrossAssociation(IEntity newParent, IEntity newChild)
        {
            // The result keeps this association's Guid; connection points are not carried over
            // because the CrossAssociation constructor takes none.
            CrossAssociation result = new CrossAssociation(newParent.Container, Guid, Name, newParent, newChild, Type, Owner,
                DeleteBehavior.ParentDeleteBehavior, DeleteBehavior.ChildDeleteBehavior, Documentation);

            // Copies each error message text only when the new delete behavior created one to copy
            // into.
            if (result.DeleteBehavior.ParentErrorMessageText != null)
            {
                result.DeleteBehavior.ParentErrorMessageText.MakeEqualTo(DeleteBehavior.ParentErrorMessageText);
            }
            if (result.DeleteBehavior.ChildErrorMessageText != null)
            {
                result.DeleteBehavior.ChildErrorMessageText.MakeEqualTo(DeleteBehavior.ChildErrorMessageText);
            }

            return result;
        }

        internal Association Duplicate(IEntity newParent, IEntity newChild)
        {
            // The copy reuses the same Guid and connection points, so source and duplicate share
            // an identifier GUID.
            Association result = new Association(newParent.Container, Guid, Name, newParent, newChild, Type, Owner,
                DeleteBehavior.ParentDeleteBehavior, DeleteBehavior.ChildDeleteBehavior, ParentConnection, ChildConnection, Documentation);

            if (result.DeleteBehavior.ParentErrorMessageText != null)
            {
                result.DeleteBehavior.ParentErrorMessageText.MakeEqualTo(DeleteBehavior.ParentErrorMessageText);
            }
            if (result.DeleteBehavior.ChildErrorMessageText != null)
            {
                result.DeleteBehavior.ChildErrorMessageText.MakeEqualTo(DeleteBehavior.ChildErrorMessageText);
            }

            return result;
        }

        #region IHelpPageNameProvider Members

        public override string GetHelpPageName()
        {
            return "Associations";
        }

        #endregion
    }
}
