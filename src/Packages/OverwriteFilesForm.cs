/*
 * A warning dialog that lists the project files the package will overwrite, with OK and Cancel
 * buttons. The constructor is private, so the static Show is the only way to build the form; Show
 * returns the dialog's result.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Packages
{
    internal class OverwriteFilesForm : FormObject
    {
        private readonly IEnumerable<string> filePaths;

        private OverwriteFilesForm(IEnumerable<string> filePaths)
        {
            this.filePaths = filePaths;
        }

        public override void CollectControls(FormSpec form)
        {
            form.AddLabel("The following files in the project directory will be overwritten by those in the package:");
            // All paths are joined into one newline-separated string once, when the controls are
            // collected.
            string fileText = EnumerableUtil.NewlineSeparated(filePaths);
            form.AddMultilineTextBox("Text", 20).Get(() => fileText).ShowLabel(false).Resizable();
        }

        public override IEnumerable<ButtonSpec> GetButtons(PropertiesFormConfig config)
        {
            yield return new OkButton();
            yield return new CancelButton();
        }

        public static bool Show(IEnumerable<string> filePaths)
        {
            // Returns the boolean from FormSpecUtil.ShowDialog.
            return FormSpecUtil.ShowDialog(new OverwriteFilesForm(filePaths), "Warning", "", 800);
        }
    }
}
