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
            string second = server.SecondCopy();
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
            string second = server.SecondCopy();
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
        /// The Changes dock's document level shows the changes of a changed document (mine) and none once the project
        /// is closed.
        /// </summary>
        [Fact]
        public void ClosingTheProjectEmptiesTheDocumentLevelOfTheChangesDock()
        {
            server.Change("Colour", e => e.Values[0].Name = "Rot");
            server.Project.RevStatusCache.Refresh();
            var changes = ModelerGui.Instance.MainForm.RevStatusControl;
            server.Project.RevStatusCache.Items.OfType<ModifiedStatusItem>().Single().GoTo();
            var grid = TeamServer.Controls(changes.DocumentStatusControl).OfType<Grid>().Single();
            Assert.Equal(1, grid.RowCount);

            changes.DocumentStatusControl.ProjectClosed();

            Assert.Equal(0, grid.RowCount);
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
        /// Select… (the history form as picker), made, listed and deleted as the branch manager does; Team > Download
        /// lists it among the project's development lines and downloads the model of that revision.
        /// </summary>
        [Fact]
        public void ABranchLineIsMadeFromTheMainLineAtARevisionListedAndDeleted()
        {
            server.Change("Colour", e => e.Values[0].Name = "Rot");
            server.Commit("Red is Rot");
            var repository = new RevSprintrRepository(server.SprintrProject);
            server.Answer("Create Branch Line", form =>
            {
                TeamServer.Controls(form).OfType<RadioButton>().Single(r => r.Text == "Main line").Checked = true;
                form.BeginInvoke((Action)(() =>
                {
                    // The revision picker is modal: the click returns once it is closed.
                    TeamServer.Controls(form).OfType<Button>().First(b => b.Text == "Select...").PerformClick();
                    TeamServer.Controls(form).OfType<TextBox>().Last().Text = "fix";
                    TeamServer.Press(form, "OK");
                }));
            });
            server.Answer("Select Revision", form =>
            {
                var grid = TeamServer.Controls(form).OfType<Grid>().Single(g => g.DataGridView.RowCount > 1);
                grid.SelectObject(grid.DataGridView.Rows[1].Tag);
                TeamServer.Press(form, "OK");
            });
            var branchForm = new CreateBranchForm(server.SprintrProject);
            Assert.True(branchForm.ShowDialog());
            Assert.True(SvnUtil.Branch(branchForm.SourceUri, branchForm.SourceLogItem, branchForm.SourceDescription, branchForm.TargetLocation, branchForm.NewBranchName).Successful);
            Assert.Equal(new[] { "fix" }, SvnUtil.GetBranchesWithDate(repository).Value.Select(b => b.BranchName));

            string[] lines = null;
            server.Answer("Download Project from Team Server", form =>
            {
                var combos = TeamServer.Controls(form).OfType<ComboBox>().ToList();
                combos[0].SelectedIndex = 0;
                lines = combos[1].Items.Cast<string>().ToArray();
                combos[1].SelectedIndex = 1;
                TeamServer.Controls(form).OfType<TextBox>().Single().Text = server.Folder("Alpha-fix");
                TeamServer.Press(form, "OK");
            });
            server.Close();
            RevCheckouter.Checkout();
            Assert.Equal(new[] { "Main line", "Branch line 'fix'" }, lines);
            Assert.Equal(new[] { "Red", "Green" }, server.ValueNames("Colour"));

            Assert.True(SvnUtil.RemoteDelete(new Uri(server.SprintrProject.SvnLocation + RevLine.Branch("fix").RelativeUrl), "Deleted branch 'fix'.").Successful);
            Assert.Empty(SvnUtil.GetBranchesWithDate(repository).Value);
        }

        /// <summary>
        /// Team > Merge changes here, Port fix: the commit of a branch line, picked on the wizard's second page (which
        /// shows its revision picker), merged into the main line's model after the update the merge asks for.
        /// </summary>
        [Fact]
        public void APortedFixMergesTheBranchCommitIntoTheMainLine()
        {
            string trunk = server.Project.FilePath;
            var fix = CommitTinyOnAFixLine();
            server.Open(trunk);
            RevUpdater.Update(server.Project);
            // The update's backup of the project file is a change on disk that the merge warns about.
            server.Answer("Warning", form => TeamServer.Press(form, "Proceed"));
            bool pickerShown = false;
            server.Answer("Merge", form =>
            {
                TeamServer.Press(form, "Next >");
                form.BeginInvoke((Action)(() =>
                {
                    TeamServer.Controls(form).OfType<ComboBox>().Single().SelectedIndex = 0;
                    var select = TeamServer.Controls(form).OfType<Button>().Single(b => b.Text == "Select...");
                    var merge = TeamServer.Controls(form).OfType<Button>().Single(b => b.Text == "Merge");
                    pickerShown = select.RectangleToScreen(select.ClientRectangle).Bottom < merge.RectangleToScreen(merge.ClientRectangle).Top;
                    // The revision picker is modal: the click returns once it is closed.
                    select.PerformClick();
                    TeamServer.Press(form, "Merge");
                }));
            });
            server.Answer("Select Revision", form => TeamServer.Press(form, "OK"));

            RevMerger.Merge(server.Project, MergeType.Normal);

            Assert.True(pickerShown);
            Assert.Equal(new[] { "Tiny", "Large" }, server.ValueNames("Size"));
            Assert.Equal(server.Enumeration("Size").ID, server.Project.RevStatusCache.Items.Single().UnitID);
            Assert.Equal("Successfully merged revision " + SvnUtil.GetLog(fix.Url, 1, SharpSvn.SvnRevision.Head).Value[0].Revision +
                " of branch line 'fix' to " + server.Project.ProjectDir + ".", server.Messages.Last());
        }

        /// <summary>
        /// Port fix: a range picked under Multiple revisions, then One revision chosen again; only the start revision,
        /// the one the form shows, is merged.
        /// </summary>
        [Fact]
        public void APortedFixOfOneRevisionMergesNoRangePickedBefore()
        {
            string trunk = server.Project.FilePath;
            CommitTinyOnAFixLine();
            long tiny = SvnUtil.GetRevision(server.Project.FilePath);
            server.Change("Colour", e => e.Values[0].Name = "Rot");
            server.Commit("Fix: Rot");
            server.Open(trunk);
            RevUpdater.Update(server.Project);
            server.Answer("Warning", form => TeamServer.Press(form, "Proceed"));
            server.Answer("Merge", form =>
            {
                TeamServer.Press(form, "Next >");
                form.BeginInvoke((Action)(() =>
                {
                    TeamServer.Controls(form).OfType<ComboBox>().Single().SelectedIndex = 0;
                    TeamServer.Controls(form).OfType<RadioButton>().Single(r => r.Text == "Multiple revisions").Checked = true;
                    // Start: the older commit; end: the newest, selected when the picker opens. Each picker is modal.
                    server.Answer("Select Revision", start =>
                    {
                        var grid = TeamServer.Controls(start).OfType<Grid>().Single(g => g.DataGridView.RowCount > 1);
                        grid.SelectObject(grid.DataGridView.Rows[1].Tag);
                        TeamServer.Press(start, "OK");
                    });
                    TeamServer.Controls(form).OfType<Button>().First(b => b.Text == "Select...").PerformClick();
                    server.Answer("Select Revision", end => TeamServer.Press(end, "OK"));
                    TeamServer.Controls(form).OfType<Button>().Last(b => b.Text == "Select...").PerformClick();
                    TeamServer.Controls(form).OfType<RadioButton>().Single(r => r.Text == "One revision").Checked = true;
                    TeamServer.Press(form, "Merge");
                }));
            });

            RevMerger.Merge(server.Project, MergeType.Normal);

            Assert.Equal(new[] { "Tiny", "Large" }, server.ValueNames("Size"));
            Assert.Equal(new[] { "Red", "Green" }, server.ValueNames("Colour"));
            Assert.StartsWith("Successfully merged revision " + tiny + " of branch line 'fix'", server.Messages.Last());
        }

        /// <summary>
        /// Team > Reverse merge changes: the last commit, picked as start and end revision, taken back out of the model.
        /// </summary>
        [Fact]
        public void AReverseMergeTakesACommittedRevisionBack()
        {
            server.Change("Colour", e => e.Values[0].Name = "Rot");
            server.Commit("Red is Rot");
            RevUpdater.Update(server.Project);
            server.Answer("Warning", form => TeamServer.Press(form, "Proceed"));
            // The newest revision (selected when the picker opens) as start, then as end revision; each picker is
            // modal, so its click returns once it is closed.
            server.Answer("Revert Committed Changes", form => form.BeginInvoke((Action)(() =>
            {
                var selects = TeamServer.Controls(form).OfType<Button>().Where(b => b.Text == "Select...").ToList();
                selects.First().PerformClick();
                server.Answer("Select Revision", end => TeamServer.Press(end, "OK"));
                selects.Last().PerformClick();
                TeamServer.Press(form, "OK");
            })));
            server.Answer("Select Revision", start => TeamServer.Press(start, "OK"));

            RevMerger.Merge(server.Project, MergeType.Reversed);

            Assert.Equal(new[] { "Red", "Green" }, server.ValueNames("Colour"));
            Assert.Equal("Successfully reverted revision " + SvnUtil.GetRevision(server.Project.FilePath) + ".", server.Messages.Last());
        }

        /// <summary>
        /// Branches the main line to "fix", downloads that line and commits Size's first value renamed to Tiny on it, and returns that line.
        /// </summary>
        private RevLocation CommitTinyOnAFixLine()
        {
            var head = new RevLogItem(SvnUtil.GetLog(server.Trunk.Url, 1, SharpSvn.SvnRevision.Head).Value[0]);
            var fix = new RevLocation(server.Trunk.Repository, RevLine.Branch("fix"));
            SvnUtil.Branch(server.Trunk.Url, head, "the main line", fix, "fix");
            server.Download(fix, "Alpha-fix");
            server.Change("Size", e => e.Values[0].Name = "Tiny");
            server.Commit("Fix: Tiny");
            return fix;
        }

        private static void Task(ProjectStatusItem item, string task)
        {
            item.GetTasks().Single(t => t.Text == task).PerformClick();
        }
    }
}
