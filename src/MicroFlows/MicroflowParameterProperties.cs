/*
 * Builds the property dialog for a microflow parameter, with its documentation, data type and
 * name. A new parameter (one with an empty name) gets a generated unique name and stays in
 * auto-naming mode, so each data type change derives the name again from the type. Once the user
 * types a name, or when the parameter already had a name, the name is left alone. The edited name
 * is held in uiName and is applied through Rename only when OK is pressed.
 */
namespace Zenranix.Modeler.MicroFlows
{
    using System;
    using Zenranix.Modeler.Common;
    using Zenranix.Modeler.Common.DataTypes;
    using Zenranix.Modeler.Main;
    using Zenranix.Modeler.Utility;
    using Zenranix.Modeler.Utility.Forms;
    using Zenranix.Modeler.Utility.UIFramework.Forms;

    public class MicroflowParameterProperties : DefaultFormSpec
    {
        private readonly MicroflowParameter parameter;
        /// <summary>
        /// The name shown in the Name box; it can differ from parameter.Name until OK is pressed.
        /// </summary>
        private string uiName;
        /// <summary>
        /// True once the name must no longer be derived from the type: it is set at construction
        /// for a parameter that already has a name, and by any edit of the Name box.
        /// </summary>
        private bool variableNameChanged;

        public MicroflowParameterProperties(MicroflowParameter parameter)
        {
            this.parameter = parameter;
            uiName = (parameter.Name == "" ? parameter.GetMicroflow().GetUniqueVariableName("Parameter", true) : parameter.Name);
            variableNameChanged = (parameter.Name != "");
        }

        public override string Title
        {
            get
            {
                return "Parameter";
            }
        }

        public override string HelpPageName
        {
            get
            {
                return parameter.GetHelpPageName();
            }
        }

        public override void CollectControls(IGroup properties, IUIFrameworkForm uiForm)
        {
            var propGroup = properties.AddGroupBox("Common");
            propGroup
                .AddMultilineTextBox("Documentation")
                .Get(() => parameter.Documentation)
                .Set(v => parameter.Documentation = v);

            var parameterGroup = properties.AddGroupBox("Output");
            var allowedTypes = MicroflowBase.ALLOWED_PARAMETER_TYPES;
            // Setting the type also calls SetVariableName, so choosing an object type of entity
            // Customer turns an untouched default name into a name built from Customer through
            // GetUniqueVariableName.
            parameterGroup
                .AddFormControl("Data type", new DataTypeEditController(parameter.GetFolderBase(), allowedTypes))
                .Get(() => parameter.Type)
                .Set(v => { parameter.Type = v; SetVariableName(); })
                .Validate(() => parameter.Type.IsUnknown ? new Validation(ValidationType.Error, "Please select a valid data type.") : null);

            parameterGroup
                .AddTextBox("Name")
                .Get(() => uiName)
                .Set((v) => { uiName = v; variableNameChanged = true; });
        }

        private void SetVariableName()
        {
            if (variableNameChanged)
            {
                return;
            }
            var baseName = "";
            var type = parameter.Type;
            if (type.IsObject)
            {
                baseName = type.EntityId.Name;
            }
            else if (type.IsList)
            {
                // A list of entity Customer gives the base name CustomerList.
                baseName = type.EntityId.Name + "List";
            }
            else if (type.IsEnumeration)
            {
                baseName = type.EnumerationId.Name;
            }
            else
            {
                // Other types fall back to the same generated base name that a new parameter gets.
                baseName = parameter.GetMicroflow().GetUniqueVariableName("Parameter", true);
            }
            uiName = parameter.GetMicroflow().GetUniqueVariableName(baseName, false);
        }

        public override bool OnOKPressed()
        {
            // Short-circuits: Rename runs only when the base validation succeeds, and its result
            // decides whether the dialog closes; the name is trimmed, so spaces typed around it
            // are dropped.
            return base.OnOKPressed() && parameter.Rename(ActionMode.CheckAndDo, uiName.Trim());
        }
    }
}
