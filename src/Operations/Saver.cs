using Zenranix.Modeler.Core;

namespace Zenranix.Modeler.Operations
{
	static class Saver
	{
		public static bool SaveProject(IProject project, string filePath, string progressMessage)
		{
			if (project == null)
				throw new System.ArgumentNullException("project");

			if (filePath == null)
				throw new System.ArgumentNullException("filePath");

			// Starts as success so a result is returned even if the progress callback never
			// assigns one.
			Utility.Result saveResult = Utility.Result.Success();

			Utility.Dialogs.ProgressDo(true, false, info =>
				{
					info.ReportMessage(progressMessage);
					saveResult = DoSave(project, filePath, info);
				});
			return saveResult.Successful;
		}

		public static Utility.Result DoSave(IProject project, string filePath, Utility.Progress.IProgressInfo info)
		{
			// Storage.Database.Create() relies on the current project of the application, this 
			// is set to the model to be saved to disk. After saving we restore the current project.
			IProject currentProject = ModelerGui.Instance.Project;
			// The project being saved temporarily becomes the application's current project,
			// because Database.Create reads it from there.
			ModelerGui.Instance.Project = project;

			try
			{
				Storage.Database.Create(filePath, project, info);
				return Utility.Result.Success();
			}
			catch (System.Exception exc)
			{
				// Only the exception message goes into the failure text; the exception is attached
				// for the details.
				return Utility.Result.Failure("An error occurred while saving the project: " + exc.Message).WithException(exc);
			}
			finally
			{
				// Restored in finally so a failed save never leaves the saved project as the
				// current one.
				ModelerGui.Instance.Project = currentProject;
			}
		}
	}
}
