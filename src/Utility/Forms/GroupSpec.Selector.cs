/*
 * Adds a selector field whose value is picked through a caller-supplied function rather than
 * typed. The controller shows the current value read-only and passes it to select when Select is
 * clicked. It writes back the chosen value only when the returned option holds one. An optional
 * show action gets a button of its own.
 */
using System;
using System.Windows.Forms;

namespace Zenranix.Modeler.Utility.Forms
{
    public partial interface IGroup
    {
        TypedControlSpec<T> AddSelector<T>(string name, Func<T, Option<T>> select, Action<T> show = null);

        TypedControlSpec<T> AddSelector<T>(string name, Func<object, Option<T>> select, Action<T> show = null);
    }

    public abstract partial class GroupSpec
    {
        /// <summary>
        /// A read-only box showing the value, with a Select button that asks for another value (an
        /// empty option keeps the current one) and, when show is given, a button that shows the value.
        /// </summary>
        public TypedControlSpec<T> AddSelector<T>(string name, Func<T, Option<T>> select, Action<T> show = null)
        {
            return Add(new TypedControlSpec<T>(name, new SelectorEditController<T>(select, show)));
        }

        public TypedControlSpec<T> AddSelector<T>(string name, Func<object, Option<T>> select, Action<T> show = null)
        {
            // The object-taking select is wrapped so both overloads share one controller type; the
            // current value is passed to it as object.
            return Add(new TypedControlSpec<T>(name, new SelectorEditController<T>(v => select(v), show)));
        }
    }

    /// <summary>
    /// Shows a value in a read-only box; Select asks for another one.
    /// </summary>
    public class SelectorEditController<T> : NormalEditController<T>
    {
        private readonly Func<T, Option<T>> select;
        private readonly Action<T> show;
        /// <summary>
        /// Set by CreateEditControl; UpdateEditControl reads them, so it depends on that call
        /// having come first.
        /// </summary>
        private TextBox textBox;
        private Button selectButton;

        public SelectorEditController(Func<T, Option<T>> select, Action<T> show)
            : base(true)
        {
            this.select = select;
            this.show = show;
        }

        protected override Control CreateEditControl()
        {
            textBox = new TextBox { ReadOnly = true, Dock = DockStyle.Fill };
            selectButton = new Button { Text = "Select...", Width = 75, Dock = DockStyle.Right };
            selectButton.Click += (s, e) =>
            {
                Option<T> chosen = select(Property.GetValue());
                if (chosen.HasValue)
                {
                    Property.SetValue(chosen.Value);
                }
            };
            // At least 23 pixels high, the default height of a WinForms button, so the buttons fit
            // even when the text box's preferred height is smaller.
            var panel = new Panel { Height = System.Math.Max(textBox.PreferredHeight, 23) };
            panel.Controls.Add(textBox);
            panel.Controls.Add(new Panel { Width = 6, Dock = DockStyle.Right });
            // Docking handles the last-added control first. So, from the right edge, come Show
            // (when given), a 6-pixel gap, Select and another gap, and the Fill text box, added
            // first, takes what is left.
            panel.Controls.Add(selectButton);
            if (show != null)
            {
                var showButton = new Button { Text = "Show", Width = 75, Dock = DockStyle.Right };
                showButton.Click += (s, e) => show(Property.GetValue());
                panel.Controls.Add(new Panel { Width = 6, Dock = DockStyle.Right });
                panel.Controls.Add(showButton);
            }
            return panel;
        }

        protected override void UpdateEditControl()
        {
            T value = Property.GetValue();
            // A null value shows as (none); for a value-type T the null test never holds.
            string text = value == null ? "(none)" : value.ToString();
            if (textBox.Text != text)
            {
                textBox.Text = text;
            }
            // Only Select follows IsEditable; the Show button stays enabled.
            selectButton.Enabled = Property.IsEditable;
        }
    }
}
