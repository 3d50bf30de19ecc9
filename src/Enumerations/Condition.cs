/*
 * Holds a string value and a boolean tick flag for an object owned by an IConditionsContainer.
 * Both live in UndoAware wrappers owned by this object. Each property setter hands its assignment
 * to UndoManager.PropDo as a delegate with a short label, while the getters read the wrapper
 * directly.
 */
using System;

namespace Zenranix.Modeler.Enumerations
{
    /// <summary>
    /// Represents a condition. It consists of an AttributeValue and whether it is ticked.
    /// </summary>
    [Zenranix.Modeler.Storage.ModelClass("Enumerations", "Condition", OldQualifiedNames = new string[] { "Forms$Condition" })]
    public class Condition : Zenranix.Modeler.Common.DocumentObject<IConditionsContainer>
    {
        private readonly Zenranix.Modeler.Utility.UndoAware<bool> _ticked;

        private readonly Zenranix.Modeler.Utility.UndoAware<String> _value;

        // Constructor taking only the container; it starts with an empty value and the flag set to
        // true.
        [Zenranix.Modeler.Utility.UsedImplicitly]
        public Condition(IConditionsContainer collection)
            : this(collection, "", true)
        {
        }

        public Condition(IConditionsContainer collection, String value, bool ticked)
            : base(collection)
        {
            // The tick flag and the value are both undo-aware.
            this._ticked = new Zenranix.Modeler.Utility.UndoAware<bool>(this, ticked);
            this._value = new Zenranix.Modeler.Utility.UndoAware<String>(this, value);
        }

        /// <summary>
        /// The attribute value for the specified condition.
        /// </summary>
        [Zenranix.Modeler.Storage.ModelProperty("AttributeValue")]
        [Zenranix.Modeler.Utility.OldGrid.GridEditorColumn("Value", 20, false)]
        public String Value
        {
            get
            {
                return this._value.Value;
            }
            set
            {
                // The new value reaches the wrapper only through the delegate passed to PropDo
                // with the label "value"; Ticked follows the same pattern with the label
                // "(un)tick".
                Modeler.Utility.UndoManager.PropDo(this, "value", delegate
                {
                    this._value.Value = value;
                });
            }
        }

        [Zenranix.Modeler.Storage.ModelProperty("EditableVisible")]
        [Zenranix.Modeler.Utility.OldGrid.GridEditorColumn("Visible", 10, RenderAsDropDown = true)]
        public bool Ticked
        {
            get
            {
                return this._ticked.Value;
            }
            set
            {
                Modeler.Utility.UndoManager.PropDo(this, "(un)tick", delegate
                {
                    this._ticked.Value = value;
                });
            }
        }
    }
}
