/*
 * Builds and lays out a tree of form entries, each wrapping one WinForms control and able to
 * report the height it wants for a given width. Containers (stack, group box, panel, table, tabs,
 * split) create their children from specifications and place them in Layout handlers. Leaves
 * (fields, text, buttons, caller controls, fixed controls, spacers) only report heights and, where
 * they hold values, override Refresh, Validate, Commit and Rebind. A stack works out one label
 * column and pushes it to its entries through SetLabelColumn before measuring them, so labels line
 * up. AllItems flattens the tree so one pass can reach every entry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Zenranix.Modeler.Utility.Forms
{
    /// <summary>
    /// The shown part of one entry of a form specification: its control, its height for a given width,
    /// and how it refreshes from the getters, validates and commits.
    /// </summary>
    internal abstract class FormItem
    {
        /// <summary>
        /// The outermost control of the entry; a container adds it to its own panel and sets its
        /// bounds.
        /// </summary>
        public abstract Control Control { get; }

        /// <summary>
        /// Height in pixels the entry needs at this width. Containers measure with it before
        /// calling SetBounds, and StackItem adds these heights together.
        /// </summary>
        public abstract int GetPreferredHeight(int width);

        /// <summary>
        /// A resizable entry gets a share of the spare height in StackItem.DoLayout. The other
        /// entries keep their preferred height.
        /// </summary>
        public virtual bool Resizable
        {
            get { return false; }
        }

        /// <summary>
        /// Width of the label this entry wants in the label column of its group (0: none).
        /// </summary>
        public virtual int LabelWidth
        {
            get { return 0; }
        }

        /// <summary>
        /// Whether the entry starts where the edit controls of its group start.
        /// </summary>
        public virtual bool IndentToControls
        {
            get { return false; }
        }

        /// <summary>
        /// StackItem calls this with its label column width before it measures an entry and again
        /// after placing it. The base version ignores the width.
        /// </summary>
        public virtual void SetLabelColumn(int width)
        {
        }

        /// <summary>
        /// Nested entries that AllItems descends into; leaves return an empty sequence.
        /// </summary>
        public virtual IEnumerable<FormItem> Children
        {
            get { return Enumerable.Empty<FormItem>(); }
        }

        /// <summary>
        /// Refresh, Validate and Commit do nothing by default; only entries holding values or
        /// actions override them.
        /// </summary>
        public virtual void Refresh()
        {
        }

        /// <summary>
        /// The show flag only affects what FieldItem displays. The returned sequence holds every
        /// failure either way.
        /// </summary>
        public virtual IEnumerable<Validation> Validate(bool show)
        {
            return Enumerable.Empty<Validation>();
        }

        public virtual void Commit()
        {
        }

        /// <summary>
        /// Null means this entry does not ask for the initial focus.
        /// </summary>
        public virtual Control FocusControl
        {
            get { return null; }
        }

        /// <summary>
        /// The name of the field this entry shows (null for other entries).
        /// </summary>
        public virtual string FieldName
        {
            get { return null; }
        }

        public virtual Control FieldControl
        {
            get { return null; }
        }

        /// <summary>
        /// Takes over the getters, setters and validators of a specification of the same shape.
        /// </summary>
        public virtual void Rebind(ControlSpec spec)
        {
        }

        /// <summary>
        /// Depth-first preorder: an entry comes before its descendants, and children follow
        /// Children order. For example, a stack holding a group box yields the stack, the group
        /// box, the group box's inner stack, and then that stack's entries.
        /// </summary>
        public IEnumerable<FormItem> AllItems()
        {
            yield return this;
            foreach (FormItem child in Children)
            {
                foreach (FormItem item in child.AllItems())
                {
                    yield return item;
                }
            }
        }
    }

    /// <summary>
    /// A field: its label and the edit controller's control, with room for the validation icon.
    /// </summary>
    internal class FieldItem<T> : FormItem
    {
        /// <summary>
        /// Width kept free to the right of every edit control. Both GetPreferredHeight and DoLayout
        /// subtract it, so the width that is measured and the width that is placed agree.
        /// </summary>
        private const int ICON_SPACE = 22;
        private readonly FormContext context;
        private readonly Panel row;
        private readonly Label label;
        private readonly Control editControl;
        /// <summary>
        /// Height of the edit control as the controller created it, at least 20. EditHeight uses it
        /// for controls that are not single-line text boxes, combo boxes or up-down controls.
        /// </summary>
        private readonly int editHeight;
        private readonly FormProperty<T> property;
        private readonly NormalEditController<T> controller;
        /// <summary>
        /// Not readonly: Bind replaces it when the entry is rebound.
        /// </summary>
        private TypedControlSpec<T> spec;
        /// <summary>
        /// Stays 0 until the containing stack calls SetLabelColumn.
        /// </summary>
        private int labelColumn;

        public FieldItem(TypedControlSpec<T> spec, FormContext context)
        {
            this.spec = spec;
            this.context = context;
            // The controller is read before Bind, so Bind's comparison finds the same controller
            // and TakeOver is not called during construction.
            controller = spec.Controller;
            // The property must exist before Bind, because Bind sets its getter, setter and
            // editability.
            property = new FormProperty<T>(spec.Name, context);
            Bind(spec);
            row = new Panel();
            if (spec.IsLabelShown)
            {
                label = new Label { Text = spec.Name, AutoSize = false, AutoEllipsis = true, TextAlign = context.LabelsAbove ? ContentAlignment.BottomLeft : ContentAlignment.MiddleLeft, UseMnemonic = false };
                row.Controls.Add(label);
            }
            // The edit control is created on the property whose getter and setter Bind has just
            // set.
            editControl = controller.Create(property);
            controller.ValueChanged += context.ValueChanged;
            editHeight = Math.Max(editControl.Height, 20);
            row.Controls.Add(editControl);
            // DoLayout reruns each time the row is laid out, for example after a resize.
            row.Layout += (s, e) => DoLayout();
        }

        private void Bind(TypedControlSpec<T> newSpec)
        {
            spec = newSpec;
            property.Getter = newSpec.Getter;
            property.Setter = newSpec.Setter;
            // The field is editable only when both the specification and the whole context allow
            // editing.
            property.Editable = newSpec.IsEditable && context.Editable;
            // The entry keeps the controller that created its edit control for its whole life. A
            // different controller in a new specification is only handed to TakeOver.
            if (newSpec.Controller != controller)
            {
                controller.TakeOver(newSpec.Controller);
            }
        }

        public override Control Control
        {
            get { return row; }
        }

        public override bool Resizable
        {
            get { return spec.IsResizable; }
        }

        public override int LabelWidth
        {
            // Measured text width of the name plus 12. It is 0 with labels above or without a
            // label, so such fields do not widen the group's label column.
            get { return label != null && !context.LabelsAbove ? TextRenderer.MeasureText(spec.Name, label.Font).Width + 12 : 0; }
        }

        public override bool IndentToControls
        {
            get { return false; }
        }

        public override void SetLabelColumn(int width)
        {
            // The stack calls this on every measure and layout pass, so the row is relaid out only
            // when the width actually changes.
            if (labelColumn != width)
            {
                labelColumn = width;
                DoLayout();
            }
        }

        public override int GetPreferredHeight(int width)
        {
            int height = EditHeight;
            var flow = editControl as FlowLayoutPanel;
            if (flow != null)
            {
                // Side-by-side radio buttons wrap to the width the control gets; both ways they are
                // measured in the form's font, which they get after they are made.
                int controlWidth = Math.Max(width - Math.Max(spec.IndentWidth, labelColumn) - ICON_SPACE, 10);
                height = flow.GetPreferredSize(new Size(controlWidth, 0)).Height;
            }
            // With labels above, the label row adds its font height plus 4 on top of the edit
            // control.
            return height + (label != null && context.LabelsAbove ? label.Font.Height + 4 : 0);
        }

        /// <summary>
        /// The edit control's height: single-line controls as high as their font needs, the others
        /// as high as they were made.
        /// </summary>
        private int EditHeight
        {
            get
            {
                // Single-line text boxes, combo boxes and up-down controls report the height their
                // current font needs. That height can differ from the one they had when created.
                var textBox = editControl as TextBoxBase;
                if (textBox != null && !textBox.Multiline)
                {
                    return textBox.PreferredHeight;
                }
                var comboBox = editControl as ComboBox;
                if (comboBox != null)
                {
                    return comboBox.PreferredHeight;
                }
                var upDown = editControl as UpDownBase;
                if (upDown != null)
                {
                    return upDown.PreferredHeight;
                }
                return editHeight;
            }
        }

        private void DoLayout()
        {
            // Three cases. With labels above, the label spans the top and the control sits below
            // it from the indent. With a label, a non-check-box controller or an indent margin,
            // the control starts at the label column, or at the indent if that is larger.
            // Otherwise, as for an unlabelled check box, the control starts at the indent.
            int width = row.ClientSize.Width;
            int height = row.ClientSize.Height;
            int left = spec.IndentWidth;
            int top = 0;
            if (label != null && context.LabelsAbove)
            {
                label.SetBounds(left, 0, width - left - ICON_SPACE, label.Font.Height + 4);
                top = label.Height;
            }
            else if (label != null || !(controller is CheckBoxEditController) || spec.HasIndentControlMargin)
            {
                if (label != null)
                {
                    // Label height is capped at 23 and at the edit height, so beside a tall
                    // control the label stays level with its top line. Label width is 0 when the
                    // indent already passes the column.
                    label.SetBounds(left, 0, Math.Max(labelColumn - left, 0), Math.Min(EditHeight, 23));
                }
                left = Math.Max(left, labelColumn);
            }
            // Example: row width 400, label column 120 gives 400 - 120 - 22 = 258. The result is
            // never narrower than 10, and a fixed control width can only narrow it.
            int controlWidth = Math.Max(width - left - ICON_SPACE, 10);
            if (spec.FixedControlWidth > 0)
            {
                controlWidth = Math.Min(controlWidth, spec.FixedControlWidth);
            }
            // The control fills the rest of the row's height under any label row, at least 1
            // pixel.
            editControl.SetBounds(left, top, controlWidth, Math.Max(height - top, 1));
        }

        public override void Refresh()
        {
            controller.Update();
        }

        public override IEnumerable<Validation> Validate(bool show)
        {
            var failures = new List<Validation>();
            // Each validator returns null when it passes. Every non-null result is collected.
            foreach (Func<Validation> validator in spec.Validators)
            {
                Validation validation = validator();
                if (validation != null)
                {
                    failures.Add(validation);
                }
            }
            // Blocking errors are always shown: they keep OK disabled, and the user must see why.
            List<Validation> shown = show ? failures : failures.Where(f => f.Type == ValidationType.BlockingError).ToList();
            {
                // The joined message replaces what was set before, so an empty list leaves an
                // empty message on the control.
                string message = string.Join(Environment.NewLine, shown.Select(f => f.Message));
                // The specification chooses whether messages go to the shared tooltip or to the
                // error provider icon beside the control.
                if (spec.TargetKind == Target.ShowMessagesInTooltip)
                {
                    context.ToolTip.SetToolTip(editControl, message);
                }
                else
                {
                    context.ErrorProvider.SetError(editControl, message);
                }
            }
            // Returns every failure, including those not displayed.
            return failures;
        }

        public override void Commit()
        {
            controller.Commit();
        }

        public override Control FocusControl
        {
            get { return spec.IsFocused ? editControl : null; }
        }

        public override string FieldName
        {
            get { return spec.Name; }
        }

        public override Control FieldControl
        {
            get { return editControl; }
        }

        public override void Rebind(ControlSpec newSpec)
        {
            // A specification of another type makes this cast throw.
            Bind((TypedControlSpec<T>)newSpec);
        }
    }

    /// <summary>
    /// A label or link label, wrapped to the width.
    /// </summary>
    internal class TextItem : FormItem
    {
        private readonly Label label;
        private readonly bool indent;

        public TextItem(Label label, bool indent, FormContext context)
        {
            this.label = label;
            // Indenting to the controls only applies when labels sit beside them; with labels
            // above there is no label column to skip.
            this.indent = indent && !context.LabelsAbove;
        }

        public override Control Control
        {
            get { return label; }
        }

        public override bool IndentToControls
        {
            get { return indent; }
        }

        /// <summary>
        /// What a link runs.
        /// </summary>
        public Action Action { get; set; }

        public override int GetPreferredHeight(int width)
        {
            // Wrapped text is measured at the given width, never below 10, and 2 pixels are added.
            Size size = TextRenderer.MeasureText(label.Text, label.Font, new Size(Math.Max(width, 10), 0), TextFormatFlags.WordBreak);
            return size.Height + 2;
        }

        /// <summary>
        /// Takes over the (possibly changed) text, and for a link its action and whether it is enabled.
        /// </summary>
        public override void Rebind(ControlSpec spec)
        {
            var labelSpec = spec as LabelSpec;
            var linkSpec = spec as LinkLabelSpec;
            // Uses the text of a label or link specification and otherwise keeps the current text.
            string text = labelSpec != null ? labelSpec.Text : linkSpec != null ? linkSpec.Text : label.Text;
            if (label.Text != text)
            {
                label.Text = text;
                // A new text can change the wrapped height, so the parent is asked to lay out
                // again.
                if (label.Parent != null)
                {
                    label.Parent.PerformLayout();
                }
            }
            if (linkSpec != null)
            {
                Action = linkSpec.Action;
                label.Enabled = linkSpec.IsEditable;
            }
        }
    }

    /// <summary>
    /// A button inside the form.
    /// </summary>
    internal class ButtonItem : FormItem
    {
        private readonly Button button;
        private readonly Panel row = new Panel();

        public ButtonItem(Button button)
        {
            this.button = button;
            row.Controls.Add(button);
            // The button sits at the top-left of its row panel.
            button.Location = new Point(0, 0);
            // A narrower column than the button's own width (Clear in the feedback form) narrows it.
            int width = button.Width;
            // The width is captured once. A narrower row shrinks the button, a wider one never
            // stretches it: a 90-pixel button in a 60-pixel row becomes 60, and in a 200-pixel row
            // stays 90.
            row.SizeChanged += (s, e) => button.Width = Math.Min(width, row.Width);
        }

        public override Control Control
        {
            get { return row; }
        }

        /// <summary>
        /// What the button runs.
        /// </summary>
        public Action Action { get; set; }

        public override int GetPreferredHeight(int width)
        {
            // The button's own height, whatever the width.
            return button.Height;
        }

        /// <summary>
        /// Takes over the action and whether the button is enabled.
        /// </summary>
        public override void Rebind(ControlSpec spec)
        {
            // Throws if the specification is not a button specification.
            var buttonSpec = (ButtonControlSpec)spec;
            Action = buttonSpec.Action;
            button.Enabled = buttonSpec.IsEditable;
        }
    }

    /// <summary>
    /// A control of the caller's own.
    /// </summary>
    internal class UserControlItem<T> : FormItem where T : Control
    {
        private readonly T control;
        private readonly int height;
        private UserControlSpec<T> spec;

        public UserControlItem(UserControlSpec<T> spec, T control)
        {
            this.spec = spec;
            this.control = control;
            // A height from the specification wins; otherwise the control's own height at
            // construction, at least 1.
            height = spec.Height ?? Math.Max(control.Height, 1);
        }

        public override Control Control
        {
            get { return control; }
        }

        public override bool Resizable
        {
            // Giving a height also makes the control take a share of spare height.
            get { return spec.IsResizable || spec.Height.HasValue; }
        }

        public override int GetPreferredHeight(int width)
        {
            return height;
        }

        public override void Refresh()
        {
            // Both actions are optional and receive the caller's control.
            if (spec.UpdateAction != null)
            {
                spec.UpdateAction(control);
            }
        }

        public override void Commit()
        {
            if (spec.CommitAction != null)
            {
                spec.CommitAction(control);
            }
        }

        public override void Rebind(ControlSpec newSpec)
        {
            // Later Refresh and Commit calls use the new specification's actions. The height stays
            // the one computed in the constructor.
            spec = (UserControlSpec<T>)newSpec;
        }
    }

    /// <summary>
    /// Any control with a fixed height, refreshed, validated and committed through actions (used for
    /// grids).
    /// </summary>
    internal class ControlItem : FormItem
    {
        private readonly Control control;
        private readonly int height;
        private readonly bool resizable;

        public ControlItem(Control control, int height, bool resizable)
        {
            this.control = control;
            this.height = height;
            this.resizable = resizable;
        }

        /// <summary>
        /// Optional; Refresh does nothing while it is null.
        /// </summary>
        public Action RefreshAction { get; set; }

        public Func<IEnumerable<Validation>> ValidateFunc { get; set; }

        public override Control Control
        {
            get { return control; }
        }

        public override bool Resizable
        {
            get { return resizable; }
        }

        public override int GetPreferredHeight(int width)
        {
            return height;
        }

        public override void Refresh()
        {
            if (RefreshAction != null)
            {
                RefreshAction();
            }
        }

        public override IEnumerable<Validation> Validate(bool show)
        {
            // With no function set, the entry reports no failures. The show flag is ignored.
            return ValidateFunc != null ? ValidateFunc() : Enumerable.Empty<Validation>();
        }
    }

    /// <summary>
    /// An empty panel that only takes up a fixed height.
    /// </summary>
    internal class SpacerItem : FormItem
    {
        private readonly Control control = new Panel();
        private readonly int height;

        public SpacerItem(int height)
        {
            this.height = height;
        }

        public override Control Control
        {
            get { return control; }
        }

        public override int GetPreferredHeight(int width)
        {
            return height;
        }
    }

    /// <summary>
    /// The entries of a group under each other, their labels in one column. Extra height goes to the
    /// resizable entries.
    /// </summary>
    internal class StackItem : FormItem
    {
        /// <summary>
        /// Gap between consecutive entries; none is added after the last.
        /// </summary>
        private const int SPACING = 6;
        private readonly Panel panel = new Panel();
        private readonly List<FormItem> items;
        private readonly GroupSpec spec;
        private readonly FormContext context;

        public StackItem(GroupSpec spec, FormContext context)
        {
            this.spec = spec;
            this.context = context;
            // Children are created from the group's items in order and added to the panel in that
            // order.
            items = spec.Items.Select(i => i.CreateItem(context)).ToList();
            foreach (FormItem item in items)
            {
                panel.Controls.Add(item.Control);
            }
            panel.Layout += (s, e) => DoLayout();
        }

        public override Control Control
        {
            get { return panel; }
        }

        public override IEnumerable<FormItem> Children
        {
            get { return items; }
        }

        public override bool Resizable
        {
            get { return items.Any(i => i.Resizable); }
        }

        private int LabelColumn
        {
            get
            {
                // A margin set on the context overrides the measured label widths.
                if (context.ControlMargin > 0)
                {
                    return context.ControlMargin;
                }
                int max = items.Select(i => i.LabelWidth).DefaultIfEmpty(0).Max();
                // The widest label is clamped between 100 and 220, or 0 when no entry has a side
                // label. For example, 60 becomes 100, 150 stays 150, and 300 becomes 220.
                return max == 0 ? 0 : Math.Min(Math.Max(max, 100), 220);
            }
        }

        public override int GetPreferredHeight(int width)
        {
            int labelColumn = LabelColumn;
            int height = 0;
            foreach (FormItem item in items)
            {
                // The column is pushed before measuring, because a field's height (wrapped radio
                // buttons) depends on it.
                item.SetLabelColumn(labelColumn);
                // Entries indented to the controls are measured in the width right of the label
                // column, just as DoLayout places them.
                int itemWidth = item.IndentToControls ? width - labelColumn : width;
                height += item.GetPreferredHeight(itemWidth) + SPACING;
            }
            // Removes the spacing after the last entry. Heights 20, 30 and 40 give 20 + 6 + 30 + 6
            // + 40 = 102; with no entries the result is 0.
            return Math.Max(height - SPACING, 0);
        }

        private void DoLayout()
        {
            int width = panel.ClientSize.Width;
            int labelColumn = LabelColumn;
            int preferred = GetPreferredHeight(width);
            // Spare height is split evenly across resizable entries with integer division. For
            // example, 100 spare pixels over 3 entries gives 33 each, and 1 pixel stays unused at
            // the bottom.
            int extra = Math.Max(panel.ClientSize.Height - preferred, 0);
            int resizables = items.Count(i => i.Resizable);
            int y = 0;
            foreach (FormItem item in items)
            {
                int left = item.IndentToControls ? labelColumn : 0;
                int height = item.GetPreferredHeight(width - left);
                if (item.Resizable && resizables > 0)
                {
                    height += extra / resizables;
                }
                // Every entry spans the full width minus any indent. Entries are stacked top to
                // bottom with SPACING between them.
                item.Control.SetBounds(left, y, width - left, height);
                item.SetLabelColumn(labelColumn);
                y += height + SPACING;
            }
        }
    }

    internal class GroupBoxItem : FormItem
    {
        private readonly GroupBox box;
        private readonly StackItem stack;

        public GroupBoxItem(GroupBoxSpec spec, FormContext context)
        {
            box = new GroupBox { Text = spec.Title };
            stack = new StackItem(spec, context);
            box.Controls.Add(stack.Control);
            // The stack is placed 20 pixels from the top and 8 from the other sides.
            // GetPreferredHeight mirrors this with -16 on width and +28 on height.
            box.Layout += (s, e) => stack.Control.SetBounds(8, 20, Math.Max(box.ClientSize.Width - 16, 1), Math.Max(box.ClientSize.Height - 28, 1));
        }

        public override Control Control
        {
            get { return box; }
        }

        public override IEnumerable<FormItem> Children
        {
            get { yield return stack; }
        }

        public override bool Resizable
        {
            get { return stack.Resizable; }
        }

        public override int GetPreferredHeight(int width)
        {
            return stack.GetPreferredHeight(width - 16) + 28;
        }
    }

    internal class PanelItem : FormItem
    {
        private readonly Panel outer = new Panel();
        private readonly Panel inner = new Panel();
        private readonly StackItem stack;
        private readonly PanelSpec spec;

        public PanelItem(PanelSpec spec, FormContext context)
        {
            this.spec = spec;
            stack = new StackItem(spec, context);
            if (spec.Background.HasValue)
            {
                inner.BackColor = spec.Background.Value;
            }
            if (spec.Border > 0)
            {
                inner.BorderStyle = BorderStyle.FixedSingle;
            }
            inner.Controls.Add(stack.Control);
            outer.Controls.Add(inner);
            outer.Layout += (s, e) =>
            {
                Padding m = spec.MarginWidths;
                // The margins lie outside the coloured and bordered inner panel, and the padding
                // lies inside it.
                inner.SetBounds(m.Left, m.Top, Math.Max(outer.ClientSize.Width - m.Horizontal, 1), Math.Max(outer.ClientSize.Height - m.Vertical, 1));
                int p = spec.PaddingWidth;
                stack.Control.SetBounds(p, p, Math.Max(inner.ClientSize.Width - 2 * p, 1), Math.Max(inner.ClientSize.Height - 2 * p, 1));
            };
        }

        public override Control Control
        {
            get { return outer; }
        }

        public override IEnumerable<FormItem> Children
        {
            get { yield return stack; }
        }

        public override bool Resizable
        {
            get { return stack.Resizable; }
        }

        public override int GetPreferredHeight(int width)
        {
            Padding m = spec.MarginWidths;
            int p = spec.PaddingWidth;
            // Example: margins of 4 on each side, padding 5 and a border at width 300. The stack
            // is measured at 300 - 8 - 10 = 282, and 8 + 10 + 2 is added to its height.
            return stack.GetPreferredHeight(width - m.Horizontal - 2 * p) + m.Vertical + 2 * p + (spec.Border > 0 ? 2 : 0);
        }
    }

    internal class TableItem : FormItem
    {
        private readonly Panel panel = new Panel();
        private readonly TableSpec spec;
        private readonly List<StackItem> columns;

        public TableItem(TableSpec spec, FormContext context)
        {
            this.spec = spec;
            // Each column is its own stack, with its own label column.
            columns = spec.Columns.Select(c => new StackItem(c, context)).ToList();
            foreach (StackItem column in columns)
            {
                panel.Controls.Add(column.Control);
            }
            panel.Layout += (s, e) =>
            {
                // Columns are placed left to right with the widths from Widths, each at the
                // panel's full height.
                int[] widths = Widths(panel.ClientSize.Width);
                int x = 0;
                for (int i = 0; i < columns.Count; i++)
                {
                    columns[i].Control.SetBounds(x, 0, Math.Max(widths[i], 1), panel.ClientSize.Height);
                    x += widths[i];
                }
            };
        }

        private int labelColumn;

        /// <summary>
        /// Margin columns follow the label column of the enclosing stack, so a change re-lays out
        /// the columns.
        /// </summary>
        public override void SetLabelColumn(int width)
        {
            if (labelColumn != width)
            {
                labelColumn = width;
                panel.PerformLayout();
            }
        }

        private int ColumnWidth(ColumnSpec column)
        {
            // A margin column is as wide as the label column, or 100 when there is none.
            return column.IsMarginColumn ? (labelColumn > 0 ? labelColumn : 100) : column.Width;
        }

        /// <summary>
        /// Fixed columns take their width, and the rest is shared among weighted columns by weight.
        /// For example, width 500, a margin column at 120 and weights 1 and 3 leave 380, giving 95
        /// and 285. Integer division can leave a few pixels, and a zero total weight gives those
        /// columns 0.
        /// </summary>
        private int[] Widths(int width)
        {
            int fixedTotal = spec.Columns.Where(c => c.FixedWidth).Sum(c => ColumnWidth(c));
            int weights = spec.Columns.Where(c => !c.FixedWidth).Sum(c => c.Width);
            int left = Math.Max(width - fixedTotal, 0);
            return spec.Columns.Select(c => c.FixedWidth ? ColumnWidth(c) : (weights == 0 ? 0 : left * c.Width / weights)).ToArray();
        }

        public override Control Control
        {
            get { return panel; }
        }

        public override IEnumerable<FormItem> Children
        {
            get { return columns; }
        }

        public override bool Resizable
        {
            get { return columns.Any(c => c.Resizable); }
        }

        public override int GetPreferredHeight(int width)
        {
            int[] widths = Widths(width);
            int height = columns.Select((c, i) => c.GetPreferredHeight(widths[i])).DefaultIfEmpty(0).Max();
            // The tallest column sets the height, and the specification's height is a minimum.
            return Math.Max(height, spec.Height);
        }
    }

    internal class TabControlItem : FormItem
    {
        private readonly TabControl tabControl = new TabControl();
        private readonly List<StackItem> pages;

        public TabControlItem(TabControlSpec spec, FormContext context)
        {
            pages = spec.Pages.Select(p => new StackItem(p, context)).ToList();
            for (int i = 0; i < pages.Count; i++)
            {
                var page = new TabPage(spec.Pages[i].Title) { Padding = new Padding(6) };
                StackItem stack = pages[i];
                page.Controls.Add(stack.Control);
                // The page's stack is inset 6 pixels on every side, matching the 12 added in
                // GetPreferredHeight.
                page.Layout += (s, e) => stack.Control.SetBounds(6, 6, Math.Max(page.ClientSize.Width - 12, 1), Math.Max(page.ClientSize.Height - 12, 1));
                tabControl.TabPages.Add(page);
                if (spec.Pages[i].Selected)
                {
                    // If several pages are marked selected, the last one stays selected.
                    tabControl.SelectedIndex = i;
                }
            }
        }

        public override Control Control
        {
            get { return tabControl; }
        }

        public override IEnumerable<FormItem> Children
        {
            get { return pages; }
        }

        public override bool Resizable
        {
            get { return true; }
        }

        public override int GetPreferredHeight(int width)
        {
            // The tallest page is measured at width minus 20. That height gets 12 for the page
            // insets plus a further 30.
            return pages.Select(p => p.GetPreferredHeight(width - 20)).DefaultIfEmpty(0).Max() + 12 + 30;
        }
    }

    internal class SplitItem : FormItem
    {
        private readonly SplitContainer split = new SplitContainer { Orientation = Orientation.Vertical };
        private readonly StackItem first;
        private readonly StackItem second;

        public SplitItem(SplitContainerSpec spec, FormContext context)
        {
            first = new StackItem(spec.FirstPanel, context);
            second = new StackItem(spec.SecondPanel, context);
            // Docked to fill their split panels, so no Layout handler is needed here.
            first.Control.Dock = DockStyle.Fill;
            second.Control.Dock = DockStyle.Fill;
            split.Panel1.Controls.Add(first.Control);
            split.Panel2.Controls.Add(second.Control);
        }

        public override Control Control
        {
            get { return split; }
        }

        public override IEnumerable<FormItem> Children
        {
            get { yield return first; yield return second; }
        }

        public override bool Resizable
        {
            get { return true; }
        }

        public override int GetPreferredHeight(int width)
        {
            // Each side is measured at half the width, whatever the splitter position, and the
            // taller side sets the height.
            return Math.Max(first.GetPreferredHeight(width / 2), second.GetPreferredHeight(width / 2));
        }
    }
}
