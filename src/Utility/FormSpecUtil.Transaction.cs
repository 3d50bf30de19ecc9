using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// The dialogs that edit a model object inside one undo transaction: what the setters wrote stays
    /// only when the dialog is confirmed; Cancel rolls it back.
    /// </summary>
    public static partial class FormSpecUtil
    {
        public static bool ShowDialogInTransaction(this IFormSpec spec, IUndoManagerProvider obj, string undoText)
        {
            return UndoManager.TransactionDo(obj, undoText, () => ShowDialog(spec));
        }

        public static bool ShowDialogInTransaction(this IFormObject formObject, IUndoManagerProvider obj, string undoText, string title, string helpPageName = null)
        {
            return UndoManager.TransactionDo(obj, undoText, () => ShowDialog(formObject, title, helpPageName));
        }
    }
}
