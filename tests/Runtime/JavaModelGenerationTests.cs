using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Tests.Model;

namespace Zenranix.Modeler.Tests.Runtime
{
    /// <summary>
    /// DEV > Core > Generate Core Runtime model classes: the runtime's model classes of the program's assembly, written
    /// into the runtime checkout that the menu's handler names relative to the working folder.
    /// </summary>
    public class JavaModelGenerationTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "model-generation-" + Guid.NewGuid().ToString("N"));
        private readonly string workingDir = Environment.CurrentDirectory;

        public JavaModelGenerationTests()
        {
            ModelerCoreFixture.Start();
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = workingDir;
            Directory.Delete(root, true);
        }

        /// <summary>
        /// Presses OK in the report that the generation shows when it is done.
        /// </summary>
        private static Timer PressOk()
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    var ok = form.Controls.OfType<Button>().FirstOrDefault(b => b.Text == "OK");
                    if (ok != null && form.Text == "Information")
                    {
                        timer.Stop();
                        ok.PerformClick();
                    }
                }
            };
            timer.Start();
            return timer;
        }

        [Fact]
        public void MenuItemWritesTheModelClassesIntoTheRuntimeSourceFolder()
        {
            // The handler writes into ..\..\..\..\runtime, seen from the working folder.
            Directory.CreateDirectory(Path.Combine(root, "modeler", "src", "bin", "Debug"));
            Environment.CurrentDirectory = Path.Combine(root, "modeler", "src", "bin", "Debug");
            var core = (ToolStripMenuItem)new CoreDevMenuProvider().CreateItems().Single();
            var item = core.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "Generate Core Runtime model classes");

            using (PressOk())
                item.PerformClick();

            var packageDir = Path.Combine(root, "runtime", "mxruntime", "src", "com", "zenranix", "model");
            Assert.Contains("\"Projects$Project\" -> classOf[com.zenranix.model.projects.ModelProject]", File.ReadAllText(Path.Combine(packageDir, "ModelClassMap.scala")));
            var project = File.ReadAllText(Path.Combine(packageDir, "projects", "ModelProject.scala"));
            Assert.StartsWith("package com.zenranix.model.projects\n", project);
            Assert.Contains("class ModelProject(container: ModelElement) extends ModelElement(container)", project);
            // Values kept through a converter are text; byte arrays are binary.
            Assert.Contains("protected var query: String = _", File.ReadAllText(Path.Combine(packageDir, "datasets", "ModelOqlDataSetSource.scala")));
            Assert.Contains("protected var image: Array[Byte] = _", File.ReadAllText(Path.Combine(packageDir, "images", "ModelImage.scala")));
        }
    }
}
