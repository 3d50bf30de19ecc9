/*
 * Describes the Open Project dialog, where the user chooses either a local project file or a Team
 * Server project and development line. The outcome is exposed through OpenProjectType,
 * LocalProjectFilePath, SprintrRevLocation and SprintrProjectDirectory. CollectControls builds
 * controls from the current field values, so the layout depends on the source type, whether the
 * trunk is empty and how many local checkouts of the chosen line appear in the settings' list of
 * existing projects. Choosing a project queries its lines and trunk state behind a progress
 * dialog, and choosing a line recomputes the matching checkouts. OnOKPressed checks the chosen
 * path before the base handling runs.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Controls;
using Zenranix.Modeler.Utility.UIFramework.Forms;
using Zenranix.Modeler.Utility.UIFramework.Specs;
using Zenranix.Modeler.VersionControl;

namespace Zenranix.Modeler.Main
{
	public class OpenProjectForm : DefaultFormSpec
	{
		// persistent data
		private ProjectDirectoryFormPart projectDirFormPart;
		/// <summary>
		/// Loaded once in the constructor; the checkouts found in SetBranch and OnOKPressed are
		/// filtered from this list.
		/// </summary>
		private readonly List<ProjectInfo> existingProjects;

		// input data
		private ProjectType projectType; // type of source/project (Sprintr/Local)
		private string localProjectFilePath; // the .mpr path we open
		public ISprintrProject sprintrProject; // the Sprintr project we open
		private bool isTrunkEmpty; // whether the trunk of the Sprintr project is empty
		private List<IRevLine> branches; // all the existing Sprintr branches
		private IRevLine line; // the branch to open
		private List<ProjectInfo> checkouts; // the existing local checkouts
		private ProjectInfo checkout; // the existing (then selected) checkout

		public OpenProjectForm(ISprintrProject sprintrProject = null)
		{
			existingProjects = ModelerGui.Instance.Settings.GetExistingProjects();

			// The dialog starts on the Team Server source. ResetUI clears the fields, and passing
			// a non-null project here triggers its remote queries at once.
			projectType = ProjectType.Sprintr;
			ResetUI();
			SetSprintrProject(sprintrProject);
		}

		public override string Title
		{
			get { return "Open Project"; }
		}

		public override string HelpPageName
		{
			get { return "Open+Project+Dialog"; }
		}

		private void ResetUI()
		{
			sprintrProject = null;
			// An empty string rather than null, so the IsNullOrEmpty check in OnOKPressed catches
			// a dialog in which no file was picked.
			localProjectFilePath = "";
			isTrunkEmpty = false;
			branches = new List<IRevLine>();
			line = null;
			checkouts = new List<ProjectInfo>();
			checkout = null;
		}

		public override void OnShown(IUIFrameworkForm form)
		{
			// Rebuilding on show makes the controls reflect the state set up in the constructor.
			form.RebuildContents();
		}

		public OpenProjectType OpenProjectType
		{
			get
			{
				// Local source gives Local. A Team Server project with an existing checkout also
				// gives Local, meaning that checkout is opened. Otherwise an empty trunk gives an
				// import and a non-empty trunk gives a checkout.
				return projectType == ProjectType.Local ? OpenProjectType.Local :
					(checkout != null ? OpenProjectType.Local :
					(isTrunkEmpty ? OpenProjectType.SprintrImport : OpenProjectType.SprintrCheckout));
			}
		}

		public string LocalProjectFilePath
		{
			// For a Team Server project this returns the selected checkout's file, which includes
			// one found by CheckForExistingCheckout.
			get { return projectType == ProjectType.Local ? localProjectFilePath : checkout.FilePath; }
		}

		public IRevLocation SprintrRevLocation
		{
			get { return sprintrProject.GetRevLocation(line); }
		}

		public string SprintrProjectDirectory
		{
			get { return projectDirFormPart.ProjectDirectory; }
		}

		public override void CollectControls(IGroup grp, IUIFrameworkForm uiForm)
		{
			var grpProject = grp.AddGroupBox("Project");

			// location
			grpProject.AddRadioButtonsEnum<ProjectType>("Location")
				.Get(() => projectType)
				.Set(v => SetProjectType(v, uiForm));

			// Controls are chosen from projectType at build time, which is why switching to Local
			// rebuilds the form.
			if (projectType == ProjectType.Sprintr)
			{
				// Sprintr
				CollectSprintrControls(grp, grpProject);
			}
			else
			{
				// Local
				grpProject.AddTextBoxAndButton("Project file", "Browse...", () => ShowOpenFileDialog(uiForm), readOnly: true)
					.Get(() => localProjectFilePath)
					.Target(Target.ShowMessagesInTooltip);
			}
		}

		private void SetProjectType(ProjectType _projectType, IUIFrameworkForm form)
		{
			// Switching to Local rebuilds the form and opens the file dialog straight away;
			// switching back only stores the value.
			projectType = _projectType;
			if (_projectType == ProjectType.Local)
			{
				form.RebuildContents();
				ShowOpenFileDialog(form);
			}
		}

		private void CollectSprintrControls(IGroup grp, GroupBoxSpec grpProject)
		{
			// team server project
			grpProject.AddChoiceControl(
				"Team Server project",
				ModelerGui.Instance.SprintrConnector.Projects,
				sp => sp.Name,
				new ComboBoxAndButtonEditController<ISprintrProject>(
					"Refresh",
					() => ModelerGui.Instance.SprintrConnector.RefreshProjects(showErrorDialog: true)))
				.Get(() => sprintrProject)
				.Set(v => SetSprintrProject(v))
				.Validate(() => sprintrProject == null ? new Validation(ValidationType.Error, "Please select a Team Server project.") : null);

			// The label explains an empty or unavailable project list; it is omitted when projects
			// are listed.
			var sprintrProjectsText = GetSprintrProjectsText();
			if (sprintrProjectsText != null)
			{
				grpProject.AddLabel(sprintrProjectsText).IndentControlMargin();
			}

			// line
			grpProject.AddComboBox("Development line", branches, b => b.Caption)
				.Get(() => line)
				.Set(SetBranch);

			// we still need to make a decision
			if (isTrunkEmpty)
			{
				grpProject.AddLabel(@"The Team Server project that you are opening has not been initialized yet. Click OK to continue and select your layout.");
			}

			// what to do
			if (sprintrProject != null && line != null && !isTrunkEmpty)
			{
				// The disk location group appears only once a project and line are chosen and the
				// trunk is not empty.
				var grpLocalDir = grp.AddGroupBox("Disk location");

				switch (checkouts.Count)
				{
					case 0:
						// no checkouts, select directory to check out to
						grpLocalDir.AddLabel("You do not have this project on disk yet. Please choose a directory where the project will be downloaded.");
						// With no checkout, SetBranch has created projectDirFormPart, so the
						// directory picker can be shown.
						projectDirFormPart.CollectControls(grpLocalDir);
						break;
					case 1:
						// 1 checkout, offer to open it
						grpLocalDir.AddLabel("You have this project on disk.");
						// Shows the folder of the single checkout that SetBranch selected.
						grpLocalDir.AddTextBox("Project directory")
							.Get(() => Path.GetDirectoryName(checkout.FilePath));
						break;
					default:
						// multiple checkouts, offer to open existing one
						grpLocalDir.AddLabel("You have multiple copies of this project on disk.");
						// With several checkouts, the radio buttons choose which one opens;
						// SetBranch preselects the first.
						grpLocalDir.AddRadioButtons("Project directory", checkouts, c => Path.GetDirectoryName(c.FilePath), horizontal: true)
							.Get(() => checkout)
							.Set(v => checkout = v);
						break;
				}
			}
		}

		private static string GetSprintrProjectsText()
		{
			// Checks run in order: sign-in first, then whether projects could be retrieved, then
			// whether the list is empty.
			if (!ModelerGui.Instance.MxIDConnector.IsUserSignedIn)
			{
				return "Please sign in to view your Team Server projects.";
			}

			if (!ModelerGui.Instance.SprintrConnector.CouldRetrieveSprintrProjects)
			{
				return "Could not retrieve your Team Server projects because you do not have a Zenranix account.";
			}

			if (ModelerGui.Instance.SprintrConnector.Projects.Count == 0)
			{
				return "It appears that you do not have any Team Server projects."
					+ "\r\n\r\n"
					+ "You can open a local project and upload it to the Team Server, create a new Team-Server-enabled project or join an existing one through the online Zenranix Platform.";
			}

			return null;
		}

		private bool SetSprintrProject(ISprintrProject newSprintrProject)
		{
			sprintrProject = newSprintrProject;
			if (sprintrProject == null)
			{
				return true;
			}
			// The trunk is set as the only line before the remote query, so the combo box and
			// checkout lookup still have a value if the query is cancelled or fails.
			isTrunkEmpty = false;

			// set default branch
			branches = new List<IRevLine> { RevLine.Trunk() };
			SetBranch(RevLine.Trunk());

			Dialogs.ProgressDo("Retrieving information...", () =>
			{
				var lines_res = sprintrProject.RetrieveLines();
				// On cancel or error, the method stops early, leaving the trunk-only list and
				// isTrunkEmpty false.
				if (lines_res.Cancelled || lines_res.ShowErrorDialog())
				{
					return;
				}
				branches = lines_res.Value;
				// An empty trunk directory on the server is what switches the dialog to the import
				// path.
				var isTrunkEmptyRes = SvnUtil.IsRemoteDirectoryEmpty(sprintrProject.GetRevLocation(RevLine.Trunk()).Url);
				if (isTrunkEmptyRes.Cancelled || isTrunkEmptyRes.ShowErrorDialog())
				{
					return;
				}
				isTrunkEmpty = isTrunkEmptyRes.Value;
			});
			return false;
		}

		private void SetBranch(IRevLine newBranch)
		{
			line = newBranch;
			// Finds the known local projects that are checkouts of this project and line.
			checkouts = existingProjects.FindAll(p => p.IsCheckoutOf(sprintrProject, line));
			checkout = checkouts.FirstOrDefault();
			// A directory part is created only when there is no checkout to open. For example,
			// project Shop with branch name Dev suggests a folder named Shop-Dev under the default
			// projects directory.
			projectDirFormPart = checkouts.Count == 0 ? new ProjectDirectoryFormPart("") : null;
			if (projectDirFormPart != null)
			{
				projectDirFormPart.SetSuggestedProjectName(sprintrProject.Name + "-" + line.BranchName);
			}
		}

		private void ShowOpenFileDialog(IUIFrameworkForm form)
		{
			using (var dlg = new OpenFileDialog())
			{
				dlg.Title = "Open Project";
				dlg.Filter = "Zenranix Project Files (*.mpr;*.mpk)|*.mpr;*.mpk|All Files (*.*)|*.*";
				dlg.RestoreDirectory = true;

				if (dlg.ShowDialog() == DialogResult.OK)
				{
					localProjectFilePath = dlg.FileName;
					// Commit pushes the new path into the form so the read-only text box shows it.
					form.Commit();
				}
			}
		}

		public override bool OnOKPressed()
		{
			if (projectType == ProjectType.Sprintr)
			{
				if (projectDirFormPart != null)
				{
					// When the chosen new directory already holds a checkout of this line,
					// BeforeCommit is skipped, since it would reject the directory as non-empty.
					if (!CheckForExistingCheckout() && !projectDirFormPart.BeforeCommit())
					{
						return false;
					}
				}
			}
			else
			{
				// The Local source needs a file picked through Browse, because the text box is
				// read-only.
				if (string.IsNullOrEmpty(localProjectFilePath))
				{
					Dialogs.Info("Please select a project file using the 'Browse...' button.");
					return false;
				}
			}
			return base.OnOKPressed();
		}

		private bool CheckForExistingCheckout()
		{
			// the dialog decided to check out to a new directory
			if (checkouts.Count == 0 && Directory.Exists(projectDirFormPart.ProjectDirectory))
			{
				// check if this directory already contains an mpr for this project
				var mprs = Directory.GetFiles(projectDirFormPart.ProjectDirectory, "*.mpr");
				// Exactly one .mpr file is required; zero or several leave the directory to
				// BeforeCommit's checks.
				if (mprs.Length == 1)
				{
					var info = new ProjectInfo(mprs[0]);
					if (info.IsCheckoutOf(sprintrProject, line))
					{
						// yes!
						// indicate that the directory is already ok
						checkout = info;
						return true;
					}
				}
			}
			return false;
		}
	}
}
