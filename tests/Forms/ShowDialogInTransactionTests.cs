/*
 * Checks that ShowDialogInTransaction groups the writes a form makes through model setters. Cancel
 * rolls them back and leaves no undo step, while OK keeps them as one step named by the given
 * description. Role is a small undo-aware model with its own undo manager. A timer finds the modal
 * dialog, types into it and presses OK or Cancel, and Edit returns what ShowDialogInTransaction
 * reports.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Tests.Forms
{
    public class ShowDialogInTransactionTests
    {
        private class Role : IUndoManagerProvider
        {
            /// <summary>
            /// Each Role owns an undo manager that records from the start.
            /// </summary>
            private readonly UndoManager undoManager = new UndoManager { Enabled = true };
            /// <summary>
            /// Starts as Administrators and is created with this Role as its provider.
            /// </summary>
            private readonly UndoAware<string> description;

            public Role()
            {
                description = new UndoAware<string>(this, "Administrators");
            }

            public UndoManager GetUndoManager()
            {
                return undoManager;
            }

            public string Description
            {
                get { return description.Value; }
                // Every write goes through PropDo under the name description, so it is a recorded
                // change that the transaction can roll back or keep.
                set { UndoManager.PropDo(this, "description", () => description.Value = value); }
            }
        }

        /// <summary>
        /// Writes straight into the model through its setter, as most of the program's forms do.
        /// </summary>
        private class RoleForm : FormObject
        {
            private readonly Role role;

            public RoleForm(Role role)
            {
                this.role = role;
            }

            public override void CollectControls(FormSpec form)
            {
                // No copy is kept, so each edit of the box goes straight into role.Description.
                form.AddMultilineTextBox("Description").Get(() => role.Description).Set(v => role.Description = v);
            }
        }

        /// <summary>
        /// Types into the description of the dialog that opens, then presses OK or Cancel.
        /// </summary>
        private static bool Edit(Role role, string text, bool ok)
        {
            string seenWhileOpen = null;
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    FormsForm form = Application.OpenForms.OfType<FormsForm>().FirstOrDefault();
                    if (form == null)
                    {
                        return;
                    }
                    timer.Stop();
                    TextBox box = All(form).OfType<TextBox>().Single();
                    box.Text = text;
                    // Reading the description while the dialog is still open shows that the setter
                    // already wrote the text before OK or Cancel.
                    seenWhileOpen = role.Description;
                    if (ok)
                    {
                        form.Commit();
                    }
                    else
                    {
                        form.Cancel();
                    }
                };
                timer.Start();
                bool result = new RoleForm(role).ShowDialogInTransaction(role, "edit role", "Edit Role");
                Assert.Equal(text, seenWhileOpen);
                return result;
            }
        }

        [Fact]
        public void CancelRollsBackWhatTheSettersWroteAndOkKeepsItAsOneStep()
        {
            var role = new Role();

            Assert.False(Edit(role, "Admins", false));
            Assert.Equal("Administrators", role.Description);
            // After the cancelled edit the manager has nothing to undo, so the rolled-back write
            // was not left behind as a step.
            Assert.False(role.GetUndoManager().CanUndo);

            Assert.True(Edit(role, "Admins", true));
            Assert.Equal("Admins", role.Description);
            Assert.Equal("edit role", role.GetUndoManager().UndoDescription);
            // One Undo brings back Administrators, so the setter's write inside the transaction
            // formed a single step.
            role.GetUndoManager().Undo();
            Assert.Equal("Administrators", role.Description);
        }

        private static System.Collections.Generic.IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in All(child))
                {
                    yield return grandChild;
                }
            }
        }
    }
}
