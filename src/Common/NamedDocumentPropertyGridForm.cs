/*
 * Property grid spec for a named document that adds a "Common" group. The Name box only reads the
 * name, while the Documentation box reads and writes through a string editor. Title throws
 * NotSupportedException unless a subclass overrides it.
 */
namespace Zenranix.Modeler.Common {
	using Zenranix.Modeler.Utility;
	using Zenranix.Modeler.Utility.Forms;
	using Zenranix.Modeler.Utility.UIFramework.Forms;

	public class NamedDocumentPropertyGridForm<T> : DefaultGridSpec
		where T : NamedDocument {
		protected readonly T document;

		protected NamedDocumentPropertyGridForm(T document) {
			this.document = document;
		}

		public override string Title {
			get {
				// Prevent use of the default title
				throw new System.NotSupportedException();
			}
		}

		public override void CollectControls(IGroup grp, IUIFrameworkForm uiForm) {
			var commonGroup = grp.AddGroupBox("Common");
			commonGroup.AddTextBox("Name").Get(() => this.document.Name);
			commonGroup.AddTextBox("Documentation").Get(() => this.document.Documentation).Set(v => this.document.Documentation = v).SetEditorType(typeof(StringEditor));
		}
	}
}
