/*
 * Fills Mustache templates from the program's resources and checks the generated text. Render
 * looks up a template by resource name in the assembly that holds ModelerDock and renders it with
 * Nustache. It maps each partial name to a resource name. Two tests pass hand-built anonymous
 * objects shaped like the exporters' data; one runs DocumentationExporter on a real project.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Resources;
using Nustache.Core;
using Xunit;
using Zenranix.Modeler.Documentation;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Tests.Model;

namespace Zenranix.Modeler.Tests.Templates
{
    // The Mustache templates in the program's resources, filled as ProxiesCode and DocumentationExporter fill them.
    public class TemplatesTests
    {
        /// <summary>
        /// The partials dictionary maps partial names to resource names. An unmapped partial throws
        /// KeyNotFoundException, and a missing resource gives a null string, which StringReader
        /// rejects.
        /// </summary>
        private static string Render(string resources, string name, object data, Dictionary<string, string> partials = null)
        {
            // The resource set is found by its base name in the assembly that holds ModelerDock.
            var manager = new ResourceManager(resources, typeof(Zenranix.Modeler.WindowsShell.ModelerDock).Assembly);
            var template = new Template(name);
            template.Load(new StringReader(manager.GetString(name)));
            var writer = new StringWriter();
            // Without partials the locator is null; with partials, each partial is loaded from
            // resources when the template asks for it.
            template.Render(data, writer, partials == null ? (TemplateLocator) null : partialName =>
            {
                var partial = new Template(partialName);
                partial.Load(new StringReader(manager.GetString(partials[partialName])));
                return partial;
            });
            return writer.ToString();
        }

        [Fact]
        public void MicroflowProxyPassesListsAsObjectsAndWrapsTheObjectResult()
        {
            // One object-returning microflow with one list parameter. The camel-case names become
            // the Java method and parameter names, findOrder and _lines.
            var microflow = new
            {
                name = "FindOrder", nameCamel = "findOrder",
                returnType = "shop.proxies.Order", realReturnType = "shop.proxies.Order", unwrappedReturnType = "shop.proxies.Order",
                isVoid = false, isList = false, isObject = true, isPrimitive = false, isEnumeration = false,
                parameters = new List<object>
                {
                    new
                    {
                        paramType = "java.util.List<shop.proxies.Line>", paramTypeElementary = "shop.proxies.Line",
                        paramName = "Lines", paramNameCamel = "lines",
                        isList = true, isObject = false, isPrimitive = false, isEnumeration = false
                    }
                }
            };
            // The package name "shop" is expected to come out as the package
            // "shop.proxies.microflows".
            var data = new { buildVersion = "5.6", moduleName = "Shop", packageName = "shop", importList = true, microflows = new[] { microflow } };

            var java = Render("Zenranix.Modeler.JavaActions.Templates", "Microflows", data);

            Assert.Contains("package shop.proxies.microflows;", java);
            Assert.Contains("public static shop.proxies.Order findOrder(IContext context, java.util.List<shop.proxies.Line> _lines)", java);
            // Each list element is passed on through getZenranixObject into a list named after the
            // parameter, listLines.
            Assert.Contains("listLines.add(obj.getZenranixObject());", java);
            // The called microflow's name joins moduleName and name: "Shop.FindOrder".
            Assert.Contains("Core.execute(context, \"Shop.FindOrder\", params);", java);
            Assert.Contains("return result == null ? null : shop.proxies.Order.initialize(context, result);", java);
        }

        [Fact]
        public void ExportedDocumentationLinksAnEntityToItsGeneralizationByName()
        {
            ModelerCoreFixture.Start();
            // FilePath points into the temp folder and is not created; the exporter writes only to
            // the path it is given.
            var project = new Project { FilePath = Path.Combine(Path.GetTempPath(), "Shop.mpr") };
            var module = new Module(project, "Sales");
            project.AddModule(module, false, false);
            var customer = new Entity(module.DomainModel, "Customer", new Point(10, 20));
            module.DomainModel.AddEntity(customer);
            var vip = new Entity(module.DomainModel, "VipCustomer", new Point(200, 20));
            module.DomainModel.AddEntity(vip);
            // VipCustomer now has Customer as its generalization, which the exported page must
            // link to.
            vip.SetGeneralization(customer);
            var path = Path.GetTempFileName();

            new DocumentationExporter(project, path).Run();

            var html = File.ReadAllText(path);
            File.Delete(path);
            // The heading's id is the qualified name "Sales.Customer", the same name the link at
            // the next assertion targets.
            Assert.Contains("<h4 id=\"Sales.Customer\">Entity Customer</h4>", html);
            Assert.Contains("<p>Generalization: <a href=\"#Sales.Customer\">Sales.Customer</a></p>", html);
        }

        [Fact]
        public void DocumentationListsEntitiesAndRulesThroughThePartialsTheExporterGives()
        {
            var rule = new
            {
                ID = "r1", Name = "IsValid", IDPrefix = "rule", Typename = "Rule", Documentation = "Checks <orders>",
                HasParameters = false, Parameters = new object[0], ReturnType = "Boolean"
            };
            var module = new
            {
                ModuleID = "m1", ModuleName = "Shop",
                DomainModel = new
                {
                    ID = "d1", Documentation = "",
                    HasEntities = true,
                    Entities = new[] { new { ID = "e1", Name = "Order", ParentID = "", Documentation = "", HasAttributes = false, Attributes = new object[0], HasAssociations = false, Associations = new object[0] } }
                },
                HasMicroflows = false, Microflows = new { ID = "mf", IDPrefix = "microflow", MicroflowList = new object[0] },
                HasRules = true, Rules = new { ID = "rs", IDPrefix = "rule", MicroflowList = new[] { rule } }
            };
            // Each partial name maps to a resource of the same name.
            var partials = new Dictionary<string, string> { { "DomainModel", "DomainModel" }, { "Microflows", "Microflows" }, { "Microflow", "Microflow" } };

            var html = Render("Zenranix.Modeler.Documentation.Templates", "Main", new { ProjectName = "Shop App", Modules = new[] { module } }, partials);

            Assert.Contains("<h1>Shop App</h1>", html);
            Assert.Contains("Entity Order", html);
            Assert.Contains("Rule IsValid", html);
            // The angle brackets in the rule's documentation come out HTML-escaped.
            Assert.Contains("Checks &lt;orders&gt;", html);
            // HasMicroflows is false, so the microflows heading with id "mf" is expected to be
            // left out.
            Assert.DoesNotContain("<h3 id=\"mf\">", html);
        }
    }
}
