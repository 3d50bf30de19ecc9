/*
 * Exports the image of an editor that implements ICreateImage to a PNG file chosen by the user,
 * proposing the document's name, or its module's name for unnamed documents, as the file name;
 * cancelling the dialog, or using another editor, does nothing.
 */
using System.Windows.Forms;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Progress;
using Zenranix.Modeler.Common;
using System.Drawing;
using Zenranix.Modeler.Plugins;
namespace Zenranix.Modeler
{
    static class ImportExport
    {
        internal static void ExportAsImage(TabbedEditorControl editor)
        {
            if (editor is ICreateImage)
            {
                var doc = editor.Document;
                var filename = doc is NamedDocument ? ((NamedDocument) doc).Name : doc.GetModule().Name;
                string path = Dialogs.SaveFile("Export to image", "Image file (*.png)|*.png", filename);
                if(path!=null)
                {
                    var image = ((ICreateImage)editor).CreateImage();
                    image.Save(path);
                }
            }
        }
    }
}
