using System;
using System.IO;
using System.Linq;
using Ionic.Zip;
using Xunit;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Tests.Forms;
using Zenranix.Modeler.Tests.Main;
using Zenranix.Modeler.Tests.Model;
using User = Zenranix.Modeler.Tests.Forms.User;

namespace Zenranix.Modeler.Tests.VersionControl
{
    public class DataSnapshotTests : IDisposable
    {
        private readonly string projectDir = Path.Combine(Path.GetTempPath(), "snapshot-tests-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(projectDir, true);
        }

        private string[] Snapshot()
        {
            using (var zip = ZipFile.Read(Path.Combine(projectDir, "data-snapshot.zip")))
                return zip.EntryFileNames.Where(n => !n.EndsWith("/")).OrderBy(n => n).ToArray();
        }

        /// <summary>
        /// Team > Add snapshot of data: without a data folder in the deployment it says so; then
        /// data-snapshot.zip holds the deployment's data folder and a commit is offered (declined
        /// here); a second snapshot asks before it overwrites the first and keeps it on No.
        /// </summary>
        [Fact]
        public void TheSnapshotHoldsTheDataFolderAndASecondOneAsksBeforeItOverwrites()
        {
            ModelerCoreFixture.Start();
            var data = Path.Combine(projectDir, "deployment", "data");
            Directory.CreateDirectory(projectDir);
            using (var host = new GuiHost(new Project { FilePath = Path.Combine(projectDir, "Shop.mpr") }))
            using (var user = new User()
                .Note("Error", "OK")
                .Note("Information", "No")
                .Note("Warning", "No")
                .Note("Warning", "Yes")
                .Note("Information", "No"))
            {
                host.Gui.MenuTeamAddDataSnapshot();
                Directory.CreateDirectory(Path.Combine(data, "database"));
                Directory.CreateDirectory(Path.Combine(data, "files"));
                File.WriteAllText(Path.Combine(data, "database", "default.script"), "CREATE TABLE customer");
                File.WriteAllText(Path.Combine(data, "files", "a.txt"), "first");
                host.Gui.MenuTeamAddDataSnapshot();
                Assert.Equal(new[] { "data/database/default.script", "data/files/a.txt" }, Snapshot());

                File.WriteAllText(Path.Combine(data, "files", "b.txt"), "second");
                host.Gui.MenuTeamAddDataSnapshot();
                Assert.Equal(new[] { "data/database/default.script", "data/files/a.txt" }, Snapshot());
                host.Gui.MenuTeamAddDataSnapshot();
                Assert.Equal(new[] { "data/database/default.script", "data/files/a.txt", "data/files/b.txt" }, Snapshot());

                Assert.Equal(new[]
                {
                    "There is no data yet. Run and use your application to create data.",
                    "The snapshot has been created. Do you want to commit now?",
                    "There is already a data snapshot. Do you want to overwrite it?",
                    "There is already a data snapshot. Do you want to overwrite it?",
                    "The snapshot has been created. Do you want to commit now?"
                }, user.Messages);
            }
        }
    }
}
