using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Zenranix.Modeler.Tests.Forms
{
    /// <summary>
    /// Acts as the user on the dialogs that the code under test opens, one step after the other:
    /// each step waits until the top window's title starts with the step's title and then acts on
    /// it. A timer of the test's thread looks for the window, also while a modal dialog waits; the
    /// act runs on a timer of its own (Mono fires no tick of a timer while its handler runs), so an
    /// act that opens a dialog lets the next step run.
    /// </summary>
    public sealed class User : IDisposable
    {
        private readonly Timer timer = new Timer { Interval = 50 };
        private readonly Queue<KeyValuePair<string, Action<Form>>> steps = new Queue<KeyValuePair<string, Action<Form>>>();
        private bool acting;

        public User()
        {
            timer.Tick += (s, e) =>
            {
                if (steps.Count == 0 || acting)
                    return;
                var top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                if (top == null || !top.Text.StartsWith(steps.Peek().Key, StringComparison.Ordinal))
                    return;
                var act = steps.Dequeue().Value;
                acting = true;
                var once = new Timer { Interval = 1 };
                once.Tick += (s2, e2) =>
                {
                    once.Dispose();
                    acting = false;
                    act(top);
                };
                once.Start();
            };
            timer.Start();
        }

        /// <summary>The texts of the messages that Note read, in turn.</summary>
        public List<string> Messages { get; } = new List<string>();

        /// <summary>Steps not taken yet.</summary>
        public int Pending
        {
            get { return steps.Count; }
        }

        public User On(string title, Action<Form> act)
        {
            steps.Enqueue(new KeyValuePair<string, Action<Form>>(title, act));
            return this;
        }

        /// <summary>Reads a message box's text into Messages and presses the button.</summary>
        public User Note(string title, string button)
        {
            return On(title, f =>
            {
                Messages.Add(string.Join(" ", All(f).OfType<Label>().Select(l => l.Text).Where(t => t != "")));
                Press(f, button);
            });
        }

        public void Dispose()
        {
            timer.Dispose();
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

        /// <summary>Presses the visible button with the caption (access keys left out).</summary>
        public static void Press(Control parent, string caption)
        {
            All(parent).OfType<Button>().First(b => b.Visible && b.Text.Replace("&", "") == caption).PerformClick();
        }

        /// <summary>Presses the button with the caption on the visible tool strip of a grid.</summary>
        public static void PressTool(Control parent, string caption)
        {
            All(parent).OfType<ToolStrip>().Where(t => t.Visible).SelectMany(t => t.Items.OfType<ToolStripButton>()).First(b => b.Text == caption).PerformClick();
        }

        /// <summary>Types the path as the file name of a file dialog and presses Save.</summary>
        public static void SaveAs(Form dialog, string path)
        {
            All(dialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown && c.GetType() == typeof(ComboBox)).Text = path;
            Press(dialog, "Save");
        }
    }
}
