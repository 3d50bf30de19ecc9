using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Projects.ProjectExplorers;
using Zenranix.Modeler.Utility.Trees;
using Zenranix.Modeler.Tests.Model;
using ModelerDialogs = Zenranix.Modeler.Utility.Dialogs;

namespace Zenranix.Modeler.Tests.Main
{
    /// <summary>
    /// The program's main window in the test process, made as the start makes it: the worker's
    /// ModelerApplicationContext.InitModeler (a ModelerGui, which stands in for the tests' core
    /// while this collection runs), then the WindowsGUI that OpenMainForm makes and gives to the
    /// dialogs. The window is shown without its Shown handler (the start's sign-in and command line,
    /// which tests/Main/StartTests runs in a process of its own), so its editors take the focus.
    /// </summary>
    public sealed class MainWindow : IDisposable
    {
        private static readonly FieldInfo instance = typeof(ModelerCore).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic);
        private readonly object core;

        public MainWindow()
        {
            ModelerCoreFixture.Start();
            core = instance.GetValue(null);
            Directory.CreateDirectory(ModelerSettingsManager.SettingsDir);
            typeof(ModelerApplicationContext).GetMethod("InitModeler", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { new Control() });
            Form = new WindowsGUI();
            ModelerDialogs.Init(Form);
            Form.Shown -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), Form, "WindowsGUI_Shown");
            Form.Show();
        }

        public WindowsGUI Form { get; private set; }

        public static ModelerGui Gui
        {
            get { return ModelerGui.Instance; }
        }

        public static Core.IProject Project
        {
            get { return Gui.Project; }
        }

        /// <summary>
        /// A copy of the new-project template, saved as App.mpr in a folder of its own (in the run's
        /// data folder that tests/run makes).
        /// </summary>
        public static string SavedProject()
        {
            var directory = Path.Combine(Environment.GetEnvironmentVariable("XDG_DATA_HOME") ?? Path.GetTempPath(), "project-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(directory);
            var path = Path.Combine(directory, "App.mpr");
            File.WriteAllBytes(path, MainResources.NewProject);
            return path;
        }

        /// <summary>Opens the project as File > Open Project and the recent projects do.</summary>
        public static void Open(string path)
        {
            Assert.True(new ProjectOpener().OpenProject(path), "opening " + path);
        }

        /// <summary>Closes the project as File > Close Project does, discarding the edits left unsaved.</summary>
        public static void CloseProject()
        {
            using (new User().Answer("Question", "Discard"))
                Gui.CloseProject();
        }

        /// <summary>An item of the main menu, e.g. MenuItem("Edit", "Copy").</summary>
        public ToolStripMenuItem MenuItem(params string[] path)
        {
            ToolStripItemCollection items = Form.Controls.OfType<MenuStrip>().Single().Items;
            ToolStripMenuItem item = null;
            foreach (var text in path)
            {
                item = items.OfType<ToolStripMenuItem>().Single(i => i.Text.Replace("&", "") == text);
                items = item.DropDownItems;
            }
            return item;
        }

        /// <summary>Clicks an item of the main menu, e.g. Click("View", "Console").</summary>
        public void Click(params string[] path)
        {
            MenuItem(path).PerformClick();
        }

        /// <summary>
        /// Clicks an item of the Project Explorer's context menu on the object's node, e.g.
        /// Click(module, "Add", "Folder"): the items that the tree's right click shows.
        /// </summary>
        public void Click(object modelObject, params string[] path)
        {
            // The tree is rebuilt after the structure changes, from the window's queue (Project.RaiseStructureChanged).
            Application.DoEvents();
            var explorer = Form.ProjectExplorerControl;
            var tree = explorer.Controls.OfType<Tree>().Single();
            tree.SelectedObject = modelObject;
            Assert.Same(modelObject, tree.SelectedObject);
            var items = new List<ToolStripItem>();
            ((ProjectExplorerNode)tree.SelectedNode).ContextMenuOpening(explorer, items);
            ToolStripMenuItem item = null;
            foreach (var text in path)
            {
                item = items.OfType<ToolStripMenuItem>().Single(i => i.Text == text);
                items = item.DropDownItems.Cast<ToolStripItem>().ToList();
            }
            item.PerformClick();
        }

        public void Dispose()
        {
            Gui.CloseProject(true);
            Form.Dispose();
            instance.SetValue(null, core);
        }
    }

    [CollectionDefinition("Main window")]
    public class MainWindowCollection : ICollectionFixture<MainWindow>
    {
    }

    /// <summary>Tests on a new project (SavedProject) open in the main window; it is closed after each.</summary>
    public abstract class OpenProjectTests : IDisposable
    {
        protected readonly MainWindow window;

        protected OpenProjectTests(MainWindow window)
        {
            this.window = window;
            MainWindow.Open(MainWindow.SavedProject());
        }

        public void Dispose()
        {
            MainWindow.CloseProject();
        }
    }

    /// <summary>
    /// Acts on the program's dialogs as a user would, in the order given: when the window on top
    /// has a title that starts with the next step's title, the step runs on it (on the UI thread, from the dialog's loop, so
    /// that the dialogs it opens get the next steps). Message boxes note their text in Messages.
    /// </summary>
    internal sealed class User : IDisposable
    {
        private readonly Timer timer = new Timer { Interval = 50 };
        private readonly Queue<Tuple<string, Action<Form>>> steps = new Queue<Tuple<string, Action<Form>>>();
        private bool busy;
        private readonly List<Form> actedOn = new List<Form>();

        public User()
        {
            var unexpected = 0;
            var closing = 0;
            Form waiting = null;
            timer.Tick += (s, e) =>
            {
                var open = Application.OpenForms.Cast<Form>().ToList();
                var top = open.LastOrDefault(f => f.Visible);
                // A dialog that a step closed leaves OpenForms at once, but Mono runs messages while it
                // hides it, before its ShowDialog returns to the handler beneath; no step runs till then
                // (a second at most, as the dialog's own handler may open the next dialog first).
                closing = actedOn.Any(f => f.Modal && !open.Contains(f)) ? closing + 1 : 0;
                if (busy || top == null || closing > 0 && closing <= 20)
                    return;
                if (steps.Count == 0 || !top.Text.StartsWith(steps.Peek().Item1, StringComparison.Ordinal))
                {
                    // A modal form that no step expects (the program's message box, a file dialog's
                    // own, ...) is noted and closed after ten seconds on top, so that the test
                    // fails rather than waiting for ever.
                    unexpected = top == waiting ? unexpected + 1 : 0;
                    waiting = top;
                    if (top.Modal && unexpected > 200)
                    {
                        Messages.Add("(unexpected) " + top.Text + ": " + string.Join(" ", All(top).OfType<Label>().Select(l => l.Text)));
                        top.Close();
                    }
                    return;
                }
                unexpected = 0;
                var step = steps.Dequeue().Item2;
                actedOn.Add(top);
                busy = true;
                top.BeginInvoke((Action)(() =>
                {
                    busy = false;
                    step(top);
                }));
            };
            timer.Start();
        }

        public readonly List<string> Messages = new List<string>();

        /// <summary>Steps not taken yet.</summary>
        public int Pending => steps.Count;

        public User Then(string title, Action<Form> step)
        {
            steps.Enqueue(Tuple.Create(title, step));
            return this;
        }

        /// <summary>Notes the message box's text and presses the button with the caption.</summary>
        public User Answer(string title, string caption)
        {
            return Then(title, form =>
            {
                Messages.Add(string.Join(" ", All(form).OfType<Label>().Select(l => l.Text)));
                Press(form, caption);
            });
        }

        /// <summary>Types the path into a file dialog's file name and presses its Open or Save button.</summary>
        public User ChooseFile(string title, string path)
        {
            return Then(title, form =>
            {
                var label = All(form).OfType<Label>().Single(l => l.Text == "File name:");
                All(form).OfType<ComboBox>().Single(c => c.Top == label.Top).Text = path;
                Press(form, All(form).OfType<Button>().Single(b => b.Visible && (b.Text == "Open" || b.Text == "Save")).Text);
            });
        }

        public static void Press(Control form, string caption)
        {
            All(form).OfType<Button>().First(b => b.Visible && b.Text.Replace("&", "") == caption).PerformClick();
        }

        /// <summary>Presses the button with the caption on the visible tool strip of a grid.</summary>
        public static void PressTool(Control parent, string caption)
        {
            All(parent).OfType<ToolStrip>().Where(t => t.Visible).SelectMany(t => t.Items.OfType<ToolStripButton>()).First(b => b.Text == caption).PerformClick();
        }

        public static IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in All(child))
                    yield return grandChild;
            }
        }

        public void Dispose()
        {
            timer.Dispose();
            Assert.DoesNotContain(Messages, m => m.StartsWith("(unexpected)"));
        }
    }
}
