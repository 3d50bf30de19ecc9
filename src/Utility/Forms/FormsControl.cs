using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Utility.UIFramework.Controls;

namespace Zenranix.Modeler.Utility.Forms
{
    /// <summary>
    /// What the shown fields share: the validation icons, whether the form is filling its controls, and
    /// the layout options.
    /// </summary>
    internal class FormContext : IFieldOwner
    {
        private readonly Action valueChanged;

        public FormContext(Action valueChanged, bool labelsAbove, bool editable)
        {
            this.valueChanged = valueChanged;
            LabelsAbove = labelsAbove;
            Editable = editable;
            ErrorProvider = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };
            ToolTip = new ToolTip();
        }

        public bool Refreshing { get; set; }

        /// <summary>
        /// The form's label column width; 0 when each group fits its own labels.
        /// </summary>
        public int ControlMargin { get; set; }

        public bool LabelsAbove { get; private set; }

        public bool Editable { get; private set; }

        public ErrorProvider ErrorProvider { get; private set; }

        public ToolTip ToolTip { get; private set; }

        public void ValueChanged()
        {
            if (!Refreshing)
            {
                valueChanged();
            }
        }
    }

    /// <summary>
    /// Shows a form specification as controls. After each change it collects the specification again:
    /// when its shape is the same the controls stay and take the new getters, setters and validators,
    /// otherwise the controls are made anew. Then every field reads its getter again.
    /// </summary>
    public class FormsControl : UserControl
    {
        private Func<FormSpec> collect;
        private FormContext context;
        private FormItem root;
        private string shape;
        private bool showValidation;
        private bool labelsAbove;
        private bool handling;

        public FormsControl()
        {
            AutoScroll = false;
        }

        /// <summary>
        /// Raised after a field's value changed and the form refreshed.
        /// </summary>
        public event Action ValuesChanged;

        /// <summary>
        /// Raised when the contents were made anew, so that their preferred height may differ.
        /// </summary>
        public event Action PreferredHeightChanged;

        internal FormSpec Spec { get; private set; }

        internal void Init(Func<FormSpec> collect, bool labelsAbove, bool alwaysShowValidation)
        {
            this.collect = collect;
            this.labelsAbove = labelsAbove;
            showValidation = alwaysShowValidation;
            RebuildContents();
        }

        /// <summary>
        /// Shows the fields of a control specification; a form object behind it may ask for a refresh.
        /// </summary>
        public void Init(IFormsControlSpec spec)
        {
            var adapter = spec as FromFormObjectAndConfig;
            if (adapter != null)
            {
                adapter.FormObject.ControlValuesChanged += OnValueChanged;
            }
            FormsControlConfig config = spec.Config ?? new FormsControlConfig();
            Init(() =>
            {
                var form = new FormSpec();
                spec.CollectControls(form);
                return form;
            }, config.LabelsAboveEditControls, config.AlwaysShowValidationIcons);
        }

        /// <summary>
        /// Whether the form may grow in height (it holds a multi-line or resizable field).
        /// </summary>
        public bool IsResizable
        {
            get { return root != null && root.Resizable; }
        }

        public int PreferredHeight
        {
            get { return GetPreferredHeight(ClientSize.Width); }
        }

        /// <summary>
        /// Lets the fields keep the height they need and scrolls them when the control is lower.
        /// </summary>
        internal void ScrollContents(int contentHeight)
        {
            AutoScroll = true;
            root.Control.Dock = DockStyle.None;
            root.Control.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            root.Control.SetBounds(0, 0, Math.Max(ClientSize.Width - SystemInformation.VerticalScrollBarWidth, 1), contentHeight);
        }

        /// <summary>
        /// The height the fields need at the given width.
        /// </summary>
        internal int GetPreferredHeight(int width)
        {
            return root == null ? 0 : root.GetPreferredHeight(Math.Max(width, 200));
        }

        /// <summary>
        /// Collects the specification again and makes all controls anew.
        /// </summary>
        public void RebuildContents()
        {
            FormSpec spec = collect();
            Build(spec);
            RefreshValues();
        }

        private void Build(FormSpec spec)
        {
            SuspendLayout();
            if (root != null)
            {
                Controls.Remove(root.Control);
                root.Control.Dispose();
                root = null;
            }
            Spec = spec;
            context = new FormContext(OnValueChanged, labelsAbove, true) { ControlMargin = spec.ControlMargin };
            root = spec.CreateItem(context);
            shape = spec.Shape;
            Controls.Add(root.Control);
            root.Control.Dock = DockStyle.Fill;
            ResumeLayout(true);
            if (PreferredHeightChanged != null)
            {
                PreferredHeightChanged();
            }
        }

        /// <summary>
        /// Reads every getter again, then shows the validation when it is shown.
        /// </summary>
        public void RefreshValues()
        {
            context.Refreshing = true;
            try
            {
                foreach (FormItem item in root.AllItems())
                {
                    item.Refresh();
                }
            }
            finally
            {
                context.Refreshing = false;
            }
            Validate(showValidation);
        }

        /// <summary>
        /// Collects the specification again after a change and refreshes.
        /// </summary>
        internal void OnValueChanged()
        {
            // A field may change while Build still makes the controls (a grid selects its first row).
            if (handling || root == null)
            {
                return;
            }
            handling = true;
            try
            {
                FormSpec spec = collect();
                if (spec.Shape == shape)
                {
                    Rebind(root, spec);
                    Spec = spec;
                    RefreshValues();
                }
                else
                {
                    // The field that had the focus gets it back in the new controls.
                    FormItem focused = root.AllItems().FirstOrDefault(i => i.FieldControl != null && i.FieldControl.ContainsFocus);
                    string focusedName = focused != null ? focused.FieldName : null;
                    // The tab pages shown stay shown in the new controls.
                    List<int> tabs = root.AllItems().Select(i => i.Control).OfType<TabControl>().Select(t => t.SelectedIndex).ToList();
                    Build(spec);
                    foreach (var tab in root.AllItems().Select(i => i.Control).OfType<TabControl>().Zip(tabs, Tuple.Create).Where(t => t.Item2 < t.Item1.TabCount))
                    {
                        tab.Item1.SelectedIndex = tab.Item2;
                    }
                    RefreshValues();
                    PerformLayout();
                    FormItem again = focusedName == null ? null : root.AllItems().FirstOrDefault(i => i.FieldName == focusedName);
                    if (again != null)
                    {
                        again.FieldControl.Focus();
                    }
                }
            }
            finally
            {
                handling = false;
            }
            if (ValuesChanged != null)
            {
                ValuesChanged();
            }
        }

        private static void Rebind(FormItem item, ControlSpec spec)
        {
            item.Rebind(spec);
            var group = spec as GroupSpec;
            var table = spec as TableSpec;
            var tabs = spec as TabControlSpec;
            var split = spec as SplitContainerSpec;
            List<FormItem> children = item.Children.ToList();
            if (item is GroupBoxItem || item is PanelItem)
            {
                Rebind(children[0], spec);
            }
            else if (group != null)
            {
                for (int i = 0; i < children.Count; i++)
                {
                    Rebind(children[i], group.Items[i]);
                }
            }
            else if (table != null)
            {
                for (int i = 0; i < children.Count; i++)
                {
                    Rebind(children[i], table.Columns[i]);
                }
            }
            else if (tabs != null)
            {
                for (int i = 0; i < children.Count; i++)
                {
                    Rebind(children[i], tabs.Pages[i]);
                }
            }
            else if (split != null)
            {
                Rebind(children[0], split.FirstPanel);
                Rebind(children[1], split.SecondPanel);
            }
        }

        /// <summary>
        /// Runs every validator; shows the results at the fields when show is true. Returns what failed.
        /// </summary>
        internal List<Validation> Validate(bool show)
        {
            var failures = new List<Validation>();
            foreach (FormItem item in root.AllItems())
            {
                failures.AddRange(item.Validate(show));
            }
            return failures;
        }

        /// <summary>
        /// Validates all fields and from now on keeps the validation icons up to date; true when
        /// nothing failed.
        /// </summary>
        public bool ValidateProperties()
        {
            showValidation = true;
            return Validate(true).Count == 0;
        }

        /// <summary>
        /// Lets the edit controllers that write on demand write their values.
        /// </summary>
        internal void CommitEdits()
        {
            context.Refreshing = false;
            foreach (FormItem item in root.AllItems())
            {
                item.Commit();
            }
        }

        internal void FocusFirst()
        {
            Control focus = root.AllItems().Select(i => i.FocusControl).FirstOrDefault(c => c != null);
            if (focus != null)
            {
                focus.Select();
            }
        }
    }
}
