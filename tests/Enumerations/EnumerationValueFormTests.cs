using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Enumerations;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Tests.Model;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Tests.Enumerations
{
    /// <summary>
    /// The property form of an enumeration value, opened as the enumeration's form opens it for a
    /// new value (EnumerationValueForm.Show, a FormsForm dialog): typing in its fields leaves the
    /// value alone, OK first validates the name and shows what fails, and only a passing OK writes
    /// caption and name into the value.
    /// </summary>
    public class EnumerationValueFormTests : System.IDisposable
    {
        private readonly Enumeration status;

        public EnumerationValueFormTests()
        {
            ModelerCoreFixture.Start();
            var project = new Project();
            var module = new Module(project, "Sales");
            project.AddModule(module, false, false);
            // Captions are texts in the open project's active language, which the main form's
            // language selector sets on opening (WindowsGUI.UpdateLanguageSelector; a new project
            // has one language and no default code, so the first one).
            ModelerCore.Instance.Project = project;
            project.Settings.ActiveLanguage = project.Settings.Languages.First();
            status = new Enumeration(module, "OrderStatus");
            module.AddDocument(status, false, false);
            status.Values.Add(new EnumerationValue(status, "Open", "Open"));
        }

        public void Dispose()
        {
            ModelerCore.Instance.Project = null;
        }

        [Fact]
        public void OkFailsOnATakenNameThenWritesTheValue()
        {
            var value = new EnumerationValue(status, "", "");
            var errors = new List<string>();
            string nameWhileOpen = null, captionWhileOpen = null, derivedName = null;
            DialogResult result;
            using (var closer = new Timer { Interval = 50 })
            using (var actor = new Timer { Interval = 50 })
            {
                // Closes the error box that a failed validation shows, noting its text.
                closer.Tick += (s, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Text == "Error").ToList())
                    {
                        errors.Add(string.Join(" ", AllControls(box).OfType<Label>().Select(l => l.Text)));
                        box.Close();
                    }
                };
                // Types into the dialog once it is open and presses OK twice.
                actor.Tick += (s, e) =>
                {
                    var form = Application.OpenForms.OfType<FormsForm>().FirstOrDefault();
                    if (form == null)
                        return;
                    actor.Stop();
                    var boxes = AllControls(form).OfType<TextBox>().Where(b => b.Visible).ToList();
                    TextBox caption = boxes[0], name = boxes[1];
                    caption.Text = "In progress";
                    Application.DoEvents();
                    derivedName = name.Text;

                    name.Text = "open";
                    form.Commit();
                    nameWhileOpen = value.Name;
                    captionWhileOpen = value.Caption;

                    name.Text = "InProgress";
                    form.Commit();
                };
                closer.Start();
                actor.Start();
                result = EnumerationValueForm.Show(value, true, new List<IConditionsContainer>());
            }

            Assert.Equal("Inprogress", derivedName);
            Assert.Equal(new[] { "The name 'open' is already in use." }, errors);
            Assert.Equal("", nameWhileOpen);
            Assert.Equal("", captionWhileOpen);
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("InProgress", value.Name);
            Assert.Equal("In progress", value.Caption);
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
