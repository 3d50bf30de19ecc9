/*
 * Holds the delete behavior for both ends of an association, plus an optional error message text
 * for each end. Each of the four values sits in an UndoAware wrapper owned by this object. The
 * public behavior setters run inside one UndoManager.PropDo step, so a behavior change and the
 * creation or removal of its message text are undone together. The rule that the constructor and
 * these setters keep is that a side has a message text exactly when its behavior is
 * DeleteMeIfNoReferences. Check reports invalid behavior pairs and empty messages, and
 * CollectTexts exposes whichever texts exist.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Texts;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DomainModels
{
    [ModelClass("DomainModels", "DeleteBehavior")]
    [UIName("Delete behavior")]
    public class AssociationDeleteBehavior : DocumentObject<IAssociation>, IHasTexts
    {
        /// <summary>
        /// The behavior for each side is wrapped in UndoAware with this as owner, so assignments
        /// take part in undo.
        /// </summary>
        private readonly UndoAware<DeletingBehavior> _parentDeleteBehavior;
        private readonly UndoAware<DeletingBehavior> _childDeleteBehavior;
        /// <summary>
        /// Null unless the matching side uses DeleteMeIfNoReferences; the constructor and the
        /// public behavior setters keep this in step.
        /// </summary>
        private readonly UndoAware<Text> _parentErrorMessageText;
        private readonly UndoAware<Text> _childErrorMessageText;

        public AssociationDeleteBehavior(IAssociation container, DeletingBehavior parentDeleteBehavior, DeletingBehavior childDeleteBehavior)
            : base(container)
        {
            _parentDeleteBehavior = new UndoAware<DeletingBehavior>(this, parentDeleteBehavior);
            _childDeleteBehavior = new UndoAware<DeletingBehavior>(this, childDeleteBehavior);
            // A message text is created only for a side that starts with DeleteMeIfNoReferences;
            // any other behavior leaves the text null.
            _parentErrorMessageText = new UndoAware<Text>(this, parentDeleteBehavior == DeletingBehavior.DeleteMeIfNoReferences ? new Text(this) : null);
            _childErrorMessageText = new UndoAware<Text>(this, childDeleteBehavior == DeletingBehavior.DeleteMeIfNoReferences ? new Text(this) : null);
        }

        /// <summary>
        /// Defaults both sides to DeleteMeButKeepReferences, so both message texts start as null.
        /// </summary>
        [UsedImplicitly]
        public AssociationDeleteBehavior(AbstractAssociation container)
            : this(container, DeletingBehavior.DeleteMeButKeepReferences, DeletingBehavior.DeleteMeButKeepReferences)
        {
        }

        /// <summary>
        /// Stored model property. Writing here changes only the value and never adds or removes
        /// ParentErrorMessageText, unlike ParentDeleteBehavior.
        /// </summary>
        [ModelProperty("ParentDeleteBehavior")]
        internal DeletingBehavior DbParentDeleteBehavior
        {
            get { return _parentDeleteBehavior.Value; }
            set { _parentDeleteBehavior.Value = value; }
        }

        public DeletingBehavior ParentDeleteBehavior
        {
            get { return DbParentDeleteBehavior; }
            set
            {
                // The value and its message text change inside one PropDo step, so a single undo
                // restores both. Example: switching from DeleteMeButKeepReferences to
                // DeleteMeIfNoReferences creates an empty Text, and switching back sets it to
                // null, discarding any message that was entered.
                UndoManager.PropDo(Container.GetDocument(), "parent delete behavior", () =>
                {
                    DbParentDeleteBehavior = value;
                    if (value == DeletingBehavior.DeleteMeIfNoReferences && ParentErrorMessageText == null)
                    {
                        ParentErrorMessageText = new Text(this);
                    }
                    else if (value != DeletingBehavior.DeleteMeIfNoReferences && ParentErrorMessageText != null)
                    {
                        ParentErrorMessageText = null;
                    }
                });
            }
        }

        [ModelProperty("ChildDeleteBehavior")]
        internal DeletingBehavior DbChildDeleteBehavior
        {
            get { return _childDeleteBehavior.Value; }
            set { _childDeleteBehavior.Value = value; }
        }

        public DeletingBehavior ChildDeleteBehavior
        {
            get { return DbChildDeleteBehavior; }
            set
            {
                // Same steps as ParentDeleteBehavior, applied to the child side and
                // ChildErrorMessageText.
                UndoManager.PropDo(Container.GetDocument(), "child delete behavior", () =>
                {
                    DbChildDeleteBehavior = value;
                    if (value == DeletingBehavior.DeleteMeIfNoReferences && ChildErrorMessageText == null)
                    {
                        ChildErrorMessageText = new Text(this);
                    }
                    else if (value != DeletingBehavior.DeleteMeIfNoReferences && ChildErrorMessageText != null)
                    {
                        ChildErrorMessageText = null;
                    }
                });
            }
        }

        [ModelProperty("ParentErrorMessage")]
        public Text ParentErrorMessageText
        {
            get { return _parentErrorMessageText.Value; }
            internal set { _parentErrorMessageText.Value = value; }
        }

        public string ParentErrorMessage
        {
            // Reads as an empty string when the side has no message text, so callers need not
            // check for null.
            get { return ParentErrorMessageText != null ? ParentErrorMessageText.CurrentText : ""; }
            set
            {
                // With no message text the assigned value is dropped without notice, so the
                // behavior must be set to DeleteMeIfNoReferences first.
                if (ParentErrorMessageText != null)
                    ParentErrorMessageText.CurrentText = value;
            }
        }

        [ModelProperty("ChildErrorMessage")]
        public Text ChildErrorMessageText
        {
            get { return _childErrorMessageText.Value; }
            internal set { _childErrorMessageText.Value = value; }
        }

        public string ChildErrorMessage
        {
            // Same null handling as ParentErrorMessage, for the child side.
            get { return ChildErrorMessageText != null ? ChildErrorMessageText.CurrentText : ""; }
            set
            {
                if (ChildErrorMessageText != null)
                    ChildErrorMessageText.CurrentText = value;
            }
        }

        [UIContainer]
        public IAssociation UIContainer
        {
            get { return Container; }
        }

        internal void Check(Problems problems)
        {
            // DeleteMeIfNoReferences on one side is accepted only when the other side is
            // DeleteMeButKeepReferences. Example: parent and child both set to
            // DeleteMeIfNoReferences fail this first test and add one error; at most one of these
            // errors is added per call.
            if (ParentDeleteBehavior == DeletingBehavior.DeleteMeIfNoReferences && ChildDeleteBehavior != DeletingBehavior.DeleteMeButKeepReferences)
            {
                problems.AddError("Invalid delete behavior.").At(this);
            }
            else if (ChildDeleteBehavior == DeletingBehavior.DeleteMeIfNoReferences && ParentDeleteBehavior != DeletingBehavior.DeleteMeButKeepReferences)
            {
                problems.AddError("Invalid delete behavior.").At(this);
            }
            else if (ParentDeleteBehavior == DeletingBehavior.DeleteMeIfNoReferences && ChildDeleteBehavior == DeletingBehavior.DeleteMeIfNoReferences)
            {
                problems.AddError("Invalid delete behavior.").At(this);
            }
            
            // Each existing message text gets a warning when it is empty, so a
            // DeleteMeIfNoReferences side without a message is flagged.
            if (ParentErrorMessageText != null)
                ParentErrorMessageText.WarningIfEmpty(problems, this, "Delete behavior", "No delete behavior error message specified.");
            
            if (ChildErrorMessageText != null)
                ChildErrorMessageText.WarningIfEmpty(problems, this, "Delete behavior", "No delete behavior error message specified.");
        }

        #region IHasTexts members

        public void CollectTexts(TextOccurrences occurrences)
        {
            // Only texts that exist are reported, so a side without DeleteMeIfNoReferences
            // contributes nothing.
            if (ParentErrorMessageText != null)
                occurrences.AddOccurrence(this, ParentErrorMessageText);
            if (ChildErrorMessageText != null)
                occurrences.AddOccurrence(this, ChildErrorMessageText);
        }

        #endregion
    }
}
