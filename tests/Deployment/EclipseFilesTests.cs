using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Ionic.Zip;
using Xunit;
using Zenranix.Modeler.Deployment;
using Zenranix.Modeler.JavaActions;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Tests.Main;
using Zenranix.Modeler.Tests.Model;

namespace Zenranix.Modeler.Tests.Deployment
{
    /// <summary>
    /// The Eclipse project, class path and launch configuration that the deployment steps (behind the JDK check,
    /// Deployer.CheckPrerequisites) write from the install's templates for a small saved project with a Java action and
    /// a jar in userlib. Every mode writes them (CoreDeploymentWork.WriteFiles); the package steps run here, as the
    /// steps of Deploy for Eclipse also write the local run configuration, which the main form gives.
    /// </summary>
    public class EclipseFilesTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "eclipse-files-tests-" + Guid.NewGuid().ToString("N"));

        public EclipseFilesTests()
        {
            ModelerCoreFixture.Start();
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        private static string Attribute(XDocument launch, string key)
        {
            return launch.Descendants().Single(e => (string)e.Attribute("key") == key).Attribute("value").Value;
        }

        [Fact]
        public void DeployForEclipseWritesTheProjectClassPathAndLaunchConfiguration()
        {
            // The project folder names the Eclipse project.
            var projectDir = Path.Combine(root, "Shop");
            var project = DeploymentTests.SaveAndLoadProject(projectDir);
            var module = (Module)project.UserModules.Single();
            module.AddDocument(new JavaAction(module, "JA_Archive"), false);
            Directory.CreateDirectory(Path.Combine(projectDir, "userlib"));
            using (var jar = new ZipFile())
            {
                jar.AddEntry("META-INF/MANIFEST.MF", Encoding.ASCII.GetBytes("Manifest-Version: 1.0\n"));
                jar.Save(Path.Combine(projectDir, "userlib", "archive.jar"));
            }
            var config = project.Settings.ActiveConfiguration;

            DeploymentTests.Package(project, Path.Combine(projectDir, "releases", "Shop.mda"));

            Assert.True(File.Exists(Path.Combine(projectDir, "javasource", "shop", "actions", "JA_Archive.java")));
            Assert.Equal("Shop", XDocument.Load(Path.Combine(projectDir, ".project")).Root.Element("name").Value);
            var entries = XDocument.Load(Path.Combine(projectDir, ".classpath")).Root.Elements("classpathentry")
                .Select(e => (string)e.Attribute("kind") + " " + (string)e.Attribute("path")).ToList();
            Assert.Contains("src javasource", entries);
            Assert.Contains("lib userlib/archive.jar", entries);
            Assert.Contains("lib " + Locations.ZenranixInstallDir + "/runtime/bundles/runtime-api.jar", entries);
            Assert.Contains("output deployment/run/bin", entries);

            var launch = XDocument.Load(Path.Combine(projectDir, "Shop.launch"));
            Assert.Equal(project.DeploymentDir, Attribute(launch, "org.eclipse.jdt.launching.WORKING_DIRECTORY"));
            Assert.Equal(config.AdminPortNumber.ToString(), Attribute(launch, "M2EE_ADMIN_PORT"));
            Assert.Equal(config.RuntimePortNumber.ToString(), Attribute(launch, "MXCONSOLE_RUNTIME_PORT"));
            Assert.Contains("-Dorg.osgi.service.http.port=" + config.RuntimePortNumber, Attribute(launch, "org.eclipse.jdt.launching.VM_ARGUMENTS"));
            // The class path entry is itself a small XML document inside the attribute.
            var launcher = XElement.Parse(launch.Descendants("listEntry").Single().Attribute("value").Value).Attribute("externalArchive").Value;
            Assert.True(File.Exists(launcher));
        }

        /// <summary>
        /// DEV > Deploy for Eclipse (Debug) writes the run files with RunFilesGenerator.Debug on (the deployment's other
        /// steps are the same): the project is named for the junction (debug-Shop) and its own launch configuration
        /// starts the runtime of the runtime checkout that the form keeps in the settings.
        /// </summary>
        [Fact]
        public void TheDebugVariantWritesItsOwnLaunchConfigurationForTheRuntimeCheckout()
        {
            var projectDir = Path.Combine(root, "Shop");
            var project = DeploymentTests.SaveAndLoadProject(projectDir);
            DeploymentTests.Package(project, Path.Combine(projectDir, "releases", "Shop.mda"));
            using (var gui = new ModelerGuiFixture())
            {
                gui.Gui.Settings.RuntimeSourceDir = Path.Combine(root, "platform", "runtime");
                RunFilesGenerator.Debug = true;
                try
                {
                    new RunFilesGenerator(project).GenerateRunFiles(new DeploymentSettings(DeploymentMode.Deploy, DeploymentConfig.Read(),
                        DeploymentTests.JdkHome, DeploymentTests.Java, true, false, "", false, false));
                }
                finally
                {
                    RunFilesGenerator.Debug = false;
                }
            }

            Assert.Equal("debug-Shop", XDocument.Load(Path.Combine(projectDir, ".project")).Root.Element("name").Value);
            var launch = XDocument.Load(Path.Combine(projectDir, "debug-Shop.launch"));
            Assert.Equal("debug-Shop", Attribute(launch, "org.eclipse.jdt.launching.PROJECT_ATTR"));
            Assert.Equal(project.Settings.ActiveConfiguration.AdminPortNumber.ToString(), Attribute(launch, "M2EE_ADMIN_PORT"));
            var launcher = XElement.Parse(launch.Descendants("listEntry").Single().Attribute("value").Value).Attribute("externalArchive").Value;
            Assert.Equal(Path.Combine(root, "platform", "runtime", "mxruntime", "launcher", "runtimelauncher.jar"), launcher);
        }
    }
}
