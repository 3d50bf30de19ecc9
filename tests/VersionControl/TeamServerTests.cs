using System.Linq;
using Xunit;
using Zenranix.Modeler.VersionControl;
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
    }
}
