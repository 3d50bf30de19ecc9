using System.Collections.Generic;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Common.DataTypes;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.JavaActions
{
    /// <summary>
    /// The properties of a Java action, shown in the modal properties editor: name, documentation,
    /// return type and the parameter list. The name is held aside and applied in BeforeCommit,
    /// through the checked rename; the parameters are edited in place in the action's list.
    /// </summary>
    public class JavaActionEditor : OldDocumentObjectForm<JavaAction>
    {
        private string newName;

        public JavaActionEditor(JavaAction javaAction)
            : base(javaAction)
        {
            newName = javaAction.Name;
        }

        public override void CollectControls(FormSpec form)
        {
            var commonGroup = form.AddGroupBox("Common");
            commonGroup.AddTextBox("Name")
                .Get(() => newName)
                .Set(v => newName = v);

            // The documentation is written into the generated Java file as a comment.
            commonGroup.AddMultilineTextBox("Documentation", 5)
                .Get(() => Element.Documentation)
                .Set(v => Element.Documentation = v)
                .Validate(() => JavaAction.IsValidJavaComment(Element.Documentation ?? "")
                    ? null
                    : Validation.BlockingError("Documentation contains illegal characters."));

            var returnTypeGroup = form.AddGroupBox("Return type");
            returnTypeGroup.AddFormControl("Type", new DataTypeEditController(Element.GetFolderBase(), new List<DataTypeKind>(JavaAction.ALLOWED_RETURN_TYPES)))
                .Get(() => Element.ReturnType)
                .Set(v => Element.ReturnType = v);

            var parametersGroup = form.AddGroupBox("Parameters");
            parametersGroup.AddFormControl("Parameters", new ParametersEditController(Element))
                .Get(() => Element.Parameters)
                .Set(v => { })
                .ShowLabel(false)
                .Resizable();
        }

        public override bool BeforeCommit()
        {
            // A name that fails the check keeps the form from committing.
            return Element.Rename(ActionMode.CheckAndDo, newName);
        }

        /// <summary>
        /// Shows the action's parameter list in a JavaActionParametersControl, which adds, edits,
        /// deletes and moves parameters in that list directly.
        /// </summary>
        private sealed class ParametersEditController : NormalEditController<List<JavaActionParameter>>
        {
            private readonly JavaAction javaAction;
            private JavaActionParametersControl control;

            public ParametersEditController(JavaAction javaAction)
                : base(false)
            {
                this.javaAction = javaAction;
            }

            public override bool IsResizable
            {
                get { return true; }
            }

            protected override Control CreateEditControl()
            {
                control = new JavaActionParametersControl { Height = 200 };
                control.Init(javaAction, Property.GetValue());
                return control;
            }

            protected override void UpdateEditControl()
            {
                control.Enabled = Property.IsEditable;
            }

            public override bool Equals(object obj)
            {
                var other = obj as ParametersEditController;
                return other != null && other.javaAction == javaAction;
            }

            public override int GetHashCode()
            {
                return javaAction.GetHashCode();
            }
        }
    }
}
