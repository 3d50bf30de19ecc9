/*
 * Shows a modal dialog for adding or editing one enumeration value, with its caption, name, image
 * and an image preview. Caption and name are edited as local copies; for a new value, the name
 * follows a valid identifier derived from the caption until the user enters a different name. When
 * the value is new and condition containers use the enumeration, an extra group asks whether to
 * add a matching condition to each of them. BeforeCommit writes caption and name back, and
 * AfterCommit then applies the conditions choice.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Images;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

using System;

namespace Zenranix.Modeler.Enumerations
{
    public class EnumerationValueForm : FormObject
    {
        /// <summary>
        /// Fallback image handed to Apply in GetImage.
        /// </summary>
        private static readonly Image NO_IMAGE = new Bitmap(16, 16);
        private readonly EnumerationValue enumerationValue;
        private readonly bool isNew;
        private string caption;
        private string name;
        private UpdateConditions updateConditions;
        private readonly IList<IConditionsContainer> conditionsContainers;

        private EnumerationValueForm(EnumerationValue enumerationValue, bool isNew, IList<IConditionsContainer> conditionsContainers)
        {
            this.enumerationValue = enumerationValue;
            this.isNew = isNew;
            this.conditionsContainers = conditionsContainers;
            caption = enumerationValue.Caption;
            // A new value starts with a name derived from its caption; an existing value keeps its
            // stored name, and the name box is read-only for it.
            name = isNew ? GetDerivedName() : enumerationValue.Name;
            // Default choice, used when the conditions group is not shown or left unchanged.
            updateConditions = UpdateConditions.UpdateDoNotTick;
        }

        public static DialogResult Show(EnumerationValue enumValue, bool isNew, IList<IConditionsContainer> tickers)
        {
            var v = new EnumerationValueForm(enumValue, isNew, tickers);
            string title = isNew ? "Add Enumeration Value" : "Edit Enumeration Value '" + enumValue.Name + "'";
            using (var f = new FormsForm(title, v))
            {
                return f.ShowDialog();
            }
        }

        public override void CollectControls(FormSpec form)
        {
            GroupBoxSpec general = form.AddGroupBox("General");
            general.AddTextBox("Caption")
                .Get(() => caption)
                .Set(SetCaption);
            general.AddTextBox("Name")
                .Get(() => name)
                .Set(v => name = v)
                .Editable(isNew)
                .Validate(ValidateName);
            general.AddIdentifierSelector(enumerationValue, "Image", id => CommonSelectors.SelectImage(enumerationValue, id))
                .Get(() => enumerationValue.ImageId)
                .Set((ImageIdentifier v) => enumerationValue.ImageId = v);
            Image image = GetImage();
            if (image != null)
            {
                general.AddFormControl("Preview", new ImageEditController()).Get(() => image);
            }

            if (isNew && conditionsContainers.Any())
            {
                var conditions = form.AddGroupBox("Conditions");
                conditions.AddLabel("This enumeration is used in conditions for visibility and/or editability. Do you want to automatically update those conditions?");
                conditions.AddRadioButtonsEnum<UpdateConditions>("Update conditions", true).Get(() => updateConditions).Set(v => updateConditions = v).ShowLabel(false);
            }
        }

        private Validation ValidateName()
        {
            if (!isNew)
            {
                // Existing values cannot be renamed here, so only a new name is checked against
                // the names already in the enumeration.
                return null;
            }
            IEnumerable<string> names = from v in enumerationValue.Container.Values
                                        select v.Name;
            Result r = NameUtil.ValidateNewName(name, EnumerationValue.NameConfig, names);
            if (!r.Successful)
            {
                return new Validation(ValidationType.Error, r.ErrorMessage);
            }
            return null;
        }

        private Image GetImage()
        {
            MxImage mxImage = enumerationValue.Image;
            return mxImage.Apply(m => m.Image, NO_IMAGE);
        }

        private void SetCaption(string v)
        {
            var newDerivedNameBefore = GetDerivedName();
            caption = v;
            // The name follows the new caption only if it still equals what the old caption
            // derived; once the user has typed a different name, it is left alone.
            if (isNew && newDerivedNameBefore == name)
            {
                name = GetDerivedName();
            }
        }

        private string GetDerivedName()
        {
            return NameUtil.ReplaceInvalidChars(caption.Trim(), true);
        }

        public override bool BeforeCommit()
        {
            enumerationValue.Caption = caption.Trim();
            enumerationValue.Name = name.Trim();
            return true;
        }

        public override void AfterCommit()
        {
            // Edits of existing values, and the DoNotUpdate choice, leave all conditions
            // untouched.
            if (!isNew || updateConditions == UpdateConditions.DoNotUpdate)
            {
                return;
            }

            foreach (IConditionsContainer container in conditionsContainers)
            {
                // Adds one condition for the new value's name to each container, passing true only
                // when UpdateAndTick was chosen.
                container.Conditions.Add(new Condition(container, enumerationValue.Name, updateConditions == UpdateConditions.UpdateAndTick));
            }
        }
    }
}
