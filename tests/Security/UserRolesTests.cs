using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Projects.Security;
using Zenranix.Modeler.Security;
using Zenranix.Modeler.Tests.Main;
using Zenranix.Modeler.Tests.Model;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Tests.Security
{
    /// <summary>
    /// User roles added in the project's security form as the program shows it (ProjectSecurityForm):
    /// the User roles tab's Add opens the user role's dialog (EditUserRoleForm), whose OK adds the
    /// role with what was typed, and a name that is taken is refused with the program's message.
    /// The roles keep the names the dialog suggests (a rename updates the references in the open
    /// project's file, which the program's window holds).
    /// </summary>
    public class UserRolesTests
    {
        [Fact]
        public void RolesAreAddedThroughTheirDialogAndATakenNameIsRefused()
        {
            ModelerCoreFixture.Start();
            var project = new Project();
            var security = (ProjectSecurity)project.Security;
            security.SecurityLevel = SecurityLevel.CheckFormsAndMicroflows;
            security.AddUserRole(new UserRole(security, "Administrator"));
            security.AdminUserRoleName = "Administrator";
            // The name typed into each dialog (null keeps the suggested one) and its description.
            var names = new Queue<string>(new[] { null, null, "newuserrole" });
            var descriptions = new Queue<string>(new[] { "Ordinary user", "Manages orders", "Taken" });
            var errors = new List<string>();

            using (var closer = new Timer { Interval = 50 })
            using (var actor = new Timer { Interval = 50 })
            using (var form = new FormsForm("Security", new ProjectSecurityForm(security)))
            {
                // Closes the error box that a refused name shows, noting its text.
                closer.Tick += (s, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Text == "Error").ToList())
                    {
                        errors.Add(string.Join(" ", AllControls(box).OfType<Label>().Select(l => l.Text)));
                        box.Close();
                    }
                };
                // Presses Add for each name and fills in the role's dialog, pressing OK (and Cancel
                // when the dialog stays open); then OK on the security form.
                string name = null, description = null;
                bool adding = false;
                actor.Tick += (s, e) =>
                {
                    var roleForm = Application.OpenForms.OfType<EditUserRoleForm>().FirstOrDefault();
                    if (roleForm != null)
                    {
                        var boxes = AllControls(roleForm).OfType<TextBox>().ToList();
                        if (name != null)
                            boxes.Single(t => t.Text.StartsWith("NewUserRole")).Text = name;
                        boxes.Single(t => t.Multiline).Text = description;
                        Button(roleForm, "OK").PerformClick();
                        if (roleForm.DialogResult != DialogResult.OK)
                            Button(roleForm, "Cancel").PerformClick();
                    }
                    else if (adding)
                    {
                        // Add was pressed; its dialog is not open yet.
                    }
                    else if (names.Count > 0)
                    {
                        name = names.Dequeue();
                        description = descriptions.Dequeue();
                        var tabs = AllControls(form).OfType<TabControl>().Single();
                        tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().Single(p => p.Text == "User roles");
                        var add = AllControls(tabs.SelectedTab).OfType<ToolStrip>().Single().Items.Cast<ToolStripItem>().Single(i => i.Text == "Add");
                        adding = true;
                        form.BeginInvoke((MethodInvoker)(() =>
                        {
                            try
                            {
                                add.PerformClick();
                            }
                            catch (Exception x)
                            {
                                errors.Add(x.Message);
                            }
                            adding = false;
                        }));
                    }
                    else
                    {
                        actor.Stop();
                        form.Commit();
                        if (form.DialogResult != DialogResult.OK)
                            form.Cancel();
                    }
                };
                closer.Start();
                actor.Start();
                form.ShowDialog();
            }

            Assert.Equal(new[] { "Administrator", "NewUserRole", "NewUserRole2" }, security.UserRoles.Select(r => r.Name));
            Assert.Equal(new[] { "Ordinary user", "Manages orders" }, security.UserRoles.Skip(1).Select(r => ((UserRole)r).Description));
            Assert.Equal(new[] { "The name 'newuserrole' is already in use." }, errors);
        }

        /// <summary>
        /// Ticking "Show password" on the Administrator tab shows the typed password in plain text on
        /// that tab; unticking masks it again.
        /// </summary>
        [Fact]
        public void ShowPasswordUnmasksTheAdministratorsPassword()
        {
            ModelerCoreFixture.Start();
            var security = (ProjectSecurity)new Project().Security;
            security.SecurityLevel = SecurityLevel.CheckFormsAndMicroflows;
            using (var form = new FormsForm("Security", new ProjectSecurityForm(security)))
            {
                form.Show();
                Application.DoEvents();
                Func<TabControl> tabs = () => AllControls(form).OfType<TabControl>().Single();
                Func<TextBox> password = () => AllControls(tabs().SelectedTab).OfType<TextBox>().Single(t => t.Parent.Controls.OfType<Label>().Any(l => l.Text == "Password"));
                tabs().SelectedTab = tabs().TabPages.Cast<TabPage>().Single(p => p.Text == "Administrator");
                password().Text = "Secret1";
                foreach (bool show in new[] { true, false })
                {
                    AllControls(tabs().SelectedTab).OfType<CheckBox>().Single(c => c.Text == "Show password").Checked = show;
                    Application.DoEvents();
                    Assert.Equal("Administrator", tabs().SelectedTab.Text);
                    Assert.Equal(!show, password().UseSystemPasswordChar);
                    Assert.Equal("Secret1", password().Text);
                }
                Assert.Equal("Secret1", security.AdminPassword);
            }
        }

        /// <summary>
        /// Duplicate on a module's Module roles tab asks for the copy's name; the copy takes the name
        /// typed there, and the user roles of the original.
        /// </summary>
        [Fact]
        public void ADuplicatedModuleRoleTakesTheTypedName()
        {
            ModelerCoreFixture.Start();
            var project = new Project();
            var security = (ProjectSecurity)project.Security;
            security.SecurityLevel = SecurityLevel.CheckFormsAndMicroflows;
            var module = new Module(project, "Sales");
            project.AddModule(module, false);
            var clerk = new ModuleRole(module.ModuleSecurity, "Clerk");
            module.ModuleSecurity.AddModuleRole(clerk);
            var staff = new UserRole(security, "Staff");
            security.AddUserRole(staff);
            staff.AddModuleRole(clerk);

            using (new User()
                .Then("Security", f =>
                {
                    AllControls(f).OfType<Zenranix.Modeler.Utility.Grids.Grid>().First().SelectObject(clerk);
                    User.PressTool(f, "Duplicate");
                })
                .Then("Module Role Name", f =>
                {
                    AllControls(f).OfType<TextBox>().Single().Text = "Auditor";
                    Button(f, "OK").PerformClick();
                })
                .Then("Security", f => ((FormsForm)f).Commit()))
            using (var form = new FormsForm("Security", new ModuleSecurityForm(module.ModuleSecurity)))
                form.ShowDialog();

            Assert.Equal(new[] { "Clerk", "Auditor" }, module.ModuleSecurity.ModuleRoles.Select(r => r.Name));
            Assert.Equal(new[] { "Clerk", "Auditor" }, staff.ModuleRoleIds.Select(r => r.Name));
        }

        private static Button Button(Form form, string text)
        {
            return AllControls(form).OfType<Button>().Single(b => b.Text == text);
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
