/*
 * Builds a small project, saves it to a temporary project file and reads it back, so each test
 * works on a project loaded from disk and held by a GuiHost. Each test scripts the user's steps
 * with User, one handler per window title in the order the windows appear, then opens the document
 * with Edit. Edit returns once the dialog closes, and Pending is then expected to be zero. The
 * tests then check the model, the host's stored settings, or the project file read again.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Constants;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Projects.Security;
using Zenranix.Modeler.Settings;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Tests.Main;
using Zenranix.Modeler.Tests.Model;
using Zenranix.Modeler.Texts;
using Zenranix.Modeler.Utility;
using Grid = Zenranix.Modeler.Utility.Grids.Grid;
using Module = Zenranix.Modeler.Projects.Module;

namespace Zenranix.Modeler.Tests.Settings
{
    /// <summary>
    /// The project's Settings, a module's Security and the System texts, opened as the Project
    /// Explorer opens them (document.Edit: the document type's editor, in a modal dialog inside a
    /// global transaction for the first two) and changed through their forms as a user does.
    /// </summary>
    public class ProjectDocumentFormsTests : IDisposable
    {
        /// <summary>
        /// A new GUID per test instance keeps each test's project file apart from any other run's,
        /// and Dispose deletes it.
        /// </summary>
        private readonly string path = Path.Combine(Path.GetTempPath(), "project-forms-" + Guid.NewGuid().ToString("N") + ".mpr");
        private readonly Project project;
        private readonly GuiHost host;

        public ProjectDocumentFormsTests()
        {
            ModelerCoreFixture.Start();
            var made = new Project();
            // Everything the tests expect to find is set up here in one block: a language, the
            // system texts, one configuration, a module with an entity and a microflow.
            UndoManager.JustDo(null, () =>
            {
                made.Settings.DefaultLanguageCode = "en_US";
                // The System texts test needs these texts, among them the "Invalid date" entry
                // with its English translation.
                made.SystemTextCollection.FixSystemTexts();
                // The only configuration, so Configurations[0] is "Default" in every test.
                made.Settings.AddConfiguration(new ServerConfiguration(made.Settings, "Default"));
                made.Security.SecurityLevel = SecurityLevel.CheckEverything;
                var module = new Module(made, "Sales");
                made.AddModule(module, false);
                // "Customer" is the entity the module security test ticks in Select Entities, and
                // "ASu_Start" is the microflow the settings test picks.
                module.DomainModel.AddEntity(new Entity(module.DomainModel, "Customer"));
                module.AddDocument(new Microflow(module, "ASu_Start"), false);
            });
            Database.Create(path, made, null);
            // The tests use the reloaded instance rather than the one built above, so they work on
            // a project as read from the file.
            project = Database.Do(path, false, db => db.Load<Project>(null, false));
            // FilePath is set by hand after loading; the host keys its stored active configuration
            // by this path.
            project.FilePath = path;
            project.Settings.ActiveConfiguration = project.Settings.Configurations[0];
            // The host must exist before Edit is called; the System texts test also hooks its
            // Gui.CreatedEditor event.
            host = new GuiHost(project);
        }

        public void Dispose()
        {
            // The host is disposed before the project file it refers to is deleted.
            host.Dispose();
            File.Delete(path);
        }

        private Module Sales
        {
            // Single throws unless the project has exactly one user module, which is what the
            // constructor builds.
            get { return (Module)project.UserModules.Single(); }
        }

        private static void SelectTab(Form form, string text)
        {
            // First returns the outermost TabControl, because User.All lists a control before its
            // children.
            var tabs = User.All(form).OfType<TabControl>().First();
            tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().Single(p => p.Text == text);
        }

        private static void Check(CheckedListBox list, string item)
        {
            // If no item has this text, FindIndex returns -1 and SetItemChecked throws, so a
            // renamed item fails the test here.
            list.SetItemChecked(list.Items.Cast<object>().ToList().FindIndex(i => list.GetItemText(i) == item), true);
        }

        [Fact]
        public void SettingsKeepANewConfigurationTheAfterStartupMicroflowAndALanguage()
        {
            var startup = Sales.Documents.OfType<Microflow>().Single();
            using (var user = new User()
                .Then("Project Settings", f => User.PressTool(f, "New"))
                .Then("New Configuration", f =>
                {
                    // The name box is found by its prefilled text "Configuration".
                    User.All(f).OfType<TextBox>().First(b => b.Text == "Configuration").Text = "Acceptance";
                    User.Press(f, "OK");
                })
                .Then("Project Settings", f =>
                {
                    SelectTab(f, "Model");
                    User.Press(f, "Select...");
                })
                .Then("Select Microflow", f =>
                {
                    User.All(f).OfType<Zenranix.Modeler.Utility.Trees.Tree>().Single().SelectedObject = startup;
                    User.Press(f, "OK");
                })
                .Then("Project Settings", f =>
                {
                    SelectTab(f, "Languages");
                    User.PressTool(f, "Add");
                })
                .Then("Add Language", f =>
                {
                    var languages = User.All(f).OfType<ListBox>().Single();
                    // FindStringExact returns -1 when the language is not listed, which clears the
                    // selection.
                    languages.SelectedIndex = languages.FindStringExact("Dutch, Netherlands");
                    User.Press(f, "OK");
                })
                .Then("Project Settings", f => User.Press(f, "OK")))
            {
                project.Settings.Edit();
                Assert.Equal(0, user.Pending);
            }

            var settings = project.Settings;
            Assert.Equal(new[] { "Default", "Acceptance" }, settings.Configurations.Select(c => c.Name));
            Assert.Equal("Acceptance", settings.ActiveConfiguration.Name);
            // The host stores the chosen configuration's ID under the project's path, not in the
            // model.
            Assert.Equal(settings.ActiveConfiguration.ID.ToString(), host.Settings.GetActiveConfigurationID(path));
            // The microflow ID prints as module and name joined by a dot.
            Assert.Equal("Sales.ASu_Start", settings.AfterStartupMicroflowId.ToString());
            Assert.Equal(new[] { "en_US", "nl_NL" }, settings.Languages.Select(l => l.Code));
        }

        /// <summary>
        /// A constant value changed in its dialog and cancelled stays as it was when the
        /// configuration and the settings are then confirmed.
        /// </summary>
        [Fact]
        public void ACancelledConstantValueDialogKeepsTheValue()
        {
            var config = project.Settings.Configurations[0];
            // The constant and its value "one" are added directly to the model before the dialogs
            // open.
            UndoManager.JustDo(null, () =>
            {
                var rate = new Constant(Sales, "Rate");
                Sales.AddDocument(rate, false);
                config.ConstantValues.Add(new ConstantValue(config, rate.Identifier, "one"));
            });
            using (var user = new User()
                .Then("Project Settings", f => User.PressTool(f, "Edit"))
                .Then("Edit Configuration", f =>
                {
                    SelectTab(f, "Constants");
                    User.PressTool(f, "Edit");
                })
                .Then("Edit Constant Value", f =>
                {
                    // The value box is found by its current text "one".
                    User.All(f).OfType<TextBox>().Single(b => b.Text == "one").Text = "two";
                    User.Press(f, "Cancel");
                })
                .Then("Edit Configuration", f => User.Press(f, "OK"))
                .Then("Project Settings", f => User.Press(f, "OK")))
            {
                project.Settings.Edit();
                Assert.Equal(0, user.Pending);
            }

            // Cancel in the innermost dialog discards "two", even though both outer dialogs are
            // confirmed with OK.
            Assert.Equal("one", config.ConstantValues.Single().Value);
        }

        [Fact]
        public void ModuleSecurityAddsTwoRolesAndAnAccessRuleAndRefusesATakenRoleName()
        {
            var roles = new[] { "User", "user", "Administrator" };
            // The counter picks each role name in turn: 0 gives "User", 1 gives "user", which is
            // refused as already in use, and 2 gives "Administrator", typed into the same New
            // Module Role dialog once the error box is answered.
            int typed = 0;
            Action<Form> addRole = f =>
            {
                User.All(f).OfType<TextBox>().First().Text = roles[typed++];
                User.Press(f, "OK");
            };
            using (var user = new User()
                .Then("Security", f => User.PressTool(f, "New"))
                .Then("New Module Role", addRole)
                .Then("Security", f => User.PressTool(f, "New"))
                .Then("New Module Role", addRole)
                .Answer("Error", "OK")
                .Then("New Module Role", addRole)
                .Then("Security", f =>
                {
                    SelectTab(f, "Entity access");
                    User.PressTool(f, "New");
                })
                .Then("Select Entities", f =>
                {
                    Check(User.All(f).OfType<CheckedListBox>().Single(), "Customer");
                    User.Press(f, "OK");
                })
                .Then("New Access Rule of Entity 'Sales.Customer'", f =>
                {
                    // "Administrator" here is the module role added earlier in this test.
                    Check(User.All(f).OfType<CheckedListBox>().Single(), "Administrator");
                    User.All(f).OfType<CheckBox>().Single(c => c.Text == "Allow creating new objects").Checked = true;
                    User.Press(f, "OK");
                })
                .Then("Security", f => User.Press(f, "OK")))
            {
                Sales.ModuleSecurity.Edit();
                Assert.Equal(0, user.Pending);
                // Messages holds the text of each answered error box; only the one refusal is
                // expected.
                Assert.Equal(new[] { "The name 'user' is already in use." }, user.Messages);
            }

            Assert.Equal(new[] { "User", "Administrator" }, Sales.ModuleSecurity.ModuleRoles.Select(r => r.Name));
            var rule = ((Entity)Sales.DomainModel.Entities.Single()).AccessRules.Single();
            Assert.True(rule.AllowCreate);
            Assert.Equal(new[] { "Administrator" }, rule.ModuleRoleIds.Select(r => r.Name));
        }

        /// <summary>
        /// A text typed in the grid while Dutch is the active language is the Dutch translation;
        /// the English one stays, and both are saved with the document.
        /// </summary>
        [Fact]
        public void ASystemTextTypedInOneLanguageKeepsTheOtherTranslation()
        {
            var dutch = new Language(project.Settings, "nl_NL", "Dutch, Netherlands");
            // Dutch is added and then made the active language, so text typed into the grid goes
            // to nl_NL.
            UndoManager.JustDo(null, () => project.Settings.AddLanguage(dutch));
            project.Settings.ActiveLanguage = dutch;
            Control editor = null;
            // Edit on system texts creates an editor rather than a dialog, so the event captures
            // the editor control.
            host.Gui.CreatedEditor += e => editor = (Control)e;
            project.SystemTextCollection.Edit();
            using (var form = new Form())
            {
                // The editor is placed in a plain form and shown so that its controls are created
                // and can be found.
                form.Controls.Add(editor);
                form.Show();
                Application.DoEvents();
                var grid = User.All(form).OfType<Grid>().Single();
                var view = User.All(grid).OfType<DataGridView>().Single();
                // Column 1 holds the text's key and column 2 the translation being edited.
                var row = view.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[1].Value == "Invalid date");
                view.CurrentCell = row.Cells[2];
                view.BeginEdit(true);
                view.EditingControl.Text = "Geen geldige datum";
                // CommitEdit ends the cell edit, and the editor then reports itself modified.
                grid.CommitEdit();
                // The editor's Save (Ctrl+S) saves its document, then updates the main form's docks.
                Assert.True(((TabbedEditorControl)editor).IsModified);
                project.SystemTextCollection.Save();
            }

            // The project is read again from the file, so the check covers what Save wrote and not
            // what is held in memory.
            var saved = Database.Do(path, false, db => db.Load<Project>(null, false)).SystemTextCollection.SystemTexts
                .Single(t => t.SystemTextInfo.Item == "Invalid date").TextText;
            Assert.Equal("Geen geldige datum", saved.Get("nl_NL"));
            // The English translation was not touched by the edit in Dutch.
            Assert.Equal("This is no valid date", saved.Get("en_US"));
        }
    }
}
