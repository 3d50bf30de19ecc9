/*
 * Holds the value assigned to one constant inside a server configuration, with the constant
 * reference and the value text both kept in undo-tracked fields. The data type is not stored but
 * looked up each time by resolving the constant reference. Check uses that resolved type to
 * validate the text, and CollectUsages records the reference. The form shows the constant and the
 * type as text boxes with getters only, and edits the value through a control that ConstantForm
 * picks by type.
 */
using System;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Constants;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Settings
{
    [ModelClass("Settings", "ConstantValue")]
    public class ConstantValue : DocumentObject<IServerConfiguration>
    {
        private readonly UndoAware<ConstantIdentifier> _constantId;
        private readonly UndoAware<string> _value;

        public ConstantValue(IServerConfiguration container, Identifier<Constant> constantId, string value)
            : base(container)
        {
            _constantId = new UndoAware<ConstantIdentifier>(this, (ConstantIdentifier)constantId);
            _value = new UndoAware<string>(this, value);
        }

        /// <summary>
        /// Passes a null constant and an empty value. The UsedImplicitly mark means it is called
        /// without a visible call site.
        /// </summary>
        [UsedImplicitly]
        protected ConstantValue(ServerConfiguration container)
            : this(container, null, "")
        {
        }

        [ModelProperty("ConstantId")]
        public ConstantIdentifier ConstantId
        {
            get { return _constantId.Value; }
            set { _constantId.Value = value; }
        }

        [ModelProperty("Value")]
        public string Value
        {
            get { return _value.Value; }
            set { _value.Value = value; }
        }
        
        /// <summary>
        /// Gives Unknown when the constant reference resolves to nothing, because the
        /// null-conditional stops before reading DataType.
        /// </summary>
        public DataType DataType { get { return IdentifierUtil.Resolve(ConstantId, this)?.DataType ?? DataType.Unknown; } }

        public void CollectUsages(Usages usages)
        {
            usages.AddUsage(this, ConstantId);
        }

        public void Check(Problems problems)
        {
            var constant = IdentifierUtil.Resolve(ConstantId, this);
            // An unresolved constant is not reported here, so the value is only checked once its
            // constant exists.
            if (constant == null)
                return;
            Constant.CheckValue(this, problems, constant.DataType, Value);
        }
    }

    public class ConstantValueForm : OldDocumentObjectForm<ConstantValue>
    {
        public ConstantValueForm(ConstantValue constantValue)
            : base(constantValue)
        {
        }

        public override void CollectControls(FormSpec form)
        {
            form.ControlMargin = 64;

            form.AddTextBox("Constant").Get(() => Element.ConstantId.ToString());
            form.AddTextBox("Type").Get(() => Element.DataType.ToString());
            // The control is chosen from DataType when the form is built, so an unresolved
            // constant gets the control for Unknown.
            ConstantForm.AddValueControl(form, "Value", Element.DataType, () => Element.Value, v => Element.Value = v);
        }
    }
}
