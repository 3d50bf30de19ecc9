/*
 * Builds a form's layout as a tree of spec objects. Each group keeps an ordered list of entries,
 * and each of its Add methods for an entry ends by appending one new spec through Add and
 * returning it for further setup. Most fields pair a name with an edit controller. Groups nest
 * through group boxes, panels, tab pages, table columns and split panels, while tables, tab
 * controls and split containers hold typed lists or pairs of those containers instead of entries.
 * Each spec turns itself into a form item through CreateItem, and Shape renders the tree as text.
 * Enumeration fields read their values and captions by reflection, and the untyped radio-button
 * field waits for its getter before replacing itself with a typed field.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Zenranix.Modeler.Utility.Forms
{
    /// <summary>
    /// Something fields can be added to: the form itself, a group box, a tab page, a table column, a
    /// panel. The entries are shown under each other in the order they were added.
    /// </summary>
    public partial interface IGroup
    {
        GroupBoxSpec AddGroupBox(string title);

        LabelSpec AddLabel(string text, int fontSize = 0, FontStyle fontStyle = FontStyle.Regular);

        LabelSpec AddLabel(string text, FontStyle style);

        LinkLabelSpec AddLinkLabel(string text, Action action);

        TextBoxSpec AddTextBox(string name, int maxLength = 0);

        TextBoxSpec AddMultilineTextBox(string name, int lines = 3, int maxLength = 0);

        TextBoxSpec AddPasswordTextBox(string name);

        TextBoxSpec AddNonHashedPasswordTextBox(string name);

        TypedControlSpec<string> AddTextBoxAndButton(string name, string buttonCaption, Action buttonAction, bool readOnly = false);

        TypedControlSpec<string> AddDirectoryPicker(string name, string description);

        TypedControlSpec<string> AddTextBoxAndButtonSelector(string name, Action select);

        TypedControlSpec<string> AddComboBoxString(string name, IEnumerable<string> values, bool editable = false);

        TypedControlSpec<bool> AddCheckBox(string text);

        TypedControlSpec<bool> AddRadioButtonsBool(string name, string trueCaption = "Yes", string falseCaption = "No", bool vertical = false);

        TypedControlSpec<T> AddRadioButtonsEnum<T>(string name, bool vertical = false) where T : struct;

        UntypedSpec AddRadioButtonsEnum(string name);

        TypedControlSpec<T> AddRadioButtons<T>(string name, IEnumerable<T> values, Func<T, string> caption, bool vertical = false, IEnumerable<T> disabledValues = null);

        TypedControlSpec<T> AddRadioButtons<T>(string name, IEnumerable<T> values, Func<T, string> caption, bool horizontal);

        TypedControlSpec<T> AddComboBox<T>(string name, IEnumerable<T> values, Func<T, string> caption);

        TypedControlSpec<T> AddComboBoxEnum<T>(string name) where T : struct;

        TypedControlSpec<T> AddChoiceControl<T>(string name, IEnumerable<T> values, Func<T, string> caption, ChoiceEditController<T> controller);

        TypedControlSpec<int> AddNumericUpDown(string name, int min = 0, int max = int.MaxValue, int increment = 1);

        TypedControlSpec<T> AddFormControl<T>(string name, NormalEditController<T> controller);

        UserControlSpec<T> AddUserControl<T>(Func<T> create, Action<T> update = null, Action<T> commit = null, int? height = null) where T : Control;

        ButtonControlSpec AddButton(string caption, Action action, int height = 23, Image image = null);

        TableSpec AddTable(int height = 0);

        TabControlSpec AddTabControl();

        PanelSpec AddPanel();

        SplitContainerSpec AddSplitContainer();
    }

    /// <summary>
    /// The common part of every group: its entries and the Add methods.
    /// </summary>
    public abstract partial class GroupSpec : ControlSpec, IGroup
    {
        /// <summary>
        /// List order is display order. Entries change only through Add, AddAll and Replace.
        /// </summary>
        internal readonly List<ControlSpec> Items = new List<ControlSpec>();

        /// <summary>
        /// There is no duplicate check: adding the same spec object twice lists it twice.
        /// </summary>
        protected T Add<T>(T spec) where T : ControlSpec
        {
            Items.Add(spec);
            return spec;
        }

        /// <summary>
        /// Makes the fields added so far (also those in nested groups) read-only when editable is false.
        /// </summary>
        public void SetChildrenEditable(bool editable)
        {
            // Entries added after this call are not affected. TableSpec, TabControlSpec and
            // SplitContainerSpec derive from ControlSpec rather than GroupSpec, so this loop does
            // not descend into their columns or pages.
            foreach (ControlSpec item in Items)
            {
                var field = item as IFieldSpec;
                var group = item as GroupSpec;
                // The field test comes first, so an entry that is a field is restricted and not
                // searched as a group. Entries that are neither are skipped.
                if (field != null)
                {
                    field.RestrictEditable(editable);
                }
                else if (group != null)
                {
                    group.SetChildrenEditable(editable);
                }
            }
        }

        /// <summary>
        /// Takes over the entries of another group.
        /// </summary>
        public void AddAll(GroupSpec other)
        {
            // Copies the references: both groups then list the same spec objects, the other
            // group's list is left as it was, and later additions to either group are not
            // mirrored.
            Items.AddRange(other.Items);
        }

        internal void Replace(ControlSpec oldSpec, ControlSpec newSpec)
        {
            // Keeps the new spec at the old one's position so display order is unchanged.
            int index = Items.IndexOf(oldSpec);
            if (index >= 0)
            {
                Items[index] = newSpec;
            }
            else
            {
                // When the old spec is absent, the new one goes to the end. This happens, for
                // example, when Get is called a second time on the same UntypedSpec, since the
                // first call already replaced it.
                Items.Add(newSpec);
            }
        }

        internal override string Shape
        {
            // Example: a FormSpec holding one empty group box titled A gives
            // FormSpec[Box(A)GroupBoxSpec[]], because the box's own Shape prefixes Box(A) to this
            // base text.
            get { return GetType().Name + "[" + string.Join(";", Items.Select(i => i.Shape)) + "]"; }
        }

        public GroupBoxSpec AddGroupBox(string title)
        {
            return Add(new GroupBoxSpec(title));
        }

        public LabelSpec AddLabel(string text, int fontSize = 0, FontStyle fontStyle = FontStyle.Regular)
        {
            return Add(new LabelSpec(text, fontSize, fontStyle));
        }

        public LabelSpec AddLabel(string text, FontStyle style)
        {
            return Add(new LabelSpec(text, 0, style));
        }

        public LinkLabelSpec AddLinkLabel(string text, Action action)
        {
            return Add(new LinkLabelSpec(text, action));
        }

        public TextBoxSpec AddTextBox(string name, int maxLength = 0)
        {
            // One line, not masked; a maxLength of 0 is passed through unchanged.
            return Add(new TextBoxSpec(name, new TextBoxEditController(1, false, maxLength)));
        }

        public TextBoxSpec AddMultilineTextBox(string name, int lines = 3, int maxLength = 0)
        {
            // Fewer than two lines is raised to two, e.g. lines = 1 gives a 2-line box; the
            // default is 3.
            return Add(new TextBoxSpec(name, new TextBoxEditController(Math.Max(lines, 2), false, maxLength)));
        }

        public TextBoxSpec AddPasswordTextBox(string name)
        {
            return Add(new TextBoxSpec(name, new TextBoxEditController(1, true)));
        }

        public TextBoxSpec AddNonHashedPasswordTextBox(string name)
        {
            return Add(new TextBoxSpec(name, new TextBoxEditController(1, true)));
        }

        public TypedControlSpec<string> AddTextBoxAndButton(string name, string buttonCaption, Action buttonAction, bool readOnly = false)
        {
            return Add(new TypedControlSpec<string>(name, new TextBoxAndButtonEditController(buttonCaption, buttonAction, readOnly)));
        }

        /// <summary>
        /// A read-only text with a "..." button that lets the user choose the value.
        /// </summary>
        public TypedControlSpec<string> AddTextBoxAndButtonSelector(string name, Action select)
        {
            // Read-only text with a "..." button; select is only invoked and must set the value
            // itself, since this overload takes no result.
            return Add(new TypedControlSpec<string>(name, new TextBoxAndButtonEditController("...", select, true)));
        }

        public TypedControlSpec<string> AddDirectoryPicker(string name, string description)
        {
            return Add(new TypedControlSpec<string>(name, new DirectoryPickerEditController(description, null, true)));
        }

        public TypedControlSpec<string> AddComboBoxString(string name, IEnumerable<string> values, bool editable = false)
        {
            // Each string is its own caption.
            var controller = new ComboBoxStringEditController(editable);
            controller.SetChoices(values, s => s);
            return Add(new TypedControlSpec<string>(name, controller));
        }

        public TypedControlSpec<bool> AddCheckBox(string text)
        {
            // The text serves both as the field name and as the check box caption.
            return Add(new TypedControlSpec<bool>(text, new CheckBoxEditController(text)));
        }

        public TypedControlSpec<bool> AddRadioButtonsBool(string name, string trueCaption = "Yes", string falseCaption = "No", bool vertical = false)
        {
            // No disabled values. True is listed before false, so the true caption comes first.
            var controller = new RadioButtonsEditController<bool>(vertical, null);
            controller.SetChoices(new[] { true, false }, v => v ? trueCaption : falseCaption);
            return Add(new TypedControlSpec<bool>(name, controller));
        }

        public TypedControlSpec<T> AddRadioButtonsEnum<T>(string name, bool vertical = false) where T : struct
        {
            // Every declared enumeration value becomes a button, captioned by EnumCaption.
            return AddRadioButtons(name, EnumValues<T>(), EnumCaption, vertical: vertical);
        }

        /// <summary>
        /// Radio buttons for an enumeration that the getter (Get) names.
        /// </summary>
        public UntypedSpec AddRadioButtonsEnum(string name)
        {
            // The spec remembers this group so that its Get can swap itself for the typed field at
            // the same position.
            return Add(new UntypedSpec(this, new RadioButtonsEnumFactory(name)));
        }

        public TypedControlSpec<T> AddRadioButtons<T>(string name, IEnumerable<T> values, Func<T, string> caption, bool vertical = false, IEnumerable<T> disabledValues = null)
        {
            // The values are read once here, so later changes to a lazy source do not reach the
            // buttons.
            var controller = new RadioButtonsEditController<T>(vertical, disabledValues);
            controller.SetChoices(values.ToList(), caption);
            return Add(new TypedControlSpec<T>(name, controller));
        }

        public TypedControlSpec<T> AddRadioButtons<T>(string name, IEnumerable<T> values, Func<T, string> caption, bool horizontal)
        {
            // Only the layout flag is inverted; no values are disabled.
            return AddRadioButtons(name, values, caption, vertical: !horizontal);
        }

        public TypedControlSpec<T> AddComboBox<T>(string name, IEnumerable<T> values, Func<T, string> caption)
        {
            return AddChoiceControl(name, values, caption, new ComboBoxEditController<T>());
        }

        public TypedControlSpec<T> AddComboBoxEnum<T>(string name) where T : struct
        {
            return AddComboBox(name, EnumValues<T>(), EnumCaption);
        }

        public TypedControlSpec<T> AddChoiceControl<T>(string name, IEnumerable<T> values, Func<T, string> caption, ChoiceEditController<T> controller)
        {
            // The choices are set before the field is added, so the controller has them when its
            // control is created.
            controller.SetChoices(values, caption);
            return Add(new TypedControlSpec<T>(name, controller));
        }

        public TypedControlSpec<int> AddNumericUpDown(string name, int min = 0, int max = int.MaxValue, int increment = 1)
        {
            // The default range is 0 to int.MaxValue with step 1, so negative numbers need an
            // explicit min.
            return Add(new TypedControlSpec<int>(name, new NumericUpDownEditController(min, max, increment)));
        }

        public TypedControlSpec<T> AddFormControl<T>(string name, NormalEditController<T> controller)
        {
            return Add(new TypedControlSpec<T>(name, controller));
        }

        public UserControlSpec<T> AddUserControl<T>(Func<T> create, Action<T> update = null, Action<T> commit = null, int? height = null) where T : Control
        {
            return Add(new UserControlSpec<T>(create, update, commit, height));
        }

        public ButtonControlSpec AddButton(string caption, Action action, int height = 23, Image image = null)
        {
            return Add(new ButtonControlSpec(caption, action, height, image));
        }

        public TableSpec AddTable(int height = 0)
        {
            // The height is stored as given; 0 is the default.
            return Add(new TableSpec(height));
        }

        public TabControlSpec AddTabControl()
        {
            return Add(new TabControlSpec());
        }

        public PanelSpec AddPanel()
        {
            return Add(new PanelSpec());
        }

        public SplitContainerSpec AddSplitContainer()
        {
            return Add(new SplitContainerSpec());
        }

        internal static IEnumerable<T> EnumValues<T>()
        {
            // Enum.GetValues orders by underlying value; names sharing a value each yield an
            // entry. ToList fixes the sequence once.
            return Enum.GetValues(typeof(T)).Cast<T>().ToList();
        }

        /// <summary>
        /// An enumeration value's caption: its Description attribute, or its name split into words.
        /// </summary>
        internal static string EnumCaption<T>(T value)
        {
            // GetField finds nothing when ToString is not a single member name, e.g. an undefined
            // value shown as digits; then the name-splitting path below is used.
            var field = typeof(T).GetField(value.ToString());
            var description = field == null ? null : (System.ComponentModel.DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(System.ComponentModel.DescriptionAttribute));
            if (description != null)
            {
                return description.Description;
            }
            string name = value.ToString();
            var words = new System.Text.StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                // A space and a lowercase letter are inserted before a capital that follows a
                // non-capital. For example, ReadOnlyCopy gives "Read only copy", Level2Mode gives
                // "Level2 mode", and runs of capitals such as HTTPServer stay joined. The first
                // character is kept as it is.
                if (i > 0 && char.IsUpper(name[i]) && !char.IsUpper(name[i - 1]))
                {
                    words.Append(' ');
                    words.Append(char.ToLowerInvariant(name[i]));
                }
                else
                {
                    words.Append(name[i]);
                }
            }
            return words.ToString();
        }

        private class RadioButtonsEnumFactory : IUntypedFactory
        {
            private readonly string name;

            public RadioButtonsEnumFactory(string name)
            {
                this.name = name;
            }

            public TypedControlSpec<T> Create<T>()
            {
                // The type check happens only when Get supplies the getter's type, not when the
                // field is added.
                if (!typeof(T).IsEnum)
                {
                    throw new ArgumentException("Radio buttons for an enumeration need an enumeration value, not " + typeof(T).Name + ".");
                }
                // False for vertical, so these buttons use the non-vertical layout.
                var controller = new RadioButtonsEditController<T>(false, null);
                controller.SetChoices(EnumValues<T>(), EnumCaption);
                return new TypedControlSpec<T>(name, controller);
            }
        }
    }

    /// <summary>
    /// Makes a field once its value type is known from the getter.
    /// </summary>
    internal interface IUntypedFactory
    {
        /// <summary>
        /// Generic in the method rather than the interface, so one factory stored before the type
        /// is known can build a field for any T.
        /// </summary>
        TypedControlSpec<T> Create<T>();
    }

    /// <summary>
    /// A field whose value type follows from its getter: Get turns it into the typed field.
    /// </summary>
    public class UntypedSpec : ControlSpec
    {
        private readonly GroupSpec group;
        private readonly IUntypedFactory factory;

        internal UntypedSpec(GroupSpec group, IUntypedFactory factory)
        {
            this.group = group;
            this.factory = factory;
        }

        public TypedControlSpec<T> Get<T>(Func<T> getter)
        {
            // The factory may throw here, e.g. for a non-enumeration T in the radio-button case.
            TypedControlSpec<T> spec = factory.Create<T>();
            // After this, the group lists the typed spec in this one's place; the returned spec is
            // what the caller configures further.
            group.Replace(this, spec);
            return spec.Get(getter);
        }

        internal override FormItem CreateItem(FormContext context)
        {
            // Reached only while Get has not been called; the placeholder then yields a SpacerItem
            // of 0.
            return new SpacerItem(0);
        }
    }

    /// <summary>
    /// A drop-down of strings; when editable the user may also type a value of their own.
    /// </summary>
    public class ComboBoxStringEditController : ChoiceEditController<string>
    {
        private readonly bool editable;
        private ComboBox comboBox;

        public ComboBoxStringEditController(bool editable)
            : base(true)
        {
            this.editable = editable;
        }

        protected override Control CreateEditControl()
        {
            // DropDown lets the user type; DropDownList limits the value to listed items.
            comboBox = new ComboBox { DropDownStyle = editable ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList };
            comboBox.Items.AddRange(Values.Cast<object>().ToArray());
            // Both events push the box's text, so typing and picking from the list both reach the
            // property.
            comboBox.TextChanged += (s, e) => Property.SetValue(comboBox.Text);
            comboBox.SelectedIndexChanged += (s, e) => Property.SetValue(comboBox.Text);
            return comboBox;
        }

        protected override void UpdateEditControl()
        {
            // A null value is compared and shown as an empty string.
            string value = Property.GetValue() ?? "";
            if (comboBox.Text != value)
            {
                int index = comboBox.Items.IndexOf(value);
                // When not editable, an unlisted value gives index -1 and clears the selection,
                // since a DropDownList cannot show text that is not in its list.
                if (index >= 0 || !editable)
                {
                    comboBox.SelectedIndex = index;
                }
                else
                {
                    comboBox.Text = value;
                }
            }
            // Done on every update, whether or not the text changed.
            comboBox.Enabled = Property.IsEditable;
        }
    }

    /// <summary>
    /// The root of a form's specification.
    /// </summary>
    public class FormSpec : GroupSpec
    {
        /// <summary>
        /// Width of the label column, where the edit controls start; 0 to fit the labels.
        /// </summary>
        public int ControlMargin { get; set; }

        /// <summary>
        /// Height the form may grow to before it scrolls; 0 for the screen's height.
        /// </summary>
        public int MaxFormHeight { get; set; }

        internal override FormItem CreateItem(FormContext context)
        {
            // The root lays out its entries as a stack, like tab pages and columns.
            return new StackItem(this, context);
        }
    }

    /// <summary>
    /// A titled box around its entries.
    /// </summary>
    public class GroupBoxSpec : GroupSpec
    {
        public GroupBoxSpec(string title)
        {
            Title = title;
        }

        public string Title { get; private set; }

        internal override string Shape
        {
            // Example: title Options with no entries gives Box(Options)GroupBoxSpec[].
            get { return "Box(" + Title + ")" + base.Shape; }
        }

        internal override FormItem CreateItem(FormContext context)
        {
            return new GroupBoxItem(this, context);
        }
    }

    /// <summary>
    /// A page of a tab control.
    /// </summary>
    public class TabPageSpec : GroupSpec
    {
        public TabPageSpec(string title, bool selected)
        {
            Title = title;
            // Kept for the tab control item; nothing here prevents several pages being marked
            // selected.
            Selected = selected;
        }

        public string Title { get; private set; }

        internal bool Selected { get; private set; }

        internal override string Shape
        {
            get { return "Page(" + Title + ")" + base.Shape; }
        }

        internal override FormItem CreateItem(FormContext context)
        {
            return new StackItem(this, context);
        }
    }

    /// <summary>
    /// A column of a table: a fixed width in pixels, or a share of the width left over.
    /// </summary>
    public class ColumnSpec : GroupSpec
    {
        public ColumnSpec(int width, bool fixedWidth)
        {
            // With fixedWidth the width is in pixels; otherwise it is a share of the leftover
            // width, compared with the other shared columns.
            Width = width;
            FixedWidth = fixedWidth;
        }

        /// <summary>
        /// Whether the column is as wide as the label column of the group around the table.
        /// </summary>
        internal bool IsMarginColumn { get; set; }

        public int Width { get; private set; }

        public bool FixedWidth { get; private set; }

        internal override string Shape
        {
            get { return "Column(" + Width + "," + FixedWidth + ")" + base.Shape; }
        }

        internal override FormItem CreateItem(FormContext context)
        {
            return new StackItem(this, context);
        }
    }

    /// <summary>
    /// A plain panel around its entries, with padding, margin, background and border of its own.
    /// </summary>
    public class PanelSpec : GroupSpec
    {
        internal int PaddingWidth { get; private set; }

        internal System.Windows.Forms.Padding MarginWidths { get; private set; }

        internal Color? Background { get; private set; }

        internal int Border { get; private set; }

        /// <summary>
        /// Each setter returns this, so calls chain, e.g. AddPanel().Padding(4).BorderWidth(1).
        /// Unset values stay at zero padding, margin and border and a null background. One padding
        /// value applies to all sides.
        /// </summary>
        public PanelSpec Padding(int padding)
        {
            PaddingWidth = padding;
            return this;
        }

        public PanelSpec Margin(int left, int top, int right, int bottom)
        {
            MarginWidths = new System.Windows.Forms.Padding(left, top, right, bottom);
            return this;
        }

        public PanelSpec BackColor(Color color)
        {
            Background = color;
            return this;
        }

        public PanelSpec BorderWidth(int width)
        {
            Border = width;
            return this;
        }

        internal override FormItem CreateItem(FormContext context)
        {
            return new PanelItem(this, context);
        }
    }

    /// <summary>
    /// Columns side by side.
    /// </summary>
    public class TableSpec : ControlSpec
    {
        internal readonly List<ColumnSpec> Columns = new List<ColumnSpec>();

        public TableSpec(int height)
        {
            Height = height;
        }

        internal int Height { get; private set; }

        /// <summary>
        /// A column that takes an equal share of the width left over.
        /// </summary>
        public ColumnSpec AddColumn()
        {
            // Weight 1 and not fixed, so columns added this way split the leftover width equally.
            return AddColumn(1, false);
        }

        public ColumnSpec AddColumn(int width, bool fixedWidth = true)
        {
            var column = new ColumnSpec(width, fixedWidth);
            Columns.Add(column);
            return column;
        }

        /// <summary>
        /// A column as wide as the labels of the group the table is in, so that the next columns line
        /// up with the edit controls.
        /// </summary>
        public ColumnSpec AddColumnMarginColumn()
        {
            // Width 0 is stored; the IsMarginColumn flag, not the width, marks it as matching the
            // label column.
            ColumnSpec column = AddColumn(0, true);
            column.IsMarginColumn = true;
            return column;
        }

        internal override string Shape
        {
            // Columns live in Columns rather than Items, since a table is not a group; e.g. one
            // empty shared column gives Table[Column(1,False)ColumnSpec[]].
            get { return "Table[" + string.Join(";", Columns.Select(c => c.Shape)) + "]"; }
        }

        internal override FormItem CreateItem(FormContext context)
        {
            return new TableItem(this, context);
        }
    }

    /// <summary>
    /// Tab pages.
    /// </summary>
    public class TabControlSpec : ControlSpec
    {
        internal readonly List<TabPageSpec> Pages = new List<TabPageSpec>();

        public TabPageSpec AddTabPage(string title, bool selected = false)
        {
            // Pages are shown in the order they are added here.
            var page = new TabPageSpec(title, selected);
            Pages.Add(page);
            return page;
        }

        internal override string Shape
        {
            get { return "Tabs[" + string.Join(";", Pages.Select(c => c.Shape)) + "]"; }
        }

        internal override FormItem CreateItem(FormContext context)
        {
            return new TabControlItem(this, context);
        }
    }

    /// <summary>
    /// Two panels side by side with a splitter between them.
    /// </summary>
    public class SplitContainerSpec : ControlSpec
    {
        public SplitContainerSpec()
        {
            // Both panels are created here with weight 1 and no fixed width, so they are never
            // null and start with equal shares.
            FirstPanel = new ColumnSpec(1, false);
            SecondPanel = new ColumnSpec(1, false);
        }

        public ColumnSpec FirstPanel { get; private set; }

        public ColumnSpec SecondPanel { get; private set; }

        internal override string Shape
        {
            get { return "Split[" + FirstPanel.Shape + ";" + SecondPanel.Shape + "]"; }
        }

        internal override FormItem CreateItem(FormContext context)
        {
            return new SplitItem(this, context);
        }
    }
}
