/*
 * Drives GeneralSelector's modal dialogs without a user. WhileOpen hooks Application.Idle before
 * making the blocking call, so once the modal form is up a callback can press its buttons. Nodes
 * builds a fresh one-module tree holding the two entities. The tests cover OK under a filter,
 * None, Cancel and New, and the result each outcome gives: Successful or Cancelled, HasValue and
 * Value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Trees;

namespace Zenranix.Modeler.Tests.Utility
{
    public class GeneralSelectorTests
    {
        private class Entity
        {
            public Entity(string name)
            {
                Name = name;
            }

            public string Name { get; }
        }

        private readonly Entity customer = new Entity("Customer");
        private readonly Entity order = new Entity("Order");

        private List<Node> Nodes()
        {
            // The module node carries the string "MyModule" as its object, so only the two child
            // nodes hold Entity values.
            var module = new Node("MyModule", "MyModule", null);
            module.Add(new Node(customer, "Customer", null));
            module.Add(new Node(order, "Order", null));
            return new List<Node> { module };
        }

        /// <summary>Runs the selector and, once its dialog is open, lets act press its buttons.</summary>
        private static T WhileOpen<T>(Func<T> select, Action<Form> act)
        {
            // Declared before it is assigned so that the lambda can refer to itself and
            // unsubscribe.
            EventHandler onIdle = null;
            onIdle = (s, e) =>
            {
                // Idle is raised while the dialog's modal loop pumps messages. Until a modal form
                // is open, the handler returns and waits for the next Idle. LastOrDefault takes
                // the most recently opened modal form.
                var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                if (form == null)
                    return;
                // Unsubscribes before acting, so later Idle events, including those raised while
                // the dialog closes, do not run act a second time.
                Application.Idle -= onIdle;
                act(form);
            };
            Application.Idle += onIdle;
            try
            {
                return select();
            }
            finally
            {
                // Removes the handler even when select returns or throws before any modal form
                // appeared, so no leftover handler acts on a later dialog.
                Application.Idle -= onIdle;
            }
        }

        private static Button ButtonOf(Form form, string text)
        {
            // Looks for buttons one level down, among the children of the form's direct controls.
            // Single throws if no button, or more than one, carries the text.
            return form.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<Button>().Single(b => b.Text == text);
        }

        // Only objects of the asked type that pass the filter can be chosen; OK gives the selected one.
        [Fact]
        public void OkChoosesTheInitialSelectionWhenItPassesTheFilter()
        {
            // Starts true so the assert below passes only if act really found OK disabled.
            bool okEnabledForOrder = true;
            var result = WhileOpen(
                () => GeneralSelector.OldSelect<Entity>("Select Entity", Nodes(), false, customer, canSelect: e => e != order),
                form => ButtonOf(form, "OK").PerformClick());
            Assert.True(result.Successful);
            Assert.Same(customer, result.Value);

            // order is the initial selection, but canSelect refuses it, so OK is expected to be
            // disabled; the dialog is then cancelled.
            var refused = WhileOpen(
                () => GeneralSelector.OldSelect<Entity>("Select Entity", Nodes(), false, order, canSelect: e => e != order),
                form => { okEnabledForOrder = ButtonOf(form, "OK").Enabled; ButtonOf(form, "Cancel").PerformClick(); });
            Assert.False(okEnabledForOrder);
            Assert.True(refused.Cancelled);
        }

        // "None" is a choice (an option holding null); Cancel gives no option at all.
        [Fact]
        public void NoneChoosesNullAndCancelChoosesNothing()
        {
            // With no initial selection, None gives an option that has a value, and that value is
            // null.
            var none = WhileOpen(
                () => GeneralSelector.Select<Entity>("Select Entity", Nodes(), false, null, true),
                form => ButtonOf(form, "None").PerformClick());
            Assert.True(none.HasValue);
            Assert.Null(none.Value);

            var cancelled = WhileOpen(
                () => GeneralSelector.Select<Entity>("Select Entity", Nodes(), false, customer, true),
                form => ButtonOf(form, "Cancel").PerformClick());
            // Cancel, unlike None, gives an option with no value at all.
            Assert.False(cancelled.HasValue);
        }

        // "New" gets the path to the selected node and the made object is the choice.
        [Fact]
        public void NewMakesTheObjectAtTheSelectedPlace()
        {
            // New receives the node path down to the selection. With "MyModule" selected the path
            // text is "MyModule", so the made entity is named "MyModule/New".
            var made = WhileOpen(
                () => GeneralSelector.Select("Select Entity", Nodes(), false, "MyModule", false,
                    path => new Entity(string.Join("/", path.Select(n => n.Text)) + "/New")),
                form => ButtonOf(form, "New").PerformClick());
            Assert.Equal("MyModule/New", made.Value.Name);
        }
    }
}
