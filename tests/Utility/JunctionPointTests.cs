/*
 * Creates directory links under a temporary root of its own and checks JunctionPoint. Exists tells
 * a link from an ordinary folder, GetTarget gives the full target path, files read through the
 * link come from the target, and Create refuses an existing link unless overwrite is true. The
 * constructor makes the root, and Dispose deletes it recursively after the test.
 */
using System;
using System.IO;
using Xunit;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Tests.Utility
{
    public class JunctionPointTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "junction-" + Guid.NewGuid().ToString("N"));

        public JunctionPointTests()
        {
            Directory.CreateDirectory(root);
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        // The link shows the project's files; it is only replaced when overwrite is asked, and
        // replacing it leaves the old target alone.
        [Fact]
        public void ALinkPointsToItsTargetAndIsReplacedOnlyWhenAsked()
        {
            var project1 = Directory.CreateDirectory(Path.Combine(root, "project1")).FullName;
            var project2 = Directory.CreateDirectory(Path.Combine(root, "project2")).FullName;
            File.WriteAllText(Path.Combine(project1, "App.mpr"), "1");
            var link = Path.Combine(root, "link");

            // An ordinary directory is not a link.
            Assert.False(JunctionPoint.Exists(project1));
            JunctionPoint.Create(link, project1, false);
            Assert.True(JunctionPoint.Exists(link));
            Assert.Equal(project1, JunctionPoint.GetTarget(link));
            // The file is read through the link, so its content comes from project1.
            Assert.Equal("1", File.ReadAllText(Path.Combine(link, "App.mpr")));

            // With overwrite false, an existing link makes Create throw; with true, the link is
            // replaced.
            Assert.Throws<IOException>(() => JunctionPoint.Create(link, project2, false));
            JunctionPoint.Create(link, project2, true);
            Assert.Equal(project2, JunctionPoint.GetTarget(link));
            // Replacing the link leaves the old target's files in place.
            Assert.True(File.Exists(Path.Combine(project1, "App.mpr")));
        }
    }
}
