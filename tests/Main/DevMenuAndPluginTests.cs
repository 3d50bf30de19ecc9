using System;
using System.CodeDom.Compiler;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.CSharp;
using Newtonsoft.Json.Linq;
using Xunit;
using Zenranix.Modeler.MainForms;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Tests.Forms;
using Zenranix.Modeler.Tests.Model;

namespace Zenranix.Modeler.Tests.Main
{
    public class DevMenuAndPluginTests
    {
        private static ToolStripMenuItem Item(ToolStripItemCollection items, string text)
        {
            return items.OfType<ToolStripMenuItem>().Single(i => i.Text == text);
        }

        /// <summary>
        /// In developer mode the menu strip gets the DEV menu (the registry's DevMenuStripProvider);
        /// DEV > Core > Save metamodel in JSON writes every model class and interface with its
        /// properties' types.
        /// </summary>
        [Fact]
        public void SaveMetamodelInJsonWritesTheModelClasses()
        {
            ModelerCoreFixture.Start();
            var path = Path.Combine(Path.GetTempPath(), "metamodel-" + Guid.NewGuid().ToString("N") + ".json");
            using (var host = new GuiHost(new Project()))
            using (var user = new Forms.User().On("Save JSON File", f => Forms.User.SaveAs(f, path)))
            {
                typeof(ModelerGui).GetField("includeExperimentalFeatures", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(host.Gui, true);
                var strip = new MenuStrip();
                PluginBase<MenuStripRegistry>.Instance.Providers.OfType<Zenranix.Modeler.Main.DevMenuStripProvider>().Single().InitOnStrip(strip);
                Item(Item(Item(strip.Items, "DEV").DropDownItems, "Core").DropDownItems, "Save metamodel in JSON").PerformClick();
                Assert.Equal(0, user.Pending);
            }
            try
            {
                var metamodel = JObject.Parse(File.ReadAllText(path));
                Assert.Equal("class", (string)metamodel["DomainModels$EntityImpl"]["type"]);
                Assert.Equal("interface", (string)metamodel["DomainModels$Entity"]["type"]);
                Assert.Equal("System.String", (string)metamodel["DomainModels$Entity"]["properties"]["Name"]["type"]);
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// An assembly put in the plugins folder beside the program is composed with the program's
        /// own parts (ModelerAssemblySource): its menu provider is among the menu strip's providers
        /// and adds its menu.
        /// </summary>
        [Fact]
        public void AnAssemblyInThePluginsFolderAddsItsMenu()
        {
            ModelerCoreFixture.Start();
            var plugin = Path.Combine(ModelerCore.ModelerDirectory, "plugins", "HelloPlugin" + Guid.NewGuid().ToString("N") + ".dll");
            var compiled = new CSharpCodeProvider().CompileAssemblyFromSource(
                new CompilerParameters(new[] { typeof(IMenuStripProvider).Assembly.Location, "System.dll", "System.Drawing.dll", "System.ComponentModel.Composition.dll", "System.Windows.Forms.dll" }, plugin),
                @"[System.ComponentModel.Composition.Export(typeof(Zenranix.Modeler.MainForms.IMenuStripProvider))]
                  public class HelloMenu : Zenranix.Modeler.MainForms.IMenuStripProvider
                  {
                      public void InitOnStrip(System.Windows.Forms.MenuStrip menuStrip) { menuStrip.Items.Add(new System.Windows.Forms.ToolStripMenuItem(""Hello"")); }
                      public void Update() { }
                      public float Weight { get { return 50; } }
                  }");
            try
            {
                Assert.Empty(compiled.Errors);
                var registry = new MenuStripRegistry();
                new CompositionContainer(new ModelerAssemblySource().GetCatalog()).ComposeParts(registry);
                var strip = new MenuStrip();
                registry.Providers.Single(p => p.GetType().Name == "HelloMenu").InitOnStrip(strip);
                Assert.Equal("Hello", strip.Items.Cast<ToolStripItem>().Single().Text);
                Assert.Contains(registry.Providers, p => p is RunMenuProvider);
            }
            finally
            {
                File.Delete(plugin);
            }
        }
    }
}
