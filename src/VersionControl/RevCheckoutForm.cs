/*
 * Form for checking out a Team Server project: the user picks a project, a development line and a
 * local project directory. An optional starting location preselects its line and, for Team Server
 * locations, its project, then loads that project's lines. Choosing a project resets the line to
 * trunk, reloads the lines and suggests a directory name. CheckoutLocation is built from the
 * chosen project and line. BeforeCommit defers to the directory part.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.VersionControl
{
	public class RevCheckoutForm : FormObject
	{
		private readonly ProjectDirectoryFormPart projectDirFormPart;

		private ISprintrProject sprintrProject;
		private List<IRevLine> branches = new List<IRevLine>();
		private IRevLine branch;

		/// <summary>
		/// A null location leaves the project, the line and the suggested name empty.
		/// </summary>
		public RevCheckoutForm(RevLocation location = null)
		{
			projectDirFormPart = new ProjectDirectoryFormPart(location == null
			                                          	? ""
			                                          	: location.GetSuggestedProjectName());
			sprintrProject = null;
			branch = null;
			if (location != null)
			{
				branch = location.Line;
				if (location.IsSprintrProject())
				{
					sprintrProject = location.GetSprintrProject();
					RefreshBranches();
				}
			}
		}

		public IRevLocation CheckoutLocation
		{
			// Needs a selected project. The project choice reports a validation error while
			// sprintrProject is null.
			get { return sprintrProject.GetRevLocation(branch); }
		}

		public String ProjectDirectory
		{
			get { return projectDirFormPart.ProjectDirectory; }
		}

		private void RefreshBranches()
		{
			// The list is reset first, so a cancelled or failed retrieval leaves no lines from an
			// earlier project.
			branches = new List<IRevLine>();

			if (sprintrProject != null)
			{
				var result = Dialogs.ProgressDo("Retrieving development lines...", () => sprintrProject.RetrieveLines());

				// branches is replaced only when the retrieval was not cancelled and
				// ShowErrorDialog returns false. Otherwise it stays empty.
				if (!result.Cancelled && !result.ShowErrorDialog())
					branches = result.Value;
			}
		}

		public override void CollectControls(FormSpec form)
		{
			var remoteGroup = form.AddGroupBox("Remote location");
			remoteGroup.AddChoiceControl("Team Server project",
			                             ModelerGui.Instance.SprintrConnector.Projects,
			                             sp => sp.Name,
			                             new ComboBoxAndButtonEditController<ISprintrProject>("Refresh",
			                                                                                  () =>
			                                                                                  ModelerGui.Instance.SprintrConnector.
			                                                                                  	RefreshProjects(true)))
				.Get(() => sprintrProject)
				.Set(sp =>
				     	{
				     		sprintrProject = sp;
				     		// Clearing the selection keeps the previous line and suggested name
				     		// and skips the refresh.
				     		if (sprintrProject == null)
				     			return;
				     		branch = RevLine.Trunk();
				     		RefreshBranches();
				     		// The suggestion joins project name and branch name with a hyphen. For
				     		// example, project "Shop" with branch name "Release1" gives
				     		// "Shop-Release1".
				     		projectDirFormPart.SetSuggestedProjectName(sprintrProject.Name + "-" + branch.BranchName);
				     	})
				.Validate(() => sprintrProject == null ? new Validation(ValidationType.Error, "Please select a Team Server project.") : null);
			remoteGroup.AddComboBox("Development line",
			                              branches,
			                              b => b.Caption)
				.Get(() => branch)
				.Set(v =>
				     	{
				     		branch = v;
				     		projectDirFormPart.SetSuggestedProjectName(sprintrProject.Name + "-" + branch.BranchName);
				     	});

			var diskGroup = form.AddGroupBox("Disk location");
			projectDirFormPart.CollectControls(diskGroup);
		}

		public override bool BeforeCommit()
		{
			return projectDirFormPart.BeforeCommit();
		}
	}
}
