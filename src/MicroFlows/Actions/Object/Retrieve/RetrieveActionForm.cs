/*
 * Dialog for a retrieve action. It keeps one association source and one database source, and a
 * pair of radio buttons switches Element.RetrieveSource between them. The output group carries the
 * variable-name part, which is prepared in OnOKPressed before the base handling.
 */
using System;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve {
	public class RetrieveActionForm : MicroflowActionForm<RetrieveAction> {
		private readonly AssociationRetrieveSource associationRetrieve;
		private readonly DatabaseRetrieveSource databaseRetrieve;
		private readonly VariableSourceFormPart variableSourceFormPart;

		public RetrieveActionForm(RetrieveAction retrieveAction) : base(retrieveAction) {
			variableSourceFormPart = VariableSourceFormPart.New(retrieveAction, () => true, () => Element.VariableDataType, "", true);
			// The current source is reused and the other kind is created new; for a database
			// source, associationRetrieve is fresh and databaseRetrieve is the existing object.
			associationRetrieve = Element.RetrieveSource as AssociationRetrieveSource ?? new AssociationRetrieveSource(Element);
			databaseRetrieve = Element.RetrieveSource as DatabaseRetrieveSource ?? new DatabaseRetrieveSource(Element);
		}

		public override int ControlMargin {
			get { return 64; }
		}
		
		public override int Width {
			get { return 700; }
		}

		protected override void CollectActionControls(Utility.Forms.IGroup form) {
			var retrieveGroup = form.AddGroupBox("Retrieve");
			
			// Labels come from each source's Type(), and choosing one assigns that same object, so
			// switching back keeps its settings.
			retrieveGroup.AddRadioButtons("Source", ListUtil.New<RetrieveSource>(associationRetrieve, databaseRetrieve), s => s.Type())
				.Get(() => Element.RetrieveSource)
				.Set(v => Element.RetrieveSource = v);

			// Controls are collected only for the source that is current when this runs.
			Element.RetrieveSource.CollectControls(form, retrieveGroup);
		}

		protected override void CollectOutputControls(Utility.Forms.IGroup outputGroup) {
			variableSourceFormPart.CollectControls(outputGroup);
			base.CollectOutputControls(outputGroup);
		}

		public override bool OnOKPressed() {
			// BeforeCommit runs before the base OK handling, whose result is returned.
			variableSourceFormPart.BeforeCommit();
			return base.OnOKPressed();
		}
	}
}
