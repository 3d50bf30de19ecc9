using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.DockControls;
using Zenranix.Modeler.Enumerations;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Main.FileSystems;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.MxIDIntegration;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Tests.Model;
using Zenranix.Modeler.Tests.XPathConstraints;
using Zenranix.Modeler.Utility.Progress;
using Zenranix.Modeler.VersionControl;

namespace Zenranix.Modeler.Tests.VersionControl
{
    /// <summary>
    /// What the Team Server tests share: a Subversion repository made with svnadmin (file://, with trunk and branches),
    /// a project of the program's model classes (module Sales with the enumerations Colour and Size and a microflow)
    /// uploaded to its trunk as Team > Upload does it (RevImporter) and opened again, and the running core as the
    /// program's ModelerGui, whose main form has no tabs. Dialogs are answered by their titles (Answer).
    /// </summary>
    internal sealed class TeamServer : IDisposable
    {
        /// <summary>
        /// The main form without tabs (or the container of its docks): it runs what it is given at once, has docks of its
        /// own and answers every other call empty.
        /// </summary>
        private sealed class MainForm : RealProxy
        {
            private readonly Dictionary<Type, object> docks = new Dictionary<Type, object>();
            private readonly Control ui = new Control();

            public MainForm(Type type) : base(type)
            {
                // Made on the test's thread, which stands for the program's UI thread.
                GC.KeepAlive(ui.Handle);
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                var type = ((MethodInfo)call.MethodBase).ReturnType;
                object answer = null;
                // As the main window runs it: on the UI thread, also when a progress window's thread asks.
                if ((call.MethodName == "Execute" || call.MethodName == "ExecuteAsync") && ui.InvokeRequired)
                    ui.Invoke((Action)call.Args[0]);
                else if (call.MethodName == "Execute" || call.MethodName == "ExecuteAsync")
                    ((Action)call.Args[0])();
                else if (call.MethodName == "CloseAllTabs")
                    answer = true;
                else if (type.IsValueType && type != typeof(void))
                    answer = Activator.CreateInstance(type);
                else if (typeof(IList).IsAssignableFrom(type))
                    answer = Activator.CreateInstance(type);
                else if (typeof(ModelerDockControl).IsAssignableFrom(type) && !docks.TryGetValue(type, out answer))
                {
                    var dock = (ModelerDockControl)Activator.CreateInstance(type);
                    dock.Init((IDockControlContainer)new MainForm(typeof(IDockControlContainer)).GetTransparentProxy());
                    docks[type] = answer = dock;
                }
                return new ReturnMessage(answer, null, 0, call.LogicalCallContext, call);
            }
        }

        private readonly FieldInfo instance = typeof(ModelerCore).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic);
        private readonly object core;
        private readonly Dictionary<string, Action<Form>> answers = new Dictionary<string, Action<Form>>();
        private readonly Timer user = new Timer { Interval = 100 };
        private readonly string folder = Path.Combine(Path.GetTempPath(), "teamserver-" + Guid.NewGuid().ToString("N"));

        public TeamServer()
        {
            ModelerCoreFixture.Start();
            core = instance.GetValue(null);
            var gui = (ModelerGui)FormatterServices.GetUninitializedObject(typeof(ModelerGui));
            foreach (FieldInfo field in typeof(ModelerCore).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                field.SetValue(gui, field.GetValue(core));
            SetField(gui, "settings", Activator.CreateInstance(typeof(ModelerSettings), true));
            SetField(gui, "mainForm", new MainForm(typeof(IMainForm)).GetTransparentProxy());
            // Signed in, as a Team Server user is.
            var mxid = new MxID(DtapEnvironment.P);
            typeof(MxID).GetField("authorizationResult", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mxid, AuthorizationResult.SignedIn);
            SetField(gui, "mxid", mxid);
            var sprintr = new Sprintr.SprintrConnectorImpl(mxid, DtapEnvironment.P);
            SetField(gui, "sprintrConnector", sprintr);
            instance.SetValue(null, gui);

            Directory.CreateDirectory(folder);
            string repository = Path.Combine(folder, "repository");
            Run("svnadmin", "create", repository);
            Root = new Uri("file://" + repository + "/");
            Run("svn", "mkdir", "-m", "Team Server project Alpha", Root + "trunk", Root + "branches", Root + "tags");
            Trunk = new RevLocation(new RevSvnRepository(Root), RevLine.Trunk());
            // The repository as the Team Server project that the signed-in user has.
            SprintrProject = new Sprintr.SprintrProject("alpha", "Alpha", "", true, Root.ToString(), "", false);
            sprintr.AddProject(SprintrProject);

            // A new project as File > New Project makes it (the template, loaded and saved again), with two
            // enumerations and a microflow in its module.
            string path = Path.Combine(folder, "Alpha", "Alpha.mpr");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, MainResources.NewProject);
            IProject project = Loader30.DoLoad(null, path).Project;
            project.FilePath = path;
            var module = (Modeler.Projects.Module)project.UserModules.First();
            foreach (var names in new[] { new[] { "Colour", "Red", "Green" }, new[] { "Size", "Small", "Large" } })
            {
                var enumeration = new Enumeration(module, names[0]);
                module.AddDocument(enumeration, false, false);
                enumeration.Values.Add(new EnumerationValue(enumeration, names[1], names[1]));
                enumeration.Values.Add(new EnumerationValue(enumeration, names[2], names[2]));
            }
            var microflow = new Microflow(module, "ACT_Order");
            microflow.Init();
            module.AddDocument(microflow, false, false);
            PluginBase<FileSystemPluginRegistry>.Instance.CreateFileSystemStructure(project);
            Saver.DoSave(project, path, null);
            user.Tick += (s, e) => AnswerDialogs();
            user.Start();
            var process = new Process("Upload Project to Team Server", false);
            RevImporter.AddImportSteps(process, project, false, null, Trunk);
            ProgressUtil.Run(process);
            Open(path);
        }

        public Uri Root { get; private set; }

        public IRevLocation Trunk { get; private set; }

        public Sprintr.SprintrProject SprintrProject { get; private set; }

        public IProject Project
        {
            get { return ModelerGui.Instance.Project; }
        }

        /// <summary>The texts of the messages the program showed (Information, Warning, Error), in order.</summary>
        public List<string> Messages { get; } = new List<string>();

        /// <summary>Opens the project file as File > Open Project does.</summary>
        public void Open(string path)
        {
            Close();
            new ProjectOpener().OpenProject(path);
        }

        /// <summary>Downloads the line into a new folder and opens it, as Team > Download does after its dialog.</summary>
        public void Download(IRevLocation location, string name)
        {
            Close();
            RevCheckouter.DoCheckout(location, Folder(name));
        }

        /// <summary>Downloads the main line into a second folder and opens the first project again; gives the second's file.</summary>
        public string SecondCopy()
        {
            string first = Project.FilePath;
            Download(Trunk, "Alpha-2");
            string second = Project.FilePath;
            Open(first);
            return second;
        }

        /// <summary>A folder for a working copy.</summary>
        public string Folder(string name)
        {
            return Path.Combine(folder, name);
        }

        /// <summary>Closes the open project (this main form has no tabs, runner or docks to close).</summary>
        public void Close()
        {
            IProject project = Project;
            if (project == null)
                return;
            ModelerGui.Instance.Project = null;
            ModelerGui.Instance.PluginManager.HandleProjectClosed(project);
            FileLocker.ReleaseLock(project.FilePath);
        }

        /// <summary>Changes the enumeration of the open project as its editor does, and saves it.</summary>
        public void Change(string enumerationName, Action<Enumeration> change)
        {
            var enumeration = Enumeration(enumerationName);
            new Updater(Project).UpdateDocument(enumeration, "change", () => change(enumeration));
        }

        public Enumeration Enumeration(string name)
        {
            return Project.GetAllStorageObjects<Enumeration>().Single(e => e.Name == name);
        }

        public string[] ValueNames(string enumerationName)
        {
            return Enumeration(enumerationName).Values.Select(v => v.Name).ToArray();
        }

        /// <summary>Commits the open project without the dialog (RevCommitter, silent as the sandbox deployment commits).</summary>
        public bool Commit(string message)
        {
            return new RevCommitter(Project, true, message).Commit();
        }

        /// <summary>The next dialog with this title is handed to the action.</summary>
        public void Answer(string title, Action<Form> action)
        {
            answers[title] = action;
        }

        private readonly HashSet<Form> answered = new HashSet<Form>();

        private void AnswerDialogs()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.IsHandleCreated).ToList())
            {
                Action<Form> action;
                if (form.GetType().Name == "MessageForm" && answered.Add(form))
                {
                    Messages.Add(string.Join(" ", Controls(form).OfType<Label>().Select(l => l.Text).Where(t => t != "")));
                    if (answers.TryGetValue(form.Text, out action) && answers.Remove(form.Text))
                        action(form);
                    else if (form.AcceptButton != null)
                        form.BeginInvoke((Action)form.AcceptButton.PerformClick);
                }
                else if (answers.TryGetValue(form.Text, out action) && answered.Add(form) && answers.Remove(form.Text))
                {
                    action(form);
                }
            }
        }

        public static IEnumerable<Control> Controls(Control parent)
        {
            return XPathConstraintTests.AllControls(parent);
        }

        /// <summary>Clicks the button after the user's turn, as a click comes.</summary>
        public static void Press(Form form, string text)
        {
            var button = Controls(form).OfType<Button>().First(b => b.Text.Replace("&", "") == text);
            form.BeginInvoke((Action)button.PerformClick);
        }

        private static void Run(string program, params string[] arguments)
        {
            var start = new System.Diagnostics.ProcessStartInfo(program, string.Join(" ", arguments.Select(a => "'" + a + "'"))) { UseShellExecute = false };
            using (var process = System.Diagnostics.Process.Start(start))
                process.WaitForExit();
        }

        private static void SetField(object target, string name, object value)
        {
            typeof(ModelerGui).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        public void Dispose()
        {
            user.Dispose();
            Close();
            instance.SetValue(null, core);
            Directory.Delete(folder, true);
        }
    }
}
