/*
 * Supplies the project directory field for project dialogs. It proposes a unique folder under the
 * default projects directory until the user edits the field, validates the entered path, and in
 * BeforeCommit checks or creates the folder, then stores its parent as the new default projects
 * directory.
 */
using System;
using System.IO;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.VersionControl;

namespace Zenranix.Modeler.Main
{
	public class ProjectDirectoryFormPart
	{
		// persistent data
		private readonly string defaultProjectsDir;
		/// <summary>
		/// Becomes true once the user edits the field, so later suggestions no longer overwrite the
		/// user's choice.
		/// </summary>
		private bool userChanged;

		public ProjectDirectoryFormPart(string suggestedProjectName)
		{
			defaultProjectsDir = ModelerGui.Instance.Settings.DefaultProjectsDirectory;
			userChanged = false;
			SetSuggestedProjectName(suggestedProjectName);
		}

		public String ProjectDirectory { get; set; }

		public void SetSuggestedProjectName(string suggestedProjectName)
		{
			// Without a default projects directory no suggestion is made, and ProjectDirectory
			// keeps its current value, null at first.
			if (!userChanged && defaultProjectsDir != null)
			{
				ProjectDirectory = ProjectCreator.GetUniqueProjectDirectory(defaultProjectsDir, suggestedProjectName);
			}
		}

		public void CollectControls(IGroup container)
		{
			container.AddFormControl(
					"Project directory", 
					new DirectoryPickerEditController("Please select the project directory.", ModelerGui.Instance.Settings.DefaultProjectsDirectory, true))
				.Get(() => ProjectDirectory)
				.Set(v =>
				{
					ProjectDirectory = v;
					userChanged = true;
				})
				.Validate(() => 
				{
					// note ProjectDirectory, not Text - because of the get lambda
					if (ProjectDirectory == null || ProjectDirectory.Trim() == "")
					{
						return new Validation(ValidationType.Error, "The project directory cannot be empty.");
					}
					// The trimmed value is checked, so surrounding spaces do not make a path
					// invalid.
					if (!ProjectDirectory.Trim().IsValidPath())
					{
						return new Validation(ValidationType.Error, "The project directory is not a valid path.");
					}
					return null;
				});
			container.AddLabel("The project directory is the directory where the project file (.mpr) and related files such as Java actions and widgets are stored.")
				.IndentControlMargin();
		}

		public bool BeforeCommit()
		{
			var result = true;

			if (Directory.Exists(ProjectDirectory))
			{
				// An existing directory must be empty; the version-control check is reached only
				// for an empty directory.
				if (Directory.GetFileSystemEntries(ProjectDirectory).Length != 0)
				{
					Dialogs.Error("The directory '" + ProjectDirectory + "' is not empty. Please select an empty directory.");
					result = false;
				}
				else if (SvnUtil.IsVersioned(ProjectDirectory))
				{
					Dialogs.Error("The directory '" + ProjectDirectory + "' is under version control. Please select another directory.");
					result = false;
				}
			}
			else
			{
				try
				{
					// A missing directory is created here, so the caller can rely on it existing
					// when the method returns true.
					Directory.CreateDirectory(ProjectDirectory);
				}
				catch (Exception exception)
				{
					Dialogs.Error("The directory '" + ProjectDirectory + "' could not be created.", exception.ToString());
					result = false;
				}
			}

			if (result)
			{
				// For example, C:\Projects\Shop stores C:\Projects as the default for later
				// suggestions.
				ModelerGui.Instance.Settings.DefaultProjectsDirectory = Path.GetDirectoryName(ProjectDirectory);
			}

			return result;
		}
	}
}
