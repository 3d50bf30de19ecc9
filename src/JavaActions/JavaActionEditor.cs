using System.Collections.Generic;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Common.DataTypes;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.JavaActions
{
	/// <summary>
	/// The properties of a Java action in its modal editor: name and documentation, the parameters
	/// (added and edited through JavaActionParameterForm) and the return type.
	/// </summary>
	public class JavaActionEditor : OldDocumentObjectForm<JavaAction>
	{
		private string newName;

		public JavaActionEditor(JavaAction javaAction)
			: base(javaAction)
		{
			// The name is held aside and only applied in BeforeCommit, through the checked rename.
			newName = javaAction.Name;
		}

		public override void CollectControls(FormSpec form)
		{
			var commonGroup = form.AddGroupBox("Common");
			commonGroup.AddTextBox("Name")
				.Get(() => newName)
				.Set(v => newName = v);
			commonGroup.AddMultilineTextBox("Documentation", 5)
				.Get(() => Element.Documentation)
				.Set(v => Element.Documentation = v);

			var parametersGroup = form.AddGroupBox("Parameters");
			parametersGroup.AddFormControl("Parameters", new ParametersEditController(Element))
				.Get(() => Element.Parameters);

			var returnGroup = form.AddGroupBox("Return type");
			returnGroup.AddFormControl("Type", new DataTypeEditController(Element.GetFolderBase(), JavaAction.ALLOWED_RETURN_TYPES))
				.Get(() => Element.ReturnType)
				.Set(v => Element.ReturnType = v);
		}

		public override bool BeforeCommit()
		{
			// A name that fails the check keeps the form from committing.
			return Element.Rename(ActionMode.CheckAndDo, newName);
		}

		/// <summary>
		/// Hosts the parameters grid, which changes the action's parameter list itself.
		/// </summary>
		private sealed class ParametersEditController : NormalEditController<List<JavaActionParameter>>
		{
			private readonly JavaAction javaAction;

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
				var control = new JavaActionParametersControl();
				control.Init(javaAction, javaAction.Parameters);
				return control;
			}

			protected override void UpdateEditControl()
			{
			}
		}
	}
}
