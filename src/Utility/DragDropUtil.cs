using System.Linq;
using System.Windows.Forms;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// Dragging the program's own objects between its controls. The object travels in a DataObject
    /// under the name of its type, as the trees put their nodes' objects there too.
    /// </summary>
    public static class DragDropUtil
    {
        public static DragDropEffects DoDragDropModeler(Control control, object obj, DragDropEffects allowedEffects)
        {
            return control.DoDragDrop(new DataObject(obj), allowedEffects);
        }

        /// <summary>
        /// The dragged object of the program; null when the data holds none (files from outside,
        /// text, ...).
        /// </summary>
        public static object GetModelerData(IDataObject data)
        {
            if (data == null)
                return null;
            return data.GetFormats(false)
                .Select(format => new { format, obj = data.GetData(format, false) })
                .Where(item => item.obj != null && item.obj.GetType().FullName == item.format)
                .Select(item => item.obj)
                .FirstOrDefault();
        }

        /// <summary>
        /// The dragged object when it is a T, otherwise null.
        /// </summary>
        public static T GetModelerData<T>(IDataObject data) where T : class
        {
            return GetModelerData(data) as T;
        }
    }
}
