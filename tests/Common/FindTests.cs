/*
 * Builds a small project, one module "Sales" with three entities, an association, an XPath access
 * rule and a microflow, and runs the Find commands against it through a GuiHost. Each menu handler
 * opens its dialog modally, so every test first queues the dialog steps on a User script and then
 * calls the handler. Shown reads what the handler left in the results control, which the host
 * registers as the Find Results dock. The expected rows in the asserts follow from what the
 * constructor creates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Tests.Main;
using Zenranix.Modeler.Tests.Model;
using Zenranix.Modeler.XPathConstraints;
using Tree = Zenranix.Modeler.Utility.Trees.Tree;

namespace Zenranix.Modeler.Tests.Common
{
    /// <summary>
    /// Edit > Find, Find Advanced and Go to, and Find usages, through their menus' handlers on a
    /// small project; the searches show in the main form's Find Results dock.
    /// </summary>
    public class FindTests : IDisposable
    {
        /// <summary>
        /// Kept so the tests can pick, select and look up the entity that the specialization, usage
        /// and Go to searches are about.
        /// </summary>
        private readonly Entity customer;
        private readonly GuiHost host;
        /// <summary>
        /// The dock that every search writes into; the constructor registers it with the host under
        /// the main form's control name.
        /// </summary>
        private readonly FindResultsControl results = new FindResultsControl();

        public FindTests()
        {
            ModelerCoreFixture.Start();
            var project = new Project();
            var module = new Module(project, "Sales");
            project.AddModule(module, false, false);
            var domainModel = module.DomainModel;
            customer = new Entity(domainModel, "Customer", new Point(10, 20));
            var vip = new Entity(domainModel, "VipCustomer", new Point(10, 200));
            var order = new Entity(domainModel, "Order", new Point(300, 20));
            domainModel.AddEntity(customer);
            domainModel.AddEntity(vip);
            domainModel.AddEntity(order);
            customer.AddAttribute(new Attr(customer, "Name", AttributeType.String));
            // VipCustomer specializing Customer is the one usage that Find usages reports and the
            // one specialization that Find Advanced reports.
            vip.SetGeneralization(customer);
            order.AddAssociation(customer, "Order_Customer");
            var rule = new AccessRule(customer);
            customer.AddAccessRule(rule);
            // The constraint's text is the single row that the "XPaths" search expects.
            rule.Constraint = XPathConstraint.FromString("[Name = 'Acme']");
            module.AddDocument(new Microflow(module, "ACT_Customer_Save"), false, false);
            host = new GuiHost(project);
            host.AddControl("FindResults1Control", results);
        }

        public void Dispose()
        {
            host.Dispose();
        }

        /// <summary>The caption of the results dock and its rows' last column.</summary>
        private string[] Shown()
        {
            var caption = User.All(results).OfType<ToolStrip>().Single().Items[0].Text;
            var rows = User.All(results).OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>();
            // Concatenating with "" turns a null cell value into an empty string, so the rows
            // compare as plain strings.
            return new[] { caption }.Concat(rows.Select(r => r.Cells[r.Cells.Count - 1].Value + "")).ToArray();
        }

        private static void Type(Form form, string text)
        {
            User.All(form).OfType<TextBox>().First().Text = text;
        }

        private static Action<Form> Search(string query)
        {
            return f =>
            {
                var queries = User.All(f).OfType<ComboBox>().First();
                // FindIndex gives -1 when no item's display text equals the query, which leaves
                // the combo box with no selection.
                queries.SelectedIndex = queries.Items.Cast<object>().ToList().FindIndex(q => queries.GetItemText(q) == query);
            };
        }

        [Fact]
        public void FindFindAdvancedAndFindUsagesListWhatTheyLookFor()
        {
            var shown = new List<string[]>();
            // The script runs in order: a blank search, the OK that closes its Information box,
            // then "customer" in the Find dialog shown again.
            using (var user = new User()
                .Then("Find", f =>
                {
                    Type(f, "");
                    User.Press(f, "Find");
                })
                .Answer("Information", "OK")
                .Then("Find", f =>
                {
                    Type(f, "customer");
                    User.Press(f, "Find");
                }))
            {
                host.Gui.MenuEditFind();
                shown.Add(Shown());
                // The next step is queued only after the first search, so the second MenuEditFind
                // call consumes it.
                user.Then("Find", f =>
                {
                    Type(f, "supplier");
                    User.Press(f, "Find");
                });
                host.Gui.MenuEditFind();
                shown.Add(Shown());
                // Only the blank search produced a message box; searching for "supplier" finds
                // nothing and shows only a zero count.
                Assert.Equal(new[] { "Please enter the text to search for." }, user.Messages);

                foreach (var query in new[] { "Unused items", "XPaths" })
                {
                    user.Then("Find Advanced", Search(query)).Then("Find Advanced", f => User.Press(f, "Find"));
                    host.Gui.MenuEditFindAdvanced();
                    shown.Add(Shown());
                }
                // Specializations needs an entity: "Select..." opens the entity picker, Customer
                // is chosen in its tree, and then Find runs.
                user.Then("Find Advanced", Search("Specializations"))
                    .Then("Find Advanced", f => User.Press(f, "Select..."))
                    .Then("Select Entity", f =>
                    {
                        User.All(f).OfType<Tree>().Single().SelectedObject = customer;
                        User.Press(f, "OK");
                    })
                    .Then("Find Advanced", f => User.Press(f, "Find"));
                host.Gui.MenuEditFindAdvanced();
                shown.Add(Shown());
                // Zero pending steps means every queued dialog step was used, so no handler
                // skipped a dialog the script expected.
                Assert.Equal(0, user.Pending);
            }
            new UsageFinder().FindUsages(customer);
            shown.Add(Shown());

            // The text search matches "customer" in any case, so it finds Customer, VipCustomer,
            // Order_Customer and ACT_Customer_Save (4) but not Order.
            Assert.Equal(new[] { "Found 4 occurrences of the text 'customer'", "Customer", "VipCustomer", "Order_Customer", "ACT_Customer_Save" }, shown[0]);
            Assert.Equal(new[] { "Found 0 occurrences of the text 'supplier'" }, shown[1]);
            Assert.Equal(new[] { "Found 4 unused items", "Entity Sales.VipCustomer", "Entity Sales.Order", "Association Sales.Order_Customer", "Microflow Sales.ACT_Customer_Save" }, shown[2]);
            Assert.Equal(new[] { "Found 1 XPaths", "[Name = 'Acme']" }, shown[3]);
            Assert.Equal(new[] { "Found 1 specializations of entity 'Sales.Customer'", "VipCustomer" }, shown[4]);
            Assert.Equal(new[] { "Found 1 usage(s) of entity 'Sales.Customer'", "Generalization" }, shown[5]);
        }

        /// <summary>
        /// The entity editor of a property grid keeps the entity that it shows when its picker is cancelled.
        /// </summary>
        [Fact]
        public void CancellingTheEntityPickerKeepsTheEntity()
        {
            var grid = new PropertyGrid { SelectedObject = customer };
            object kept;
            using (new User().Then("Select Entity", f => User.Press(f, "Cancel")))
                kept = new EntitySelectorEditor().EditValue((ITypeDescriptorContext)grid.SelectedGridItem, null, customer.Identifier);

            Assert.Equal(customer.Identifier, kept);
        }

        /// <summary>
        /// Go to lists the documents, domain models, entities and associations; typing keeps those
        /// whose name holds the text, the first that starts with it selected, and Go to opens it.
        /// </summary>
        [Fact]
        public void GoToListsWhatMatchesAndOpensTheChosenEntity()
        {
            string[] all = null, matching = null;
            // Only rows ending in "[Sales]" and the "Sales" row itself are kept, and they are
            // sorted, so the asserts do not depend on anything else the dialog lists.
            Func<Form, string[]> listed = f => User.All(f).OfType<TreeView>().Single().Nodes.Cast<TreeNode>()
                .Select(n => n.Text).Where(t => t.EndsWith("[Sales]") || t == "Sales").OrderBy(t => t).ToArray();
            Control editor = null;
            // Go to opens its target through the host, so the editor it creates is caught from
            // this event.
            host.Gui.CreatedEditor += e => editor = (Control)e;
            using (var user = new User().Then("Go To Document, Entity or Association", f =>
                {
                    all = listed(f);
                    Type(f, "cust");
                    matching = listed(f);
                    User.Press(f, "Go to");
                }))
            {
                host.Gui.MenuGotoDocument();
                Assert.Equal(0, user.Pending);
            }

            Assert.Equal(new[] { "ACT_Customer_Save [Sales]", "Customer [Sales]", "Order [Sales]", "Order_Customer [Sales]", "Sales", "VipCustomer [Sales]" }, all);
            // "cust" keeps the four names that contain it, whatever their case; Order and Sales
            // drop out.
            Assert.Equal(new[] { "ACT_Customer_Save [Sales]", "Customer [Sales]", "Order_Customer [Sales]", "VipCustomer [Sales]" }, matching);
            var opened = Assert.IsType<DomainModelEditor>(editor);
            // Going to an entity opens the domain model that holds it, with that entity selected.
            Assert.Same(customer.Container, opened.DomainModel);
            Assert.Same(customer, opened.Selection.GetSingle());
        }
    }
}
