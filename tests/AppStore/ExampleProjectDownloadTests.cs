using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Tests.Model;
using Zenranix.Modeler.Tests.OnlineServices;
using Zenranix.Modeler.WindowsShell;

namespace Zenranix.Modeler.Tests.AppStore
{
    /// <summary>
    /// An example project asked for by its App Store id (Modeler.exe -appstore=id, the start page's
    /// example apps: ProjectCreator.CreateExampleProject) with no project open: the App Store
    /// container lets it through, the stand-in's package is downloaded and the example-project
    /// handler imports it; the package here is no project package, so the import's first check
    /// reports the downloaded file.
    /// </summary>
    public class ExampleProjectDownloadTests
    {
        [Fact]
        public void AnExampleProjectIsDownloadedWithoutAnOpenProjectAndHandedToItsImporter()
        {
            ModelerCoreFixture.Start();
            // The program's window as far as the download reads it: the core's state, the settings
            // and a signed-in account, with no project open.
            var instance = typeof(ModelerCore).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic);
            var core = instance.GetValue(null);
            var gui = (ModelerGui)FormatterServices.GetUninitializedObject(typeof(ModelerGui));
            foreach (var field in typeof(ModelerCore).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                field.SetValue(gui, field.GetValue(core));
            SetField(gui, "settings", Activator.CreateInstance(typeof(ModelerSettings), true));
            SetField(gui, "mxid", StandIn.SignedIn());
            var shell = WindowsModeler.Container;
            var errors = new List<string>();

            using (var service = new StandIn(true))
            using (var closer = new Timer { Interval = 50 })
            {
                File.WriteAllText(Path.Combine(service.AppStoreFolder, "Shop.mpk"), "example project package");
                File.WriteAllText(Path.Combine(service.AppStoreFolder, "Shop.json"), "{\"Name\": \"Shop example\", \"Type\": \"ExampleProject\"}");
                // Closes the message boxes, noting their texts.
                closer.Tick += (s, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Text == "Error" || f.Text == "Information").ToList())
                    {
                        errors.Add(string.Join(" ", AllControls(box).OfType<Label>().Select(l => l.Text)));
                        box.Close();
                    }
                };
                closer.Start();
                instance.SetValue(null, gui);
                WindowsModeler.Init(new WindowsShellContainer(gui));
                try
                {
                    ProjectCreator.CreateExampleProject("Shop");
                }
                finally
                {
                    instance.SetValue(null, core);
                    WindowsModeler.Init(shell);
                }
            }

            var error = errors.Single();
            Assert.StartsWith("The file '" + Path.Combine(Path.GetTempPath(), "AppStore"), error);
            Assert.Contains("Shop example.mpk' is not a valid ZIP file.", error);
        }

        /// <summary>
        /// New App's layouts make a new project, as example projects do: with no project open the container lets
        /// them through to the layout handler.
        /// </summary>
        [Fact]
        public void ALayoutNeedsNoOpenProject()
        {
            ModelerCoreFixture.Start();
            var container = Plugins.PluginBase<AppStoreIntegration.AppStoreContainer>.Instance;
            Assert.True(container.CanImportApp(new HandlerInfo { Type = AppType.MyFirstApp, FrameworkVersion = "5.0.0" }).Successful);
        }

        private static void SetField(object target, string name, object value)
        {
            typeof(ModelerGui).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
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
