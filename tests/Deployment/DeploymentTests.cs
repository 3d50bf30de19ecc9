using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using Ionic.Zip;
using Xunit;
using Zenranix.M2EE;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Deployment;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.MicroFlows.Debugger;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Projects.ConversionWizard;
using Zenranix.Modeler.Projects.Security;
using Zenranix.Modeler.Security;
using Zenranix.Modeler.Settings;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Texts;
using Zenranix.Modeler.Tests.M2EE;
using Zenranix.Modeler.Tests.Main;
using Zenranix.Modeler.Tests.Model;
using Zenranix.Modeler.Utility;
using Module = Zenranix.Modeler.Projects.Module;

namespace Zenranix.Modeler.Tests.Deployment
{
    /// <summary>
    /// The deployment steps behind the JDK check (Deployer.CheckPrerequisites), on a small saved project, with Debian's
    /// Ant and the JDK in the install layout that the build lays out around Modeler.exe.
    /// </summary>
    public class DeploymentTests : IDisposable
    {
        private readonly string projectDir = Path.Combine(Path.GetTempPath(), "deployment-tests-" + Guid.NewGuid().ToString("N"));

        public DeploymentTests()
        {
            ModelerCoreFixture.Start();
        }

        public void Dispose()
        {
            Directory.Delete(projectDir, true);
        }

        internal static string JdkHome
        {
            get { return Directory.GetDirectories("/usr/lib/jvm").OrderBy(d => d).First(d => File.Exists(Path.Combine(d, "bin", "javac"))); }
        }

        internal static string Java
        {
            get { return Path.Combine(JdkHome, "bin", "java"); }
        }

        internal static Project SaveAndLoadProject(string projectDir)
        {
            Project project = null;
            UndoManager.JustDo(null, () =>
            {
                project = new Project();
                project.Settings.DefaultLanguageCode = "en_US";
                project.Settings.ConversionState = ConversionState.Finished;
                project.Settings.AddLanguage(new Language(project.Settings, "en_US", "English, United States"));
                project.Settings.AddConfiguration(new ServerConfiguration(project.Settings, "Default")
                {
                    AdminPortNumber = M2EERunnerTests.FreePort(),
                    RuntimePortNumber = M2EERunnerTests.FreePort()
                });
                var security = (ProjectSecurity)project.Security;
                security.AddUserRole(new UserRole(security, "Administrator"));
                security.AdminUserRoleName = "Administrator";
                var module = new Module(project, "Shop");
                project.AddModule(module, false);
                var customer = new Entity(module.DomainModel, "Customer", new Point(20, 20));
                customer.AddAttribute(new Attr(customer, "Name", AttributeType.String));
                customer.AddAttribute(new Attr(customer, "Born", AttributeType.DateTime));
                module.DomainModel.AddEntity(customer);
                // With its start and end event, as a microflow the program adds (MicroflowDocumentType) has them.
                var microflow = new Microflow(module, "ACT_Customer");
                microflow.Init();
                module.AddDocument(microflow, false);
            });
            Directory.CreateDirectory(projectDir);
            var path = Path.Combine(projectDir, "Shop.mpr");
            Database.Create(path, project, null);

            var loaded = Database.Do(path, false, db => db.Load<Project>(null, false));
            loaded.FilePath = path;
            return loaded;
        }

        /// <summary>
        /// Create Deployment Package after its checks (Deployer.CreateDeploymentArchive with the
        /// file that CreateMdaForm gives; its steps are those of Run without the local run
        /// configuration, which the main form gives): Ant cleans the deployment folder, unzips the
        /// template and copies the project's files into it, the proxies are generated, javac compiles
        /// them against the runtime's API and bndbuild.xml packs them; the user is told where the
        /// package is.
        /// </summary>
        internal static void Package(Project project, string package)
        {
            using (var host = new GuiHost(project))
            using (var user = new User().Answer("Information", "OK"))
            {
                host.Settings.JdkLocation = JdkHome;
                typeof(Deployer).GetMethod("CreateDeploymentArchive", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(IProject), typeof(string) }, null)
                    .Invoke(host.Gui.Deployer, new object[] { project, package });
                Assert.Equal(new[] { "Successfully created deployment package at " + package + "." }, user.Messages);
            }
        }

        [Fact]
        public void PackageStepsCompileTheGeneratedJavaWithAntIntoTheProjectBundle()
        {
            var project = SaveAndLoadProject(projectDir);
            var package = Path.Combine(projectDir, "releases", "Shop.mda");

            Package(project, package);

            var deployment = project.DeploymentDir;
            Assert.True(File.Exists(Path.Combine(projectDir, "javasource", "shop", "proxies", "Customer.java")));
            Assert.True(File.Exists(Path.Combine(deployment, "run", "bin", "shop", "proxies", "Customer.class")));
            Assert.True(File.Exists(Path.Combine(deployment, "run", "bin", "shop", "proxies", "microflows", "Microflows.class")));
            Assert.Contains(project.ID.ToString(), File.ReadAllText(Path.Combine(deployment, "model", "metadata.json")));
            using (var zip = ZipFile.Read(package))
            {
                Assert.Contains("model/bundles/project.jar", zip.EntryFileNames);
                Assert.Contains("model/model.mdp", zip.EntryFileNames);
            }
        }

        /// <summary>
        /// Of the user lib folder, the deployment copies the jar files, in their subfolders, and nothing else.
        /// </summary>
        [Fact]
        public void TheJarsOfTheUserLibFolderAreCopiedIntoTheDeployment()
        {
            var project = SaveAndLoadProject(projectDir);
            Directory.CreateDirectory(Path.Combine(projectDir, "userlib", "a"));
            using (var jar = new ZipFile())
            {
                jar.AddEntry("META-INF/MANIFEST.MF", "Manifest-Version: 1.0\n");
                jar.Save(Path.Combine(projectDir, "userlib", "a", "x.jar"));
            }
            File.WriteAllText(Path.Combine(projectDir, "userlib", "readme.txt"), "notes");

            Package(project, Path.Combine(projectDir, "Shop.mda"));

            var userlib = Path.Combine(project.DeploymentDir, "model", "lib", "userlib");
            Assert.True(File.Exists(Path.Combine(userlib, "a", "x.jar")));
            Assert.False(File.Exists(Path.Combine(userlib, "readme.txt")));
        }

        /// <summary>
        /// The install's runtime started as Run starts it (Runner: the configuration's ports, the program's JVM
        /// arguments) in the deployment folder answers the debugger with the project that the deployment wrote.
        /// </summary>
        [Fact]
        public void TheInstalledRuntimeRunsTheDeployedProject()
        {
            var project = SaveAndLoadProject(projectDir);
            Package(project, Path.Combine(projectDir, "Shop.mda"));
            var config = project.Settings.ActiveConfiguration;
            var runner = new M2EERunner();
            try
            {
                var client = runner.Start(new M2EEConfig
                {
                    RuntimeDir = Locations.RuntimeDir,
                    BaseDir = project.DeploymentDir,
                    JvmArguments = string.Join(" ", Runner.GetJavaArgsList(null, config, Java)),
                    JvmExePath = Java,
                    M2EELogDir = Path.Combine(project.DeploymentDir, "log"),
                    ServerPassword = Guid.NewGuid().ToString(),
                    ServerPort = config.AdminPortNumber,
                    ServerPortPublic = !config.AdminPortOnlyLocal
                }, () => false);
                client.Start(true);
                client.EnableDebugger("secret");

                var debugger = new DebuggerClient("http://127.0.0.1:" + config.RuntimePortNumber + "/debugger/", "secret", "tests");
                Assert.Equal(project.ID, debugger.StartSession(new DebuggerBreakpoint[0]).ProjectId);
                debugger.StopSession();

                client.Shutdown();
                Assert.True(runner.EnsureStopped(5000));
            }
            finally
            {
                runner.ForceQuit();
            }
        }
    }
}
