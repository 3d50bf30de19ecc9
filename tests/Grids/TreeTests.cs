using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Utility.Trees;

namespace Zenranix.Modeler.Tests.Grids
{
    public class TreeTests
    {
        /// <summary>
        /// A lazy node makes its children only when needed: selecting an object below it does so;
        /// after a rebuild without that object nothing stays selected.
        /// </summary>
        [Fact]
        public void SelectingAnObjectBelowALazyNodeMakesItsChildren()
        {
            int made = 0;
            using (var form = new Form())
            {
                var tree = new Tree { Dock = DockStyle.Fill };
                form.Controls.Add(tree);
                form.Show();
                var root = new Node("module", "Module", null);
                var folder = new Node("folder", "Folder", null);
                // Counts the factory's calls, so the test can tell when the children are made and
                // how often.
                folder.MakeLazy(() => { made++; return new List<Node> { new Node("document", "Document", null) }; });
                root.Add(folder);
                tree.BuildTree(new List<Node> { root });
                Application.DoEvents();
                // Building and showing the tree must not expand the lazy node.
                Assert.Equal(0, made);

                // Finding the path to the document makes the folder's children exactly once.
                tree.SelectedObject = "document";
                Assert.Equal(1, made);
                Assert.Equal(new object[] { "module", "folder", "document" }, tree.GetSelectedNodePath().Select(n => n.Object).ToArray());

                // The rebuilt tree has no document, so the selection is cleared rather than kept.
                tree.BuildTree(new List<Node> { new Node("module", "Module", null) });
                Assert.Null(tree.SelectedObject);
            }
        }
    }
}
