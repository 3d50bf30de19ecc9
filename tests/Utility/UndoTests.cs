using System.Linq;
using Xunit;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Tests.Utility
{
    // Edit, Undo and Redo through the undo types, used the way the model classes use them: a
    // document owns the undo manager, its objects keep their state in UndoAware fields and
    // UndoAwareLists and change it through UndoManager.PropDo and UndoManager.Do. (The program's
    // model classes do not compile yet, so these stand-ins follow Common/Document.cs,
    // Common/DocumentObject.cs and Security/UserRole.cs.)
    public class UndoTests
    {
        private class TestDocument : IUndoManagerProvider
        {
            public readonly UndoManager UndoManager = new UndoManager { Enabled = true };

            public UndoManager GetUndoManager()
            {
                return UndoManager;
            }
        }

        private class Role : IUndoManagerProvider
        {
            private readonly TestDocument document;
            private readonly UndoAware<string> description;
            private readonly UndoAwareList<string> moduleRoles;

            public Role(TestDocument document)
            {
                this.document = document;
                description = new UndoAware<string>(this, "");
                moduleRoles = new UndoAwareList<string>(this);
            }

            public UndoManager GetUndoManager()
            {
                return document.GetUndoManager();
            }

            public string Description
            {
                get { return description.Value; }
                set { UndoManager.PropDo(this, "description", () => description.Value = value); }
            }

            public UndoAwareList<string> ModuleRoles
            {
                get { return moduleRoles; }
            }
        }

        [Fact]
        public void PropertyChangeIsUndoneAndRedone()
        {
            var document = new TestDocument();
            var role = new Role(document);
            int modifiedChanges = 0;
            document.UndoManager.IsModifiedChanged += () => modifiedChanges++;

            role.Description = "Administrators";

            Assert.True(document.UndoManager.IsModified);
            Assert.Equal("change description", document.UndoManager.UndoDescription);

            document.UndoManager.Undo();
            Assert.Equal("", role.Description);
            Assert.False(document.UndoManager.IsModified);
            Assert.True(document.UndoManager.CanRedo);

            document.UndoManager.Redo();
            Assert.Equal("Administrators", role.Description);
            Assert.False(document.UndoManager.CanRedo);
            Assert.Equal(3, modifiedChanges);
        }

        [Fact]
        public void ListChangesOfOneActionAreUndoneAndRedoneTogether()
        {
            var document = new TestDocument();
            var role = new Role(document);
            UndoManager.Do(role, "set module roles", () => role.ModuleRoles.AddRange(new[] { "User", "Admin" }));
            UndoManager.Do(role, "remove module role", () => role.ModuleRoles.Remove("User"));

            document.UndoManager.Undo();
            Assert.Equal(new[] { "User", "Admin" }, role.ModuleRoles.ToArray());

            document.UndoManager.Undo();
            Assert.Empty(role.ModuleRoles);
            Assert.False(document.UndoManager.CanUndo);

            document.UndoManager.Redo();
            document.UndoManager.Redo();
            Assert.Equal(new[] { "Admin" }, role.ModuleRoles.ToArray());
        }

        [Fact]
        public void NewActionAfterUndoDropsTheRedoSteps()
        {
            var document = new TestDocument();
            var role = new Role(document);
            role.Description = "a";
            document.UndoManager.Undo();

            role.Description = "b";

            Assert.False(document.UndoManager.CanRedo);
            document.UndoManager.Undo();
            Assert.Equal("", role.Description);
        }

        [Fact]
        public void SaveMarksTheCurrentStepAsUnmodified()
        {
            var document = new TestDocument();
            var role = new Role(document);
            role.Description = "a";
            document.UndoManager.MarkAsSaved();

            role.Description = "b";
            Assert.True(document.UndoManager.IsModified);

            document.UndoManager.Undo();
            Assert.False(document.UndoManager.IsModified);
            document.UndoManager.Undo();
            Assert.True(document.UndoManager.IsModified);
        }

        [Fact]
        public void CancelledTransactionRollsItsChangesBack()
        {
            var document = new TestDocument();
            var role = new Role(document);
            role.Description = "kept";

            bool result = UndoManager.TransactionDo(role, "edit role", () =>
            {
                role.Description = "edited in the dialog";
                role.ModuleRoles.Add("User");
                return false;
            });

            Assert.False(result);
            Assert.Equal("kept", role.Description);
            Assert.Empty(role.ModuleRoles);
            Assert.Equal("change description", document.UndoManager.UndoDescription);
        }

        [Fact]
        public void NestedActionsFormOneStepNamedByTheOutermost()
        {
            var document = new TestDocument();
            var role = new Role(document);

            UndoManager.TransactionDo(role, "edit role", () =>
            {
                role.Description = "a";
                role.ModuleRoles.Add("User");
                return true;
            });

            Assert.Equal("edit role", document.UndoManager.UndoDescription);
            document.UndoManager.Undo();
            Assert.Equal("", role.Description);
            Assert.Empty(role.ModuleRoles);
            Assert.False(document.UndoManager.CanUndo);
        }

        [Fact]
        public void CancelledCommitIsRolledBack()
        {
            var document = new TestDocument();
            var role = new Role(document);
            document.UndoManager.BeforeCommit += e => e.Cancel = e.ActionDescription == "change description";

            role.Description = "refused";

            Assert.Equal("", role.Description);
            Assert.False(document.UndoManager.CanUndo);
        }

        [Fact]
        public void DisabledManagerRecordsNothingAndDisablingForgetsTheHistory()
        {
            var document = new TestDocument();
            var role = new Role(document);
            role.Description = "a";

            document.UndoManager.Enabled = false;
            Assert.False(document.UndoManager.CanUndo);
            Assert.False(document.UndoManager.IsModified);

            role.Description = "b";
            Assert.Equal("b", role.Description);
            Assert.False(document.UndoManager.CanUndo);
        }

        [Fact]
        public void GlobalTransactionGroupsTheChangesOfSeveralDocuments()
        {
            var first = new TestDocument();
            var second = new TestDocument();
            var firstRole = new Role(first);
            var secondRole = new Role(second);
            var manager = new GlobalTransactionManager();
            // As Common/Document.cs does: every change first reports its undo manager.
            first.UndoManager.BeforeChange += () => manager.HandleChange(first.UndoManager);
            second.UndoManager.BeforeChange += () => manager.HandleChange(second.UndoManager);
            int committedManagers = 0;
            manager.AfterCommit += changed => committedManagers = changed.Count;

            manager.Do("rename role", () =>
            {
                firstRole.Description = "x";
                firstRole.ModuleRoles.Add("User");
                secondRole.Description = "y";
            });

            Assert.Equal(2, committedManagers);
            Assert.Equal("rename role", first.UndoManager.UndoDescription);
            first.UndoManager.Undo();
            Assert.Equal("", firstRole.Description);
            Assert.Empty(firstRole.ModuleRoles);
            Assert.False(first.UndoManager.CanUndo);

            bool kept = manager.DoConditionally("edit", () =>
            {
                secondRole.Description = "z";
                return false;
            });
            Assert.False(kept);
            Assert.Equal("y", secondRole.Description);
            Assert.False(GlobalTransactionManager.InTransaction);
        }

        [Fact]
        public void ChangesInJustDoRaiseNoBeforeChange()
        {
            // A load runs inside JustDo; its changes must not reach Document.BeforeChange (and from
            // there a running global transaction). Recorded changes still raise it.
            var document = new TestDocument();
            var field = new UndoAware<string>(document, "");
            int beforeChanges = 0;
            document.UndoManager.BeforeChange += () => beforeChanges++;

            UndoManager.JustDo(null, () => field.Value = "loaded");
            Assert.Equal(0, beforeChanges);

            UndoManager.Do(document, "edit", () => field.Value = "edited");
            Assert.Equal(1, beforeChanges);
        }
    }
}
