/*
 * Models an association between entities in different domain models. The parent end is handled by
 * AbstractAssociation, while the child is kept only as an EntityIdentifier and resolved on each
 * read of ChildEntity. The association can be turned into a regular Association or copied onto new
 * end entities, carrying over type, owner, behaviors, documentation and delete error messages.
 * Editing and deleting happen only when the owning domain model is the active document; otherwise
 * the user is told which module to open. Validation adds a System module rule, and the context
 * menu gains an item that opens the opposite side.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DomainModels
{
    [ModelClass("DomainModels", "CrossAssociation", IndependentProperties = true)]
    [DebuggerDisplay("CrossAssociation {Name}")]
    [UIName("Cross-module association")]
    public class CrossAssociation : AbstractAssociation
    {
        /// <summary>
        /// Identifier of the child entity, stored instead of a reference. It stays null when the
        /// constructor gets no child, until ChildId is assigned.
        /// </summary>
        private EntityIdentifier childId;

        public CrossAssociation(IDomainModel container, Guid guid, string name, IEntity parent, IEntity child, AssociationType type, AssociationOwner ownerType, DeletingBehavior parentDeleteBehavior, DeletingBehavior childDeleteBehavior, string documentation)
            : base(container, guid, name, parent, type, ownerType, parentDeleteBehavior, childDeleteBehavior, documentation)
        {
            if (child != null)
            {
                childId = child.Identifier;
            }
        }

        /// <summary>
        /// Creates an empty instance with a new Guid, no parent or child and
        /// DeleteMeButKeepReferences on both sides, so childId stays null.
        /// </summary>
        [UsedImplicitly]
        private CrossAssociation(IDomainModel container)
            : this(container, Guid.NewGuid(), "", null, null, AssociationType.Reference, AssociationOwner.Default, DeletingBehavior.DeleteMeButKeepReferences, DeletingBehavior.DeleteMeButKeepReferences, "")
        {
        }

        [ModelProperty("Child", RetentionType.Descendants)]
        public EntityIdentifier ChildId
        {
            get { return childId; }
            set { childId = value; }
        }

        public override IEntity ChildEntity
        {
            // Resolved on every read rather than cached. Check and the context menu treat a null
            // result as possible.
            get { return childId.Resolve(this); }
        }

        public override Identifier<IEntity> ChildIdentifier
        {
            get { return childId; }
        }

        /// <summary>
        /// Builds a regular Association in the parent's domain model, keeping the Guid, name, type,
        /// owner, behaviors and documentation; both points are set to (0,0).
        /// </summary>
        internal Association ConvertToAssociation(IEntity newParent, IEntity newChild)
        {
            Association convertedAssoc = new Association(
              newParent.Container, this.Guid, this.Name, newParent, newChild, this.Type, this.Owner
              , this.DeleteBehavior.ParentDeleteBehavior
              , this.DeleteBehavior.ChildDeleteBehavior
              , new Point(0, 0), new Point(0, 0)
              , this.Documentation
              );
            // The new delete behavior creates a message text only for a side using
            // DeleteMeIfNoReferences, so a text is copied only where the converted association can
            // hold one.
            if (convertedAssoc.DeleteBehavior.ParentErrorMessageText != null)
            {
                convertedAssoc.DeleteBehavior.ParentErrorMessageText.MakeEqualTo(this.DeleteBehavior.ParentErrorMessageText);
            }
            if (convertedAssoc.DeleteBehavior.ChildErrorMessageText != null)
            {
                convertedAssoc.DeleteBehavior.ChildErrorMessageText.MakeEqualTo(this.DeleteBehavior.ChildErrorMessageText);
            }
            return convertedAssoc;
        }

        /// <summary>
        /// Performs the same copy as ConvertToAssociation but keeps the cross-module type, placing
        /// the copy in newParent's domain model with the same Guid.
        /// </summary>
        internal CrossAssociation Duplicate(IEntity newParent, IEntity newChild)
        {
            CrossAssociation convertedAssoc = new CrossAssociation(
              newParent.Container, this.Guid, this.Name, newParent, newChild, this.Type, this.Owner
              , this.DeleteBehavior.ParentDeleteBehavior
              , this.DeleteBehavior.ChildDeleteBehavior
              , this.Documentation
              );
            if (convertedAssoc.DeleteBehavior.ParentErrorMessageText != null)
            {
                convertedAssoc.DeleteBehavior.ParentErrorMessageText.MakeEqualTo(this.DeleteBehavior.ParentErrorMessageText);
            }
            if (convertedAssoc.DeleteBehavior.ChildErrorMessageText != null)
            {
                convertedAssoc.DeleteBehavior.ChildErrorMessageText.MakeEqualTo(this.DeleteBehavior.ChildErrorMessageText);
            }
            return convertedAssoc;
        }

        public override bool Edit()
        {
            // Only the domain model that owns this association may edit it. From any other
            // document, the method shows a hint naming the parent's module and returns false.
            if (ModelerGui.Instance.GetActiveDocument() == Container)
            {
                return base.Edit();
            }
            else
            {
                Dialogs.Info(string.Format("Please open the domain model of module '{0}' to edit this cross-module association.", Parent.Container.Container.Name));
                return false;
            }
        }

        public override void Delete()
        {
            // Follows the same active-document rule as Edit; the deletion itself goes through the
            // owning DomainModel.
            if (ModelerGui.Instance.GetActiveDocument() == Container)
            {
                ((DomainModel)Container).DeleteCrossAssociation(this);
            }
            else
            {
                Dialogs.Info(string.Format("Please open the domain model of module '{0}' to delete this cross-module association.", Parent.Container.Container.Name));
            }
        }

        public void CollectUsages(Usages usages)
        {
            // Records the child identifier as a usage with an empty description.
            usages.AddUsage(this, ChildId, "");
        }

        public override void Check(Problems problems)
        {
            base.Check(problems);
            // Skipped when the child does not resolve. Otherwise an Owner of Both is rejected for
            // a child in the System module.
            if (ChildEntity != null && ChildEntity.GetModule().IsSystemModule && Owner == AssociationOwner.Both)
            {
                problems.AddError("Cross-module associations to the System module must have the Owner property set to 'Default'.").At(this);
            }
        }

        public override List<ToolStripItem> GetExtraContextMenuItems(TabbedEditorControl editor, Point location)
        {
            List<ToolStripItem> extendedItems = base.GetExtraContextMenuItems(editor, location);

            IDomainModel localSideModel = Parent.Container;
            // Null when the child does not resolve, which disables the menu item below when viewed
            // from the local side.
            IDomainModel otherSideModel = ChildEntity == null ? null : ChildEntity.Container;

            // From the owning model, the item jumps to the child's model and is labeled with
            // ChildId; from any other document, it jumps back to the parent's model and is labeled
            // with the parent identifier.
            bool onLocalSide = ModelerGui.Instance.GetActiveDocument() == localSideModel;
            IDomainModel gotoTargetSideModel = onLocalSide ? otherSideModel : localSideModel;
            string headerText = onLocalSide ? ChildId.ToString() : Parent.Identifier.ToString();

            ToolStripMenuItem gotoOtherSide = new ToolStripMenuItem(
                                string.Format("Go to other side ({0})", headerText)
                                , ImageRegistry.Get(this),
                                 delegate { DocumentUtil.Edit(gotoTargetSideModel, this, false); }
                                );
            gotoOtherSide.Enabled = gotoTargetSideModel != null;
            // Inserted at index 0 so that it appears first in the menu.
            extendedItems.Insert(0, gotoOtherSide);

            return extendedItems;
        }

    }
}
