using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Grids;
using Zenranix.Modeler.VersionControl;
using Zenranix.Modeler.VersionControl.Branches;
using Zenranix.Modeler.VersionControl.Status;

namespace Zenranix.Modeler.Tests.VersionControl
{
    /// <summary>
    /// The Team Server jobs through the program's version control (Rev*, SharpSvn's stand-in running Debian's svn)
    /// on a repository made with svnadmin: two working copies of one project, changed, committed and updated.
    /// </summary>
    public class TeamServerTests : System.IDisposable
    {
        private readonly TeamServer server = new TeamServer();

        public void Dispose()
        {
            server.Dispose();
        }

        /// <summary>
        /// A commit leaves the Changes dock empty (also for the microflow, whose base is the committed file loaded and
        /// saved again); an update merges the other working copy's commit into the model beside the local change,
        /// which stays the only change.
        /// </summary>
        [Fact]
        public void CommitThenUpdateMergesTheModel()
        {
            string first = server.Project.FilePath;
            server.Download(server.Trunk, "Alpha-2");
            string second = server.Project.FilePath;
            server.Open(first);
            server.Change("Colour", e => e.Values[0].Name = "Rot");
            Assert.True(server.Commit("Red is Rot"));
            Assert.Empty(server.Project.RevStatusCache.Items);

            server.Open(second);
            server.Change("Size", e => e.Values[1].Name = "Huge");
            RevUpdater.Update(server.Project);

            Assert.Equal(new[] { "Rot", "Green" }, server.ValueNames("Colour"));
            Assert.Equal(new[] { "Small", "Huge" }, server.ValueNames("Size"));
            var change = server.Project.RevStatusCache.Items.Single();
            Assert.Equal(ProjectStatusKind.Modified, change.Status);
            Assert.Equal(server.Enumeration("Size").ID, change.UnitID);
            Assert.Equal(new[] { "The project was updated." }, server.Messages);
        }

        /// <summary>
        /// The same value renamed in two working copies: the update shows each enumeration as conflicted in the
        /// Changes dock; its tasks resolve one with mine and the other with theirs, and then the project file is no
        /// longer conflicted.
        /// </summary>
        [Fact]
        public void ConflictsAreResolvedWithMineAndWithTheirs()
        {
            string first = server.Project.FilePath;
            server.Download(server.Trunk, "Alpha-2");
            string second = server.Project.FilePath;
            server.Open(first);
            server.Change("Colour", e => e.Values[0].Name = "Rot");
            server.Change("Size", e => e.Values[0].Name = "Klein");
            server.Commit("German");
            server.Open(second);
            server.Change("Colour", e => e.Values[0].Name = "Rouge");
            server.Change("Size", e => e.Values[0].Name = "Petit");
            RevUpdater.Update(server.Project);

            var conflicts = server.Project.RevStatusCache.Items.OfType<ContentsConflictStatusItem>().ToList();
            Assert.Equal(new[] { "Colour", "Size" }, conflicts.Select(c => c.ItemText).OrderBy(n => n));
            server.Answer("Warning", form => TeamServer.Press(form, "Yes"));
            Task(conflicts.Single(c => c.ItemText == "Colour"), "Resolve conflict using mine");
            Task(conflicts.Single(c => c.ItemText == "Size"), "Resolve conflict using theirs");

            Assert.Equal(new[] { "Rouge", "Green" }, server.ValueNames("Colour"));
            Assert.Equal(new[] { "Klein", "Large" }, server.ValueNames("Size"));
            Assert.False(server.Project.RevStatusCache.HasConflicts());
            string mine, theirs;
            Assert.False(SvnUtil.GetConflictedFilePaths(server.Project.FilePath, out mine, out theirs));
        }

        /// <summary>
        /// Team > History: the form's grid has the commits, newest first, when the form is made; the newest is selected
        /// and its message shown, and the form closes.
        /// </summary>
        [Fact]
        public void HistoryShowsTheNewestCommitSelected()
        {
            server.Change("Colour", e => e.Values[0].Name = "Rot");
            server.Commit("Red is Rot");

            new RevHistoryForm().Show();
            var form = Application.OpenForms.OfType<FormsForm>().Single(f => f.Text == "History");
            Application.DoEvents();
            var history = (RevHistoryForm)form.FormObject;
            var messages = TeamServer.Controls(form).OfType<TextBox>().Where(b => b.Multiline).Select(b => b.Text).ToList();
            form.Close();

            Assert.Equal("Red is Rot", history.SelectedLogItem.UserMessage);
            Assert.Equal(SvnUtil.GetRevision(server.Project.FilePath), history.SelectedLogItem.Revision);
            Assert.Contains("Red is Rot", messages);
        }

        /// <summary>
        /// Manage branch lines > New: a branch line of the main line at the revision before the last, picked with
        /// Select… (the history form as picker), made, listed and deleted as the branch manager does; downloaded, the
        /// branch line has the model of that revision.
        /// </summary>
        [Fact]
        public void ABranchLineIsMadeFromTheMainLineAtARevisionListedAndDeleted()
        {
            server.Change("Colour", e => e.Values[0].Name = "Rot");
            server.Commit("Red is Rot");
            var sprintrProject = new Sprintr.SprintrProject("alpha", "Alpha", "", true, server.Root.ToString(), "", false);
            var repository = new RevSprintrRepository(sprintrProject);
            Form create = null;
            server.Answer("Create Branch Line", form =>
            {
                create = form;
                TeamServer.Controls(form).OfType<RadioButton>().Single(r => r.Text == "Main line").Checked = true;
                TeamServer.Press(form, "Select...");
            });
            server.Answer("Select Revision", form =>
            {
                var grid = TeamServer.Controls(form).OfType<Grid>().Single(g => g.DataGridView.RowCount > 1);
                grid.SelectObject(grid.DataGridView.Rows[1].Tag);
                TeamServer.Press(form, "OK");
                create.BeginInvoke((Action)(() =>
                {
                    TeamServer.Controls(create).OfType<TextBox>().Last().Text = "fix";
                    TeamServer.Press(create, "OK");
                }));
            });
            var branchForm = new CreateBranchForm(sprintrProject);

            Assert.True(branchForm.ShowDialog());
            Assert.True(SvnUtil.Branch(branchForm.SourceUri, branchForm.SourceLogItem, branchForm.SourceDescription, branchForm.TargetLocation, branchForm.NewBranchName).Successful);
            Assert.Equal(new[] { "fix" }, SvnUtil.GetBranchesWithDate(repository).Value.Select(b => b.BranchName));
            server.Download(branchForm.TargetLocation, "Alpha-fix");
            Assert.Equal(new[] { "Red", "Green" }, server.ValueNames("Colour"));
            Assert.True(SvnUtil.RemoteDelete(new Uri(sprintrProject.SvnLocation + RevLine.Branch("fix").RelativeUrl), "Deleted branch 'fix'.").Successful);
            Assert.Empty(SvnUtil.GetBranchesWithDate(repository).Value);
        }

        private static void Task(ProjectStatusItem item, string task)
        {
            item.GetTasks().Single(t => t.Text == task).PerformClick();
        }
    }
}
