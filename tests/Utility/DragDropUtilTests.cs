using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Tests.Utility
{
    public class DragDropUtilTests
    {
        private interface IDocument
        {
        }

        private class Document : IDocument
        {
        }

        // An object dragged from a tree or the toolbox is found by its type or an interface;
        // files dragged in from outside are no object of the program.
        [Fact]
        public void TheDraggedObjectIsFoundByTypeAndFilesAreNot()
        {
            var document = new Document();
            var data = new DataObject(document);

            Assert.Same(document, DragDropUtil.GetModelerData(data));
            Assert.Same(document, DragDropUtil.GetModelerData<IDocument>(data));
            Assert.Null(DragDropUtil.GetModelerData<string>(data));

            var files = new DataObject(DataFormats.FileDrop, new[] { "/tmp/a.mpk" });
            Assert.Null(DragDropUtil.GetModelerData(files));
        }
    }
}
