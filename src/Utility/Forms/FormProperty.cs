using System;

namespace Zenranix.Modeler.Utility.Forms
{
    /// <summary>
    /// The value an edit controller shows: read through the field's getter, written through its setter.
    /// Writing tells the form, which then refreshes every field from its getter.
    /// </summary>
    public class FormProperty<T>
    {
        private readonly IFieldOwner owner;

        internal FormProperty(string name, IFieldOwner owner)
        {
            Name = name;
            this.owner = owner;
        }

        public string Name { get; private set; }

        internal Func<T> Getter { get; set; }

        internal Action<T> Setter { get; set; }

        internal bool Editable { get; set; }

        /// <summary>
        /// Whether the user may change the value: the field is editable and has a setter.
        /// </summary>
        public bool IsEditable
        {
            get { return Editable && Setter != null; }
        }

        public T GetValue()
        {
            return Getter != null ? Getter() : default(T);
        }

        /// <summary>
        /// Writes the value through the setter; ignored while the form is filling its controls.
        /// </summary>
        public void SetValue(T value)
        {
            if (owner.Refreshing || !IsEditable)
            {
                return;
            }
            Setter(value);
            owner.ValueChanged();
        }
    }

    /// <summary>
    /// What a field's property needs of the form that shows it.
    /// </summary>
    internal interface IFieldOwner
    {
        bool Refreshing { get; }

        void ValueChanged();
    }
}
