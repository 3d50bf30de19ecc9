/*
 * Zips the project's deployment/data folder into data-snapshot.zip in the project directory, then
 * offers to commit. It stops with an error message when the data folder is missing, and asks
 * before overwriting an existing snapshot.
 */
using System.IO;
using System.Windows.Forms;
using Ionic.Zip;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.VersionControl
{
  internal static class RevSnapshotter
  {
    private const string SNAPSHOT_FILE_NAME = "data-snapshot.zip";

    public static string GetSnapshotFilePath(IProject project)
    {
      return Path.Combine(project.ProjectDir, SNAPSHOT_FILE_NAME);
    }

    public static void Run(IProject project)      
    {
      var dataDir = Path.Combine(project.ProjectDir, "deployment", "data");
      if (!Directory.Exists(dataDir))
      {
        Dialogs.Error("There is no data yet. Run and use your application to create data.");
        return;
      }

      var snapshotFilePath = GetSnapshotFilePath(project);
      if (File.Exists(snapshotFilePath))
      {
        if (!Dialogs.AskWarning("There is already a data snapshot. Do you want to overwrite it?"))
          return;
      }

      using (var zip = new ZipFile())
      {
        // Entries sit under a "data" folder inside the archive, whatever the source path on disk.
        zip.AddDirectory(dataDir, "data");
        zip.Save(snapshotFilePath);
      }

      if (Dialogs.AskInfo("The snapshot has been created. Do you want to commit now?"))
      {
        new RevCommitter(project, false, "").Commit();
      }
    }
  }
}
