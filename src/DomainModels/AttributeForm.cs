/*
 * Edits one attribute in a dialog or a property grid. Most controls read and write the attribute
 * directly; the name is held in uiName and only applied when OK is pressed. A stored value and a
 * calculated value object both exist for the whole life of the form, and Element.Value points at
 * one of them, so switching between them keeps what was entered in the other. Which controls
 * CollectControls adds depends on the current type, the current value kind and isPropertyGrid.
 * OnOKPressed checks the rename first, resets settings that do not apply to the chosen type, then
 * renames.
 */
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Constants;
using Zenranix.Modeler.Enumerations;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.DomainModels
{
  public class AttributeForm : DocumentObjectForm<Attr>
  {
    // Init(from form creation)
    private readonly bool isNew;
    /// <summary>
    /// When true, the Calculated/Stored radio buttons are left out, and the value kind follows
    /// whether a microflow is selected; choosing the Enum type also asks for an enumeration at
    /// once.
    /// </summary>
    private readonly bool isPropertyGrid;

    // Form fields
    private string uiName;
    /// <summary>
    /// The attribute's own value is reused when it is of this kind; otherwise a new one is made,
    /// seeded with the default default value for the attribute's type.
    /// </summary>
    private readonly StoredValue storedValue;
    /// <summary>
    /// Built with a null microflow identifier when the attribute is not currently calculated.
    /// </summary>
    private readonly CalculatedValue calculatedValue;
    private readonly bool editable;

    public AttributeForm(Attr attr, bool isNew, bool isPropertyGrid) : base(attr)
    {
      this.isNew = isNew;
      this.isPropertyGrid = isPropertyGrid;

      // Kept apart from Element.Name so the rename can be checked as a whole in OnOKPressed
      // instead of being applied on every edit.
      uiName = attr.Name;
      storedValue = attr.Value as StoredValue ?? new StoredValue(attr, StoredValue.GetDefaultDefaultValue(attr.Type));
      calculatedValue = attr.Value as CalculatedValue ?? new CalculatedValue(attr, (MicroflowIdentifier)null, true);
      editable = attr.Editable;
    }

    public override string Title
    {
      get
      {
        return isNew ? "Add Attribute" : "Edit Attribute";
      }
    }

    public override IEnumerable<ButtonSpec> GetButtons(IUIFrameworkForm form)
    {
      // Only close button on readonly attributes
      if (!editable)
      {
        return new CancelButton("Close", true, false).Singleton();
      }
      return base.GetButtons(form);
    }

    public override void CollectControls(IGroup grp, IUIFrameworkForm uiForm)
    {
      var common = grp.AddGroupBox("Common");
      common.AddTextBox("Name").Get(() => uiName).Set(v => uiName = v).Editable(editable).MakeDefaultProperty();
      common.AddMultilineTextBox("Documentation", 5).Get(() => Element.Documentation).Set(v => Element.Documentation = v).Editable(editable);

      CollectTypeControls(grp.AddGroupBox("Type"));
      CollectValueControls(grp.AddGroupBox("Value"));
    }

    #region Type

    private void CollectTypeControls(IGroup properties)
    {
      // The setter goes through ChangeType rather than assigning Element.Type directly, so the
      // stored default is fixed and, in the grid, an enumeration is requested.
      properties.AddComboBoxEnum<AttributeType>("Type").Get(() => Element.Type).Set(ChangeType).Editable(editable).DefaultValue(AttributeType.String);

      // Only DateTime, Enum and String get extra type controls; every other type shows the combo
      // box alone.
      if (Element.Type == AttributeType.DateTime) 
      {
        CollectDateTimeTypeControls(properties);
      }
      else if (Element.Type == AttributeType.Enum)
      {
        CollectEnumTypeControls(properties);
      }
      else if (Element.Type == AttributeType.String) 
      {
        CollectStringTypeControls(properties);
      }
    }

    private void CollectDateTimeTypeControls(IGroup properties)
    {
      properties.AddRadioButtonsBool("Localize", "Yes", "No").Get(() => Element.LocalizeDate).Set(v => Element.LocalizeDate = v).Editable(editable).DefaultValue(true);
    }

    private void CollectEnumTypeControls(IGroup properties)
    {
      properties.AddIdentifierSelector(Element, "Enumeration", SelectEnumeration).Get(() => Element.EnumerationId).Set(v => Element.EnumerationId = v).Editable(editable).Validate(ValidateEnumeration);
      // This box has a getter but no setter, so it only displays the chosen enumeration's values,
      // or an empty string when none resolves.
      properties.AddTextBox("Enumeration values").Get(GetEnumeration).Editable(editable);
    }

    private string GetEnumeration()
    {
      var enumeration = Element.Enumeration;
      if (enumeration != null) return enumeration.ValuesString;
      return "";
    }

    private Validation ValidateEnumeration()
    {
      // Returning null means no error; the check only fails while the type is Enum and the
      // enumeration does not resolve.
      if (Element.Type == AttributeType.Enum && Element.Enumeration == null) return new Validation(ValidationType.Error, "Select a valid enumeration.");
      return null;
    }

    private void CollectStringTypeControls(IGroup properties)
    {
      // A Length of 0 means unlimited. Choosing Limited sets 200 and Unlimited sets 0; for
      // example, Length 50 shows Limited, and switching to Unlimited sets 0 and hides Max length.
      properties.AddRadioButtonsBool("Length", "Limited", "Unlimited").Get(() => Element.Length != 0).Set(v => Element.Length = v ? 200 : 0).Editable(editable).DefaultValue(true);

      if (Element.Length != 0)
      {
        properties.AddNumericUpDown("Max length", 1, 10000, 1).Get(() => Element.Length).Set(v => Element.Length = v).DefaultValue(200).Editable(editable).Width(120);
      }
    }

    private void ChangeType(AttributeType newType)
    {
      // If the enumeration chooser returns no value, the method returns early and the type stays
      // as it was.
      if (newType == AttributeType.Enum && isPropertyGrid)
      {
        var enumeration = SelectEnumeration(Element.Enumeration);
        if (!enumeration.HasValue) return;

        Element.Enumeration = enumeration.Value;
      }
      Element.Type = newType;
      // This runs after every type change, even while the calculated value is active.
      storedValue.FixDefaultValue();
    }

    #endregion

    #region Value

    private void CollectValueControls(IGroup properties)
    {
      if (!isPropertyGrid)
        properties.AddRadioButtonsBool("Value", "Calculated", "Stored").Get(() => Element.Value is CalculatedValue).Set(v => Element.Value = v ? calculatedValue : (ValueType)storedValue).Editable(editable);
      CollectStoredValueControls(properties);
      CollectCalculatedValueControls(properties);
    }

    #region Stored value

    private void CollectStoredValueControls(IGroup properties)
    {
      // A reference comparison: the default value controls appear only while the form's own stored
      // value object is active.
      if (Element.Value != storedValue)
        return;

      switch (Element.Type)
      {
        case AttributeType.DateTime:
          // An empty entry means no default, and the second entry is a fixed token; the choice is
          // checked by ValidateDefaultValue.
          var dateValues = new List<string> { "", "[%CurrentDateTime%]" };
          properties.AddComboBoxString("Default value", dateValues, true).Get(() => storedValue.DefaultValue).Set(v => storedValue.DefaultValue = v).Validate(ValidateDefaultValue).Editable(editable);
          break;
        case AttributeType.Boolean:
          // Booleans are stored as the strings "true" and "false"; any other string shows as
          // False.
          properties.AddRadioButtonsBool("Default value", "True", "False").Get(() => storedValue.DefaultValue == "true").Set(b => storedValue.DefaultValue = b ? "true" : "false").Editable(editable);
          break;
        case AttributeType.Enum:
          var enumeration = Element.Enumeration;
          // The empty key offers "no default". Enumeration values are keyed by ToString, and any
          // value whose key is already present is skipped.
          var keyValues = new KeyValueList<string> { { "", "" } };
          if (enumeration != null) foreach (var val in enumeration.Values) { if (!keyValues.Keys.Contains(val.ToString())) keyValues.Add(val.ToString(), val.Name); }
          properties.AddComboBox("Default value", keyValues.Values, keyValues.FindKey).Get(() => storedValue.DefaultValue).Set(v => storedValue.DefaultValue = v).Editable(editable && keyValues.Count > 0);
          break;
        case AttributeType.String:
          properties.AddMultilineTextBox("Default value", 4, Element.Length).Get(() => storedValue.DefaultValue).Set(v => storedValue.DefaultValue = v).Editable(editable);
          break;
        // Binary attributes get no default value control at all.
        case AttributeType.Binary:
          break;
        default:
          properties.AddTextBox("Default value").Get(() => storedValue.DefaultValue).Set(v => storedValue.DefaultValue = v).Editable(editable);
          break;
      }
    }

    private Validation ValidateDefaultValue()
    {
      // Checks the default against the current type, length and enumeration, and turns a failed
      // result into an error carrying its message.
      var result = StoredValue.CheckDefaultValue(Element.Type, Element.Length, storedValue.DefaultValue, Element.Enumeration);
      if (result.Successful)
      {
        return null;
      }
      return new Validation(ValidationType.Error, result.ErrorMessage);
    }

    #endregion

    #region Caculated value

    private void CollectCalculatedValueControls(IGroup properties)
    {
      var isCalculated = Element.Value == calculatedValue;
      // In the dialog, these controls appear only while the value is calculated; in the grid, the
      // microflow selector is always shown and Pass entity only while the value is calculated.
      if (!isPropertyGrid && !isCalculated)
      {
        return;
      }

      if (isCalculated)
      {
        properties.AddRadioButtonsBool("Pass entity", "Yes", "No").Get(() => calculatedValue.PassEntity).Set(v => calculatedValue.PassEntity = v).Editable(editable);
      }

      if (isPropertyGrid)
      {
        properties.AddIdentifierSelector(Element, "Microflow", SelectMicroflow).Get(() => calculatedValue.MicroflowId).Set(v =>
        {
          calculatedValue.MicroflowId = v;
          // Picking a microflow makes the value calculated, and clearing it makes it stored again.
          Element.Value = (v != null) ? calculatedValue : (ValueType)storedValue;
        }).Editable(editable);
      }
      else
      {
        // Only the dialog attaches ValidateMicroflow, because in the grid an empty microflow
        // already switches the value back to stored.
        properties.AddIdentifierSelector(Element, "Microflow", SelectMicroflow).Get(() => calculatedValue.MicroflowId).Set(v => calculatedValue.MicroflowId = v).Validate(ValidateMicroflow).Editable(editable);
      }
    }


    private Option<IMicroflow> SelectMicroflow(IMicroflow currentMicroflow)
    {
      // The microflows offered are limited to those matching the calculated value's parameters and
      // return type.
      return CommonSelectors.SelectMicroflow(Element, currentMicroflow, calculatedValue.GetParameters(), calculatedValue.GetReturnType(), ModuleCategory.SystemAndUser);
    }

    private Validation ValidateMicroflow()
    {
      if (Element.Value == calculatedValue && calculatedValue.MicroflowId == null) return new Validation(ValidationType.Error, "Please select a microflow.");
      return null;
    }

    private Option<Enumeration> SelectEnumeration(Enumeration enumeration)
    {
      return CommonSelectors.SelectDocument<Enumeration>(this.Element, enumeration, false, null, null, ModuleCategory.SystemAndUser);
    }

    #endregion

    #endregion

    #region OK

    public override bool OnOKPressed()
    {
      if (!editable) 
      {
        return true;
      }

      // The name is trimmed, so surrounding spaces never become part of it.
      var name = uiName.Trim();

      // Do renaming checks without execution, to prevent partial success
      if (!Element.Rename(ActionMode.Check, name))
      {
        // Form is still open
        return false;
      }
      // These resets run only after the rename check passes. They drop settings left behind from
      // types the user tried but did not keep.
      if (Element.Type != AttributeType.Enum) 
      {
        Element.EnumerationId = null;
      }
      if (Element.Type != AttributeType.DateTime)
      {
        Element.LocalizeDate = true;
      }
      if (Element.Type != AttributeType.String)
      {
        Element.Length = 200;
      }

      if (isNew)
      {
        // Rename without rename post-actions for new items
        Element.UnsafeRename(name);
      }
      else
      {
        // Existing attributes go through Rename with ActionMode.Do, unlike new ones.
        Element.Rename(ActionMode.Do, name);
      }

      // The result of the base class decides whether the form closes.
      return base.OnOKPressed();
    }

    #endregion
  }
}
