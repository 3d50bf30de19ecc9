/*
 * Base class for document editor tabs that ties a document's undo manager, the current selection
 * and the edit menu actions together. The constructor enables the undo manager and subscribes to
 * its commit events and to selection changes, and Closed removes the undo subscriptions before
 * calling the EditorClosed hook. Before each commit it vetoes changes to a non-editable module or
 * to a document with duplicate GUIDs. After each commit it purges the selection, notifies
 * listeners and rebuilds the tab on the main form. Derived editors register in-place editing
 * controls whose pending edits are flushed on focus loss or whenever IsModified is read, so Save,
 * Discard and the save prompt see current data.
 */
using System.ComponentModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.Operations.History.Diffs;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Trees;

namespace Zenranix.Modeler.Common
{
    public class TabbedEditorControl : TabbedControl
    {
        #region "    Initialization"

        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // UndoableEditorTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "UndoableEditorTab";
            this.ResumeLayout(false);

        }

        #endregion        

        /// <summary>
        /// Maps each registered editing control to the action that writes its pending value into
        /// the model; Dictionary.Add throws if the same control is registered twice.
        /// </summary>
        private readonly Dictionary<Control, Action> commitEditMap = new Dictionary<Control, Action>();

        /// <summary>
        /// Only for the Windows Forms designer: the true flag on Obsolete turns any call from code
        /// into a compile error, and this path skips all the document and undo wiring the other
        /// constructor does.
        /// </summary>
        [Obsolete("Designer-only constructor", true)]
        protected TabbedEditorControl()
        {
            InitializeComponent();
        }

        protected TabbedEditorControl(IDocument document) :
            base(document)
        {
            InitializeComponent();

            // The undo manager stays enabled for the life of the tab; Closed disables it and
            // removes both handlers, so a closed tab no longer vetoes or reacts to commits.
            Document.UndoManager.Enabled = true;
            Document.UndoManager.BeforeCommit += UndoManager_BeforeCommit;
            Document.UndoManager.AfterCommit += UndoManager_AfterCommit;

            Selection.Changed += SelectionOnChanged;
        }

        #endregion

        /// <summary>
        /// Leave handler shared by all registered controls; it looks up the sender's own commit
        /// action, so the sender must be a registered key.
        /// </summary>
        private void CommitEdit(object sender, EventArgs eventArgs)
        {
            commitEditMap[(Control) sender]();
        }

        /// <summary>
        /// Flushes every registered control's pending edit; IsModified calls this so that typed but
        /// uncommitted input counts as a modification.
        /// </summary>
        private void CommitAllEdits()
        {
            foreach (Control control in commitEditMap.Keys)
                commitEditMap[control]();
        }

        /// <summary>
        /// Leaving the control commits its edit, and the action is also kept for CommitAllEdits.
        /// </summary>
        protected void RegisterEditingControl(Control control, Action commitEdit)
        {
            control.Leave += CommitEdit;
            commitEditMap.Add(control, commitEdit);
        }

        /// <summary>
        /// Unhooks every Leave handler and forgets the controls; SaveOrDiscardChanges calls this
        /// first so that focus leaving a control afterwards cannot commit an edit into the saved or
        /// reverted document.
        /// </summary>
        public void DeregisterFinishEditing()
        {
            foreach (Control control in commitEditMap.Keys)
                control.Leave -= CommitEdit;
            
            commitEditMap.Clear();
        }
        
        /// <summary>
        /// Sealed so subclasses cannot skip the undo cleanup; they override EditorClosed, which
        /// runs after the base close and after both handlers are removed.
        /// </summary>
        public sealed override void Closed()
        {
            base.Closed();

            Document.UndoManager.Enabled = false;
            Document.UndoManager.BeforeCommit -= UndoManager_BeforeCommit;
            Document.UndoManager.AfterCommit -= UndoManager_AfterCommit;

            EditorClosed();
        }

        protected virtual void EditorClosed()
        {
        }

        /// <summary>
        /// Setting e.Cancel stops the pending commit; a document without a module skips the
        /// editability check.
        /// </summary>
        private void UndoManager_BeforeCommit(BeforeCommitEventArgs e)
        {
            var module = Document.GetModule();
            if (module != null && !ModuleUtil.CheckEditable(module))
            {
                e.Cancel = true;
                return;
            }

            // On duplicate GUIDs the commit is cancelled first, and then a callback that throws
            // InvalidOperationException with the action description and error message is handed to
            // MainForm.ExecuteAsync, so the error is raised from there and not from inside the
            // commit.
            Result duplicateGuidResult =  StorageUtil.CheckForDuplicateGuids(Document);
            if (duplicateGuidResult.Failed)
            {
                e.Cancel = true;
                ModelerGui.Instance.MainForm.ExecuteAsync(() =>
                {
                    throw new InvalidOperationException(string.Format("Action '{0}': {1}", e.ActionDescription, duplicateGuidResult.ErrorMessage
                        ));
                });
            }
        }

        private void UndoManager_AfterCommit()
        {
            // Order matters: the selection is purged before ContentsChanged listeners and the tab
            // update run, so they do not see objects the commit removed, and the contents are
            // rebuilt last.
            ModelerGui.Instance.MainForm.Execute(() => 
            {
                PurgeSelection();
                Document.RaiseContentsChanged();
                ModelerGui.Instance.UpdateTabs();

                RebuildContents();
            });
        }

        public virtual List<Node> GetConnectorNodes(ref string disableReason)
        {
            // Only a single selected IConnectorTarget supplies nodes; an empty, multiple or other
            // selection returns null and leaves disableReason as it was passed.
            var singleIConnectorTarget = Selection.GetSingle() as IConnectorTarget;
            if (singleIConnectorTarget != null) {
                return singleIConnectorTarget.GetConnectorNodes(ref disableReason);
            }
            return null;
        }

        /// <summary>
        /// Reading this has a side effect: pending control edits are committed first, which may add
        /// undo entries, so the undo manager's flag includes them.
        /// </summary>
        public bool IsModified
        {
            get
            {
                CommitAllEdits();
                return Document.UndoManager.IsModified;
            }
        }

        /// <summary>
        /// Does nothing when unmodified; otherwise saves and refreshes the tab titles.
        /// </summary>
        public void Save()
        {
            if (!IsModified)
                return;

            Document.Save();
            ModelerGui.Instance.UpdateTabs();
        }

        public void Discard()
        {
            if (!IsModified)
                return;

            // The undo history is cleared before reverting to disk, so an undo cannot reapply
            // changes that were discarded.
            Document.UndoManager.Clear();
            StorageUI.RevertToDisk(Document);
            // Reverting the document in memory does not update the UI contents by itself.
            Document.RaiseContentsChanged();
            ModelerGui.Instance.UpdateTabs();
        }

        /// <summary>
        /// Returns true when the tab may close, either because nothing is modified or because the
        /// user chose Save or Discard; any other dialog result returns false and leaves the
        /// document unchanged.
        /// </summary>
        internal bool SaveOrDiscardChanges()
        {
            if (!IsModified)
                return true; 	// Quickly escape there's nothing to save or discard...

            switch (SaveChangesDialog.Show(TabTitle, ""))
            {
                case SaveChangesResult.Save:
                    DeregisterFinishEditing();
                    Save();
                    return true;
                case SaveChangesResult.Discard:
                    DeregisterFinishEditing();
                    Discard();
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Hides the base Document by casting ViewedObject, so the viewed object must be an
        /// IDocument or the cast throws.
        /// </summary>
        public new IDocument Document
        {
            get { return (IDocument) ViewedObject; }
        }

        private void SelectionOnChanged()
        {
            ModelerGui.Instance.UpdateForActiveTab(true);
        }

        public virtual void EditProperties(object obj)
        {
            ModelerGui.Instance.MainForm.ActivatePropertiesDock();
        }

        /// <summary>
        /// Cut needs both copy and delete to be allowed.
        /// </summary>
        protected bool CanCut()
        {
            return CanCopy() && CanDelete();
        }

        protected virtual bool CanCopy()
        {
            // An empty selection cannot be copied, and every object must be ICopyable, which Copy
            // relies on for its cast.
            return Selection.Objects.Any() && Selection.Objects.All(o => o is ICopyable);
        }

        protected virtual List<ICopyable> Copy()
        {
            return Selection.Objects.Select(o => ((ICopyable)o).GetCopy()).ToList();
        }

        protected virtual bool CanPaste(List<ICopyable> clipboard)
        {
            return false;
        }

        protected virtual void Paste(List<ICopyable> clipboard)
        {
        }

        protected virtual bool CanDelete()
        {
            var module = Document.GetModule();
            // A document with no module counts as editable; every selected object must be
            // IDeletable and accept deletion.
            bool moduleEditable = module == null || module.IsEditable;
            return moduleEditable && Selection.Objects.Any() && Selection.Objects.All(o => o is IDeletable && ((IDeletable)o).CanBeDeleted());
        }

        protected virtual void Delete()
        {           
            // After confirmation, all deletions run inside one undo step named "delete", so a
            // single undo restores them all; the IDeletable cast below relies on the CanDelete
            // check.
            bool confirmed = new Deleter(Document, null, null).ConfirmDelete(Selection.GetAll<IIdentifiable>());
            if (confirmed)
            {
                UndoManager.Do(Document, "delete", () =>
                {
                    foreach (IDeletable o in Selection.Objects)
                        o.Delete();
                });
            }
        }

        public virtual bool CanEditProperties(object obj)
        {
            return true;
        }

        protected virtual void PurgeSelection()
        {
            Selection.Purge();
        }

        protected override void HandleProjectStructureChanged()
        {
            PurgeSelection();
            base.HandleProjectStructureChanged();
        }

        public virtual List<ToolboxCategory> GetTools()
        {
            return new List<ToolboxCategory>();
        }

        public virtual bool CanHandleEditAction(EditAction action)
        {
            // Outside neutral mode every action is disabled, and an unknown action throws.
            if (!IsInNeutralMode)
                return false;

            switch (action)
            {
                case EditAction.Undo:
                    return Document.UndoManager.CanUndo;
                case EditAction.Redo:
                    return Document.UndoManager.CanRedo;
                case EditAction.Copy:
                    return CanCopy();
                case EditAction.Paste:
                    // CanPaste receives fresh copies of the clipboard items, so it can inspect or
                    // change them without touching the shared clipboard.
                    List<ICopyable> clipboard = ModelerGui.Instance.Clipboard.ConvertAll(o => o.GetCopy());
                    return CanPaste(clipboard);
                case EditAction.Delete:
                    return CanDelete();
                default:
                    throw new InvalidOperationException("Unknown EditAction");
            }
        }

        public void HandleEditAction(EditAction action)
        {
            // Public entry point: the action runs only if the matching check passes.
            if (CanHandleEditAction(action))
                JustHandleEditAction(action);
        }

        protected virtual void JustHandleEditAction(EditAction action)
        {
            // Neutral mode is checked again, so a direct call from a subclass outside neutral mode
            // does nothing; the per-action checks are made only by HandleEditAction.
            if (!IsInNeutralMode)
                return;

            switch (action)
            {
                case EditAction.Undo:
                    Document.UndoManager.Undo();
                    break;
                case EditAction.Redo:
                    Document.UndoManager.Redo();
                    break;
                case EditAction.Copy:
                    ModelerGui.Instance.Clipboard = Copy();
                    break;
                case EditAction.Paste:
                    // Each paste takes new copies, so pasting twice yields distinct objects.
                    List<ICopyable> clipboard = ModelerGui.Instance.Clipboard.ConvertAll(o => o.GetCopy());
                    Paste(clipboard);
                    break;
                case EditAction.Delete:
                    Delete();
                    break;
            }
        }

        /// <summary>
        /// Call this must be called when something changes that might change the result of
        /// <see cref="CanHandleEditAction" />. It will likely cause a redraw. Not calling this
        /// might result in the edit menu showing disabled options when they are enabled and
        /// vice versa.
        /// </summary>
        protected void CanHandleEditActionChanged()
        {
            ModelerGui.Instance.UpdateForActiveTab(false);
        }
    }
}
