using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Zenranix.Modeler.Utility.Forms
{
    /// <summary>
    /// One entry of a form specification: a field, a label, a button, or a container of entries.
    /// </summary>
    public abstract class ControlSpec
    {
        /// <summary>
        /// What must stay the same for the form to keep its controls when it collects its specification
        /// again: the kind of entry, its name and what it contains.
        /// </summary>
        internal virtual string Shape
        {
            get { return GetType().Name; }
        }

        internal abstract FormItem CreateItem(FormContext context);
    }

    /// <summary>
    /// A field showing a value of type T: the getter gives the value shown, the setter takes the user's
    /// changes, the validators say what is wrong with the value.
    /// </summary>
    public class TypedControlSpec<T> : ControlSpec, IFieldSpec
    {
        internal readonly List<Func<Validation>> Validators = new List<Func<Validation>>();

        public TypedControlSpec(string name, NormalEditController<T> controller)
        {
            Name = name;
            Controller = controller;
            IsEditable = true;
            IsLabelShown = controller.ShowLabel;
        }

        public string Name { get; private set; }

        internal NormalEditController<T> Controller { get; private set; }

        internal Func<T> Getter { get; private set; }

        internal Action<T> Setter { get; private set; }

        internal bool IsEditable { get; private set; }

        internal bool IsLabelShown { get; private set; }

        internal bool IsResizable { get; private set; }

        internal bool IsFocused { get; private set; }

        internal bool HasIndentControlMargin { get; private set; }

        internal int IndentWidth { get; private set; }

        internal int FixedControlWidth { get; private set; }

        internal bool IsDefaultProperty { get; private set; }

        internal Target TargetKind { get; private set; }

        internal Type EditorType { get; private set; }

        internal bool HasDefaultValue { get; private set; }

        internal T DefaultValueOf { get; private set; }

        public TypedControlSpec<T> Get(Func<T> getter)
        {
            Getter = getter;
            return this;
        }

        public TypedControlSpec<T> Set(Action<T> setter)
        {
            Setter = setter;
            return this;
        }

        /// <summary>
        /// Adds a validator; it returns null when the value is fine.
        /// </summary>
        public TypedControlSpec<T> Validate(Func<Validation> validator)
        {
            Validators.Add(validator);
            return this;
        }

        public TypedControlSpec<T> Editable(bool editable)
        {
            IsEditable = editable;
            return this;
        }

        public TypedControlSpec<T> ShowLabel(bool showLabel)
        {
            IsLabelShown = showLabel;
            return this;
        }

        /// <summary>
        /// Lets the control grow in height when the form is made larger.
        /// </summary>
        public TypedControlSpec<T> Resizable(bool resizable = true)
        {
            IsResizable = resizable;
            return this;
        }

        /// <summary>
        /// Gives the control the focus when the form opens.
        /// </summary>
        public TypedControlSpec<T> Focused(bool focused = true)
        {
            IsFocused = focused;
            return this;
        }

        /// <summary>
        /// Lines the control up with the edit controls of its group instead of with the labels.
        /// </summary>
        public TypedControlSpec<T> IndentControlMargin()
        {
            HasIndentControlMargin = true;
            return this;
        }

        public TypedControlSpec<T> Indent(int pixels)
        {
            IndentWidth = pixels;
            return this;
        }

        public TypedControlSpec<T> Width(int width)
        {
            FixedControlWidth = width;
            return this;
        }

        /// <summary>
        /// The value a new object has; shown as such where the field appears outside the form.
        /// </summary>
        public TypedControlSpec<T> DefaultValue(T value)
        {
            HasDefaultValue = true;
            DefaultValueOf = value;
            return this;
        }

        /// <summary>
        /// Marks the field as the one edited first when its object is edited in place.
        /// </summary>
        public TypedControlSpec<T> MakeDefaultProperty()
        {
            IsDefaultProperty = true;
            return this;
        }

        /// <summary>
        /// The editor (a UITypeEditor) the properties view opens for this field.
        /// </summary>
        public TypedControlSpec<T> SetEditorType(Type editorType)
        {
            EditorType = editorType;
            return this;
        }

        public TypedControlSpec<T> Target(Target target)
        {
            TargetKind = target;
            return this;
        }

        internal override string Shape
        {
            get { return "Field(" + Name + "," + Controller.GetType().FullName + "," + Controller.ControlSettings + ")"; }
        }

        internal override FormItem CreateItem(FormContext context)
        {
            return new FieldItem<T>(this, context);
        }

        void IFieldSpec.RestrictEditable(bool editable)
        {
            IsEditable = IsEditable && editable;
        }

        UIFramework.PropertyGrid.IPropertyInfo IFieldSpec.ToPropertyInfo(string category)
        {
            return Getter == null ? null : new UIFramework.PropertyGrid.FieldPropertyInfo<T>(this, category);
        }
    }

    /// <summary>
    /// A field as a property of the properties view.
    /// </summary>
    internal interface IFieldSpec
    {
        UIFramework.PropertyGrid.IPropertyInfo ToPropertyInfo(string category);

        /// <summary>
        /// Makes the field read-only when editable is false (an editable field stays as it is).
        /// </summary>
        void RestrictEditable(bool editable);
    }

    /// <summary>
    /// A text field.
    /// </summary>
    public class TextBoxSpec : TypedControlSpec<string>
    {
        public TextBoxSpec(string name, TextBoxEditController controller)
            : base(name, controller)
        {
        }
    }

    /// <summary>
    /// A piece of text in the form, wrapped to the form's width.
    /// </summary>
    public class LabelSpec : ControlSpec
    {
        public LabelSpec(string text, int fontSize, FontStyle fontStyle)
        {
            Text = text;
            Size = fontSize;
            Style = fontStyle;
        }

        internal string Text { get; private set; }

        internal int Size { get; private set; }

        internal FontStyle Style { get; private set; }

        internal Color? Color { get; private set; }

        internal bool HasIndentControlMargin { get; private set; }

        public LabelSpec IndentControlMargin()
        {
            HasIndentControlMargin = true;
            return this;
        }

        public LabelSpec FontSize(int size)
        {
            Size = size;
            return this;
        }

        public LabelSpec TextColor(Color color)
        {
            Color = color;
            return this;
        }

        internal override string Shape
        {
            get { return "Label(" + Size + "," + Style + "," + HasIndentControlMargin + ")"; }
        }

        internal override FormItem CreateItem(FormContext context)
        {
            var label = new Label { Text = Text, AutoSize = false, UseMnemonic = false };
            if (Size > 0 || Style != FontStyle.Regular)
            {
                label.Font = new Font(label.Font.FontFamily, Size > 0 ? Size : label.Font.Size, Style);
            }
            if (Color.HasValue)
            {
                label.ForeColor = Color.Value;
            }
            return new TextItem(label, HasIndentControlMargin, context);
        }
    }

    /// <summary>
    /// A link that runs an action.
    /// </summary>
    public class LinkLabelSpec : ControlSpec
    {
        public LinkLabelSpec(string text, Action action)
        {
            Text = text;
            Action = action;
            IsEditable = true;
        }

        internal string Text { get; private set; }

        internal Action Action { get; private set; }

        internal bool IsEditable { get; private set; }

        internal bool HasIndentControlMargin { get; private set; }

        public LinkLabelSpec Editable(bool editable)
        {
            IsEditable = editable;
            return this;
        }

        public LinkLabelSpec IndentControlMargin()
        {
            HasIndentControlMargin = true;
            return this;
        }

        internal override string Shape
        {
            get { return "Link(" + HasIndentControlMargin + ")"; }
        }

        internal override FormItem CreateItem(FormContext context)
        {
            var link = new LinkLabel { Text = Text, AutoSize = false, Enabled = IsEditable, UseMnemonic = false };
            var item = new TextItem(link, HasIndentControlMargin, context);
            item.Action = Action;
            link.LinkClicked += (s, e) =>
            {
                item.Action();
                context.ValueChanged();
            };
            return item;
        }
    }

    /// <summary>
    /// A push button inside the form that runs an action.
    /// </summary>
    public class ButtonControlSpec : ControlSpec
    {
        public ButtonControlSpec(string caption, Action action, int height, Image image)
        {
            Caption = caption;
            Action = action;
            Height = height;
            Image = image;
            IsEditable = true;
        }

        internal string Caption { get; private set; }

        internal Action Action { get; private set; }

        internal int Height { get; private set; }

        internal Image Image { get; private set; }

        internal bool IsEditable { get; private set; }

        internal int ButtonWidth { get; private set; }

        public ButtonControlSpec Editable(bool editable)
        {
            IsEditable = editable;
            return this;
        }

        /// <summary>
        /// A fixed width for the button (by default it fits its caption).
        /// </summary>
        public ButtonControlSpec Width(int width)
        {
            ButtonWidth = width;
            return this;
        }

        internal override string Shape
        {
            get { return "Button(" + Caption + ")"; }
        }

        internal override FormItem CreateItem(FormContext context)
        {
            var button = new Button { Text = Caption, Height = Height, Image = Image, Enabled = IsEditable };
            if (Image != null)
            {
                button.TextImageRelation = TextImageRelation.ImageBeforeText;
            }
            button.Width = ButtonWidth > 0 ? ButtonWidth : Math.Max(75, button.PreferredSize.Width);
            var item = new ButtonItem(button) { Action = Action };
            button.Click += (s, e) =>
            {
                item.Action();
                context.ValueChanged();
            };
            return item;
        }
    }

    /// <summary>
    /// A control the caller makes itself; update refreshes it from the model, commit writes it back
    /// before the form is committed.
    /// </summary>
    public class UserControlSpec<T> : ControlSpec where T : Control
    {
        public UserControlSpec(Func<T> create, Action<T> update, Action<T> commit, int? height)
        {
            Create = create;
            UpdateAction = update;
            CommitAction = commit;
            Height = height;
        }

        internal Func<T> Create { get; private set; }

        internal Action<T> UpdateAction { get; private set; }

        internal Action<T> CommitAction { get; private set; }

        internal int? Height { get; private set; }

        internal bool IsResizable { get; private set; }

        public UserControlSpec<T> Resizable(bool resizable = true)
        {
            IsResizable = resizable;
            return this;
        }

        internal override FormItem CreateItem(FormContext context)
        {
            T control = Create();
            return new UserControlItem<T>(this, control);
        }
    }
}
