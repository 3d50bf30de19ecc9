/*
 * Builds the edit form for one enumeration: a name text box and a grid of its values, with add,
 * edit, delete, reorder and find-usages tools. The constructor gathers every condition container
 * in the project whose EnumId equals this enumeration's identifier. That list is handed to the
 * value dialog when values are added or edited, and it is pruned when a value is deleted. The
 * edited name is held locally and applied only in BeforeCommit, through a checked rename.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Grids;
using System;

namespace Zenranix.Modeler.Enumerations
{
    public class EnumerationForm : FormObject
    {
        private readonly Enumeration enumeration;
        private readonly bool editable;
        private Grid grdValues;
        private string name;
        /// <summary>
        /// Filled once in the constructor from the project's storage objects, so the list does not
        /// change while the form is open.
        /// </summary>
        private List<IConditionsContainer> conditionsContainers;

        public EnumerationForm(Enumeration enumeration, bool editable)
        {
            this.enumeration = enumeration;
            this.editable = editable;
            // Working copy of the name; the enumeration keeps its old name until BeforeCommit.
            name = enumeration.Name;
            CollectConditionSettingss();
        }

        private void CollectConditionSettingss()
        {
            conditionsContainers = new List<IConditionsContainer>(from v in ModelerGui.Instance.Project.GetAllStorageObjects<IConditionsContainer>()
                                                                  where Equals(v.EnumId, enumeration.Identifier)
                                                                  select v);
        }

        public override void CollectControls(FormSpec form)
        {
            var generalGroup = form.AddGroupBox("Common");

            generalGroup.AddTextBox("Name")
                .Get(() => name)
                .Set(v => name = v)
                .Editable(editable);

            var valuesGroup = form.AddGroupBox("Enumeration values");

            valuesGroup.AddGrid("Enumeration values", () => enumeration.Values, InitGrid, 250)
                .Editable(editable);
        }

        private void InitGrid(GridConfig<EnumerationValue> config)
        {
            // Kept so FocusElement can select a value; it stays null until the grid has been
            // initialised.
            grdValues = config.GetUnderlyingGrid();

            config.AddToolNewButton(AddEnumValue);
            config.AddToolEditButton(EditEnumValue);
            config.AddToolDeleteButton(DeleteEnumValue);
            config.AddToolSeparator();
            config.AddToolMoveUpButton(enumeration.MoveEnumValueUp);
            config.AddToolMoveDownButton(enumeration.MoveEnumValueDown);
            config.AddToolSeparator();
            GridUtil.AddToolFindUsagesButton(config);

            config.AddTextColumn("Caption", 40, e => e.Caption);
            config.AddTextColumn("Name", 40, e => e.Name);
            config.AddImageColumn("Image", 20, e => e.GridImage);
        }

        /// <summary>
        /// Returns null when the dialog is cancelled; the new value is added to the enumeration
        /// only after OK.
        /// </summary>
        private EnumerationValue AddEnumValue()
        {
            EnumerationValue result = null;
            var e = new EnumerationValue(enumeration, "", "");
            if (EnumerationValueForm.Show(e, true, conditionsContainers) == DialogResult.OK)
            {
                enumeration.AddEnumValue(e);
                result = e;
            }
            return result;
        }

        private void EditEnumValue(EnumerationValue enumValue)
        {
            EnumerationValueForm.Show(enumValue, false, conditionsContainers);
        }

        private void DeleteEnumValue(EnumerationValue enumerationValue)
        {
            enumeration.RemoveEnumValue(enumerationValue);
            foreach (IConditionsContainer container in conditionsContainers)
            {
                // Removes every condition that refers to the deleted value by its name, in each
                // matching container.
                container.Conditions.RemoveAll(c => c.Value == enumerationValue.Name);
            }
        }

        public override void FocusElement(object obj)
        {
            if (obj is EnumerationValue && grdValues != null)
            {
                grdValues.SelectObject(obj);
            }
        }

        public override bool BeforeCommit()
        {
            // Trims the edited name and lets Rename both check and perform the rename; its result
            // decides whether the commit goes ahead.
            return enumeration.Rename(ActionMode.CheckAndDo, name.Trim());
        }
    }
}
