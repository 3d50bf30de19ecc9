using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Utility.Progress;
using Zenranix.Modeler.Common;

namespace Zenranix.Modeler.VersionControl.Status
{
	public class ModifiedStatusItem : UnitStatusItem
	{
		public ModifiedStatusItem(IStorageUnit unit) : base(unit) { }

		public override ProjectStatusKind Status { get { return ProjectStatusKind.Modified; } }

		public override bool CanRevertDocument()
		{
			return true;
		}

		public override void RevertDocument()
		{
			RevUtil.RevertChangedDocument(Unit);
		}

		public override void GoTo()
		{
			// This element-less location is applied before the base GoTo.
			if (unit is IDocument && !((IDocument)unit).HasModelEditor())
				new DocumentLocation((IDocument)unit, "").GoTo();
			base.GoTo(); // this ensures the document is opened (or already loaded), otherwise the ObjectStatusControl would not find the object (which is unloaded)
			// This runs after the document is loaded, so the detail view can resolve its elements.
			ModelerGui.Instance.MainForm.RevStatusControl.DocumentStatusControl.Init(this);
		}
	}
}
