using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Tests.Model;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Tests.DomainModels
{
    /// <summary>
    /// An attribute's properties form as the domain model editor opens it (Attr.Edit: the
    /// AttributeForm in a FormsForm, inside an undo transaction of the attribute's document, whose
    /// editor has its undo enabled). The default value of a date attribute is validated on OK.
    /// </summary>
    public class AttributeFormTests
    {
        private readonly DomainModel domainModel;
        private readonly Attr orderDate;

        public AttributeFormTests()
        {
            ModelerCoreFixture.Start();
            var project = new Project();
            var module = new Module(project, "Sales");
            project.AddModule(module, false, false);
            domainModel = module.DomainModel;
            var order = new Entity(domainModel, "Order");
            domainModel.AddEntity(order);
            orderDate = new Attr(order, "OrderDate", AttributeType.DateTime);
            order.AddAttribute(orderDate);
            domainModel.UndoManager.Enabled = true;
        }

        private string DefaultValue
        {
            get { return ((StoredValue)orderDate.Value).DefaultValue; }
        }

        /// <summary>
        /// Opens the form, types each default value in turn and presses OK after each, then Cancel
        /// if the form is still open; gives what the dialog returned and the error boxes' texts.
        /// </summary>
        private bool Edit(IEnumerable<string> defaultValues, List<string> errors)
        {
            return Edit(orderDate, form =>
            {
                var box = AllControls(form).OfType<ComboBox>().Single(c => c.Items.Contains("[%CurrentDateTime%]"));
                foreach (string value in defaultValues)
                {
                    box.Text = value;
                    form.Commit();
                }
            }, errors);
        }

        /// <summary>
        /// Opens the attribute's form, lets act use it, then presses Cancel if the form is still open;
        /// gives what the dialog returned and the error boxes' texts.
        /// </summary>
        private static bool Edit(Attr attribute, Action<FormsForm> act, List<string> errors)
        {
            using (var closer = new Timer { Interval = 50 })
            using (var actor = new Timer { Interval = 50 })
            {
                closer.Tick += (s, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Text == "Error").ToList())
                    {
                        errors.Add(string.Join(" ", AllControls(box).OfType<Label>().Select(l => l.Text)));
                        box.Close();
                    }
                };
                actor.Tick += (s, e) =>
                {
                    var form = Application.OpenForms.OfType<FormsForm>().FirstOrDefault();
                    if (form == null)
                        return;
                    actor.Stop();
                    act(form);
                    if (form.DialogResult != DialogResult.OK)
                        form.Cancel();
                };
                closer.Start();
                actor.Start();
                return attribute.Edit(false);
            }
        }

        [Fact]
        public void InvalidDefaultValueFailsOkAndAValidOneIsKept()
        {
            var errors = new List<string>();

            bool ok = Edit(new[] { "next week", "2024-06-01" }, errors);

            Assert.True(ok);
            Assert.Single(errors);
            Assert.StartsWith("Default value should be empty, '[%CurrentDateTime%]' or a valid date", errors[0]);
            Assert.Equal("2024-06-01", DefaultValue);
            Assert.Equal("edit attribute 'Sales.Order.OrderDate'", domainModel.UndoManager.UndoDescription);
            domainModel.UndoManager.Undo();
            Assert.Equal("", DefaultValue);
        }

        [Fact]
        public void CancelLeavesTheAttributeAsItWas()
        {
            var errors = new List<string>();

            bool ok = Edit(new[] { "next week" }, errors);

            Assert.False(ok);
            Assert.Single(errors);
            Assert.Equal("", DefaultValue);
            Assert.False(domainModel.UndoManager.UndoDescription.StartsWith("edit attribute", StringComparison.Ordinal));
        }

        /// <summary>
        /// A click on the up arrow of a String attribute's Max length box, given to the number box's
        /// spinner as the mouse gives it, adds one to the length and to the Default value box's
        /// maximum length, and the number box stays.
        /// </summary>
        [Fact]
        public void MaxLengthArrowRaisesTheLengthAndTheDefaultValuesMaximum()
        {
            var code = new Attr(orderDate.Container, "Code");
            ((Entity)orderDate.Container).AddAttribute(code);
            bool disposed = true;
            int length = 0, defaultMaxLength = 0;

            Edit(code, form =>
            {
                var maxLength = AllControls(form).OfType<NumericUpDown>().Single();
                Control spinner = maxLength.Controls.Cast<Control>().Single(c => !(c is TextBox));
                var press = new MouseEventArgs(MouseButtons.Left, 1, spinner.Width / 2, 2, 0);
                foreach (string handler in new[] { "OnMouseDown", "OnMouseUp" })
                    typeof(Control).GetMethod(handler, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(spinner, new object[] { press });
                disposed = maxLength.IsDisposed;
                length = code.Length;
                defaultMaxLength = AllControls(form).OfType<TextBox>().Single(t => t.Parent.Controls.OfType<Label>().Any(l => l.Text == "Default value")).MaxLength;
            }, new List<string>());

            Assert.False(disposed);
            Assert.Equal(201, length);
            Assert.Equal(201, defaultMaxLength);
        }

        private static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in AllControls(child))
                    yield return grandChild;
            }
        }
    }
}
