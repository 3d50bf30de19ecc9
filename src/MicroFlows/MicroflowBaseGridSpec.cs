/*
 * Property grid for microflow-like documents. After the base controls it adds a Usage, an Output
 * and a Security group. The return type appears as text with a selector button, and
 * AddSecurityControls is the virtual hook subclasses extend to add security settings.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.MicroFlows.Actions;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.MicroFlows
{
	internal class MicroflowBaseGridSpec<T> : Common.NamedDocumentPropertyGridForm<T> where T : MicroflowBase
	{
		protected MicroflowBaseGridSpec(T document)
			: base(document)
		{
		}

		public override void CollectControls(Utility.Forms.IGroup grp, IUIFrameworkForm uiForm)
		{
			base.CollectControls(grp, uiForm);
			var usageGrp = grp.AddGroupBox("Usage");
			usageGrp
				.AddRadioButtonsBool("Mark as used")
				.Get(() => document.MarkAsUsed)
				.Set(v => document.MarkAsUsed = v)
				.DefaultValue(false);
			var outputGrp = grp.AddGroupBox("Output");
			outputGrp
				.AddTextBoxAndButtonSelector("Return type", SelectReturnType)
				.Get(() => "{0}".F(document.ReturnType));

			var securityGrp = grp.AddGroupBox("Security");
			AddSecurityControls(securityGrp);

		}

		/// <summary>
		/// Subclasses call this base first to keep the entity access switch, then append their own
		/// controls.
		/// </summary>
		protected virtual void AddSecurityControls(Utility.Forms.GroupBoxSpec securityGrp)
		{
			securityGrp
				.AddRadioButtonsBool("Apply entity access")
				.Get(() => document.ApplyEntityAccess)
				.Set((v) => document.ApplyEntityAccess = v)
				.DefaultValue(false);
		}

		/// <summary>
		/// Opens a data type dialog limited to the document's allowed return types. The return type
		/// is overwritten only when the dialog closes with OK, and the dialog is disposed either
		/// way.
		/// </summary>
		private void SelectReturnType()
		{
			using (var dataTypeForm = new Common.DataTypeForm(document.GetFolderBase(), document.ReturnType, new List<Common.DataTypeKind>(document.GetAllowedReturnTypes())))
			{
				dataTypeForm.Text = "Set Return Type";
				if (dataTypeForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					document.ReturnType = dataTypeForm.GetDataType();
				}
			}
		}
	}
}
