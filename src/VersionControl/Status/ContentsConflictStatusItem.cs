/*
 * Status entry for a unit whose contents conflict with the repository. It builds a detail message
 * that names the kind of unit. It navigates to the unit and then shows this item in the document
 * status control. After the inherited tasks, it adds two resolutions: keep the local version by
 * marking the conflict resolved, or take the repository version through RevUtil.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using SharpSvn;
using System.Windows.Forms;
using System.Drawing;
using Zenranix.Modeler.Storage.Mpr;

namespace Zenranix.Modeler.VersionControl.Status
{
	public class ContentsConflictStatusItem : ConflictStatusItem
	{
		private static readonly Bitmap useMineIcon = Resources.page_white_tick;
		private static readonly Bitmap useHeadIcon = Resources.RevResolveUsingHead;

		public ContentsConflictStatusItem(IStorageUnit unit)
			: base(unit)
		{
		}

		public override ProjectStatusKind Status
		{
			get { return ProjectStatusKind.ContentsConflicted; }
		}

		public override string Details
		{
			get
			{
				// Modules are tested before folders, and any other unit is described as a
				// document.
				string what = unit is Module ? "module" : (unit is Folder ? "folder" : "document");
				return "You made changes to this " + what + " that conflict with the repository.";
			}
		}

		public override void GoTo()
		{
			// Non-documents and documents with a model editor use the inherited project location.
			// Other documents are opened through a DocumentLocation with an empty second argument.
			IDocument document = unit as IDocument;
			if (document == null || DocumentUtil.HasModelEditor(document))
			{
				base.GoTo();
			}
			else
			{
				new DocumentLocation(document, "").GoTo();
			}

			// Runs after either branch, so the status control shows this item whichever way
			// navigation went.
			ModelerGui.Instance.MainForm.RevStatusControl.DocumentStatusControl.Init(this);
		}

		public override IEnumerable<ToolStripItem> GetTasks()
		{
			foreach (ToolStripItem item in base.GetTasks())
			{
				yield return item;
			}

			yield return new ToolStripMenuItem("Resolve conflict using mine", useMineIcon,
				delegate
				{
					MarkAsResolved();
				});

			yield return new ToolStripMenuItem("Resolve conflict using theirs", useHeadIcon,
				delegate
				{
					RevUtil.ResolveUsingHead(Unit);
				}){Enabled = true};
		}
	}
}
