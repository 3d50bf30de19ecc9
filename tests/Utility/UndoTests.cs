/*
 * Checks undo and redo on a module's domain model. The constructor builds a new project, a "Sales"
 * module and a Customer entity for each test, then enables the undo manager. Each change made
 * through the entity's members becomes one step, named by its action. Transactions group steps,
 * and they roll back when the action returns false or the commit is cancelled. The global
 * transaction manager groups changes across several documents.
 */
using System.Linq;
using Xunit;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Tests.Model;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Tests.Utility
{
    /// <summary>
    /// Edit, Undo and Redo on the program's model: an entity of a module's domain model changes
    /// through its own members (UndoManager.PropDo, UndoManager.Do), and the domain model, the
    /// document, holds the undo history. Its undo manager is enabled as an opened editor enables
    /// it (TabbedEditorControl); UndoDescription, CanUndo and CanRedo are what the main form's
    /// undo and redo buttons show (WindowsGUI.UpdateUndoButtons, TabbedEditorControl.CanHandleEditAction).
    /// </summary>
    public class UndoTests
    {
        private readonly DomainModel domainModel;
        private readonly Entity customer;

        public UndoTests()
        {
            // Runs in the constructor, so it comes before each test's model is built.
            ModelerCoreFixture.Start();
            var project = new Project();
            var module = new Module(project, "Sales");
            project.AddModule(module, false, false);
            domainModel = module.DomainModel;
            customer = new Entity(domainModel, "Customer");
            domainModel.AddEntity(customer);
            // Enabled only after Customer is added, so adding it is no undo step. The tests' Undo
            // calls therefore stop at the first change a test makes, as the CanUndo asserts show.
            domainModel.UndoManager.Enabled = true;
        }

        private UndoManager Undo
        {
            get { return domainModel.UndoManager; }
        }

        [Fact]
        public void PropertyChangeIsUndoneAndRedone()
        {
            int modifiedChanges = 0;
            // Counts each flip of IsModified.
            Undo.IsModifiedChanged += () => modifiedChanges++;

            customer.Documentation = "A buyer";

            Assert.True(Undo.IsModified);
            Assert.Equal("change documentation", Undo.UndoDescription);

            Undo.Undo();
            Assert.Equal("", customer.Documentation);
            Assert.False(Undo.IsModified);
            Assert.False(Undo.CanUndo);
            Assert.Equal("change documentation", Undo.RedoDescription);

            Undo.Redo();
            Assert.Equal("A buyer", customer.Documentation);
            Assert.False(Undo.CanRedo);
            // Three flips: the change sets modified, undoing back to the unchanged state clears
            // it, and redo sets it again.
            Assert.Equal(3, modifiedChanges);
        }

        [Fact]
        public void ListChangesAreUndoneAndRedone()
        {
            // The Attr is constructed with customer as its container but joins the list only
            // through AddAttribute.
            var name = new Attr(customer, "Name");
            var email = new Attr(customer, "Email");
            customer.AddAttribute(name);
            customer.AddAttribute(email);
            // Three steps are recorded: two adds and a move. The first Undo reverts only the move.
            customer.MoveAttributeUp(email);
            Assert.Equal(new[] { "Email", "Name" }, customer.Attributes.Select(a => a.Name));

            Undo.Undo();
            Assert.Equal(new[] { "Name", "Email" }, customer.Attributes.Select(a => a.Name));
            Undo.Undo();
            Undo.Undo();
            Assert.Empty(customer.Attributes);
            Assert.False(Undo.CanUndo);

            Undo.Redo();
            Undo.Redo();
            Undo.Redo();
            Assert.Equal(new[] { "Email", "Name" }, customer.Attributes.Select(a => a.Name));
            // Redo re-adds the same Attr objects, and email's container is customer again.
            Assert.Same(customer, email.Container);
        }

        [Fact]
        public void NewActionAfterUndoDropsTheRedoSteps()
        {
            customer.Documentation = "a";
            Undo.Undo();

            // A change made after Undo drops the redo step for "a". Undo then goes back to the
            // empty documentation, not to "a".
            customer.Documentation = "b";

            Assert.False(Undo.CanRedo);
            Undo.Undo();
            Assert.Equal("", customer.Documentation);
        }

        [Fact]
        public void SaveMarksTheCurrentStepAsUnmodified()
        {
            customer.Documentation = "a";
            // IsModified compares the current step with the saved one: after "b" it is modified,
            // one Undo back to "a" is unmodified, and undoing below the saved step is modified
            // again.
            Undo.MarkAsSaved();

            customer.Documentation = "b";
            Assert.True(Undo.IsModified);

            Undo.Undo();
            Assert.False(Undo.IsModified);
            Undo.Undo();
            Assert.True(Undo.IsModified);
        }

        [Fact]
        public void CancelledTransactionRollsItsChangesBack()
        {
            customer.Documentation = "kept";

            // Returning false undoes both changes and records no step, so UndoDescription still
            // names the earlier documentation change.
            bool result = UndoManager.TransactionDo(customer, "edit entity", () =>
            {
                customer.Documentation = "edited in the dialog";
                customer.AddAttribute(new Attr(customer, "Name"));
                return false;
            });

            Assert.False(result);
            Assert.Equal("kept", customer.Documentation);
            Assert.Empty(customer.Attributes);
            Assert.Equal("change documentation", Undo.UndoDescription);
        }

        [Fact]
        public void NestedActionsFormOneStepNamedByTheOutermost()
        {
            // Returning true commits both changes as one step named "edit entity"; a single Undo
            // removes both.
            UndoManager.TransactionDo(customer, "edit entity", () =>
            {
                customer.Documentation = "a";
                customer.AddAttribute(new Attr(customer, "Name"));
                return true;
            });

            Assert.Equal("edit entity", Undo.UndoDescription);
            Undo.Undo();
            Assert.Equal("", customer.Documentation);
            Assert.Empty(customer.Attributes);
            Assert.False(Undo.CanUndo);
        }

        [Fact]
        public void CancelledCommitIsRolledBack()
        {
            // Cancelling in BeforeCommit rolls the change back, so the documentation stays empty
            // and no step is recorded.
            Undo.BeforeCommit += e => e.Cancel = e.ActionDescription == "change documentation";

            customer.Documentation = "refused";

            Assert.Equal("", customer.Documentation);
            Assert.False(Undo.CanUndo);
        }

        [Fact]
        public void ClosedEditorRecordsNothingAndForgetsTheHistory()
        {
            customer.Documentation = "a";

            // Disabling clears the history and the modified flag. Later changes are applied
            // directly, with nothing recorded.
            Undo.Enabled = false;
            Assert.False(Undo.CanUndo);
            Assert.False(Undo.IsModified);

            customer.Documentation = "b";
            Assert.Equal("b", customer.Documentation);
            Assert.False(Undo.CanUndo);
        }

        [Fact]
        public void GlobalTransactionGroupsTheChangesOfSeveralDocuments()
        {
            // The microflow is a second document with an undo history of its own; both report
            // their changes to the core's global transaction manager (Document.BeforeChange).
            var microflow = new Microflow(domainModel.GetModule(), "ACT_Customer");
            // Enabled so that the microflow's changes are recorded as well.
            microflow.UndoManager.Enabled = true;
            var manager = ModelerCore.GlobalTransactionManager;
            int committedManagers = 0;
            // AfterCommit receives the set of undo managers that changed, so a count of 2 means
            // both the domain model and the microflow.
            System.Action<System.Collections.Generic.HashSet<UndoManager>> afterCommit = changed => committedManagers = changed.Count;
            // GlobalTransactionManager is reached through a static member, so the handler is
            // removed in the finally block to keep it out of later tests.
            manager.AfterCommit += afterCommit;
            try
            {
                manager.Do("document customer", () =>
                {
                    customer.Documentation = "x";
                    customer.AddAttribute(new Attr(customer, "Name"));
                    microflow.Documentation = "y";
                });

                Assert.Equal(2, committedManagers);
                Assert.Equal("document customer", Undo.UndoDescription);
                Assert.Equal("document customer", microflow.UndoManager.UndoDescription);
                // Undo on the domain model reverts only its own part of the global step; the
                // microflow keeps "y".
                Undo.Undo();
                Assert.Equal("", customer.Documentation);
                Assert.Empty(customer.Attributes);
                Assert.False(Undo.CanUndo);
                Assert.Equal("y", microflow.Documentation);

                // Returning false rolls the microflow change back and leaves no transaction open.
                bool kept = manager.DoConditionally("edit", () =>
                {
                    microflow.Documentation = "z";
                    return false;
                });
                Assert.False(kept);
                Assert.Equal("y", microflow.Documentation);
                Assert.False(GlobalTransactionManager.InTransaction);
            }
            finally
            {
                manager.AfterCommit -= afterCommit;
            }
        }

        [Fact]
        public void ChangesInJustDoRaiseNoBeforeChange()
        {
            // A load runs inside JustDo; its changes must not reach Document.BeforeChange (and from
            // there a running global transaction). Recorded changes still raise it.
            int beforeChanges = 0;
            Undo.BeforeChange += () => beforeChanges++;

            // The change made inside JustDo raises no BeforeChange. The recorded edit after it
            // raises exactly one.
            UndoManager.JustDo(null, () => customer.Documentation = "loaded");
            Assert.Equal(0, beforeChanges);

            customer.Documentation = "edited";
            Assert.Equal(1, beforeChanges);
        }
    }
}
