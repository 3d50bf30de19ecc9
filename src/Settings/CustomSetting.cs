/*
 * Keeps a free-form name and value pair as an undo-tracked setting inside a server configuration,
 * with both fields starting empty. The form edits both fields and rejects a name that another
 * custom setting in the same container already uses.
 */
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Settings
{
    [ModelClass("Settings", "CustomSetting")]
    public class CustomSetting : DocumentObject<IServerConfiguration>
    {
        private readonly UndoAware<string> _name;
        private readonly UndoAware<string> _value;

        public CustomSetting(IServerConfiguration container)
            : base(container)
        {
            _name = new UndoAware<string>(this, "");
            _value = new UndoAware<string>(this, "");
        }

        [ModelProperty("Name")]
        public string Name
        {
            get { return _name.Value; }
            set { _name.Value = value; }
        }

        [ModelProperty("Value")]
        public string Value
        {
            get { return _value.Value; }
            set { _value.Value = value; }
        }
    }

    public class CustomSettingForm : OldDocumentObjectForm<CustomSetting>
    {
        public CustomSettingForm(CustomSetting customSetting)
            : base(customSetting)
        {
        }

        public override void CollectControls(FormSpec form)
        {
            form.ControlMargin = 64;

            form.AddTextBox("Name").Get(() => Element.Name).Set(v => Element.Name = v)
                .Validate(ValidateName);
            form.AddTextBox("Value").Get(() => Element.Value).Set(v => Element.Value = v);
        }
        
        private Validation ValidateName()
        {
            // Skips the element itself, so it never clashes with its own name. The comparison is
            // ordinal and case-sensitive, so "Timeout" and "timeout" are not flagged, but two
            // settings both named "Timeout" give this error.
            if (Element.Container.CustomSettings.Any(c => c != Element && c.Name == Element.Name))
                return new Validation(ValidationType.Error, "There is already a custom server setting for this name.");
            // A null result means the name passed.
            return null;
        }
    }
}
