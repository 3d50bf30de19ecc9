/*
 * Shows a modal dialog of the SVN working-copy changes in the current project directory, with only
 * a Close button. The status check runs under a progress dialog, and the list and model-change
 * flag are handed to a shared form part that builds the controls.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using System.Collections.ObjectModel;
using SharpSvn;

namespace Zenranix.Modeler.VersionControl
{
	public class RevChangesOnDiskForm: FormObject
	{
		private readonly RevChangesOnDiskFormPart formPart;

		private RevChangesOnDiskForm(IEnumerable<SvnStatusEventArgs> statuses, bool hasModelChanges)
		{
			this.formPart = new RevChangesOnDiskFormPart(statuses, hasModelChanges);
		}

		public static void ShowDialog()
		{
			IProject project = ModelerGui.Instance.Project;
			Result<Collection<SvnStatusEventArgs>> statusResult = Dialogs.ProgressDo("Checking for changes...", () => SvnUtil.GetStatuses(project.ProjectDir, false));
			// Stops with no dialog when the user cancels the check, or when ShowErrorDialog
			// reports a failed result.
			if (statusResult.Cancelled || statusResult.ShowErrorDialog())
				return;
			// Model changes count as present when the project's revision status cache holds any
			// item.
			var form = new RevChangesOnDiskForm(statusResult.Value, project.RevStatusCache.Items.Count > 0);
			var config = new PropertiesFormConfig { CancelCaption = "Close", ShowOKButton = false };
			using (var propertiesForm = new FormsForm("Changes on Disk", form, config))
				propertiesForm.ShowDialog();
		}

		public override void CollectControls(FormSpec form)
		{
			// Control layout is left to the form part, with 400 passed along as its size argument.
			formPart.CollectControls(form, 400);
			
		}

	}
}
