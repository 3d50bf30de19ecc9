/*
 * Describes a warning dialog shown when compiling Java actions fails. CollectControls lays out a
 * two-column table with a 32x32 system warning icon beside a message and a link. The link opens a
 * modal ShowCompileErrorsForm that shows the stored error text. The only button is a cancel button
 * labelled Close.
 */
using System.Collections.Generic;
using System.Drawing;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.Deployment
{
    class JavaCompileErrorForm : DefaultFormSpec
    {
        private readonly string compileErrors;

        public override string Title
        {
            get { return "Warning"; }
        }

        public JavaCompileErrorForm(string compileErrors)
        {
            this.compileErrors = compileErrors;
        }

        public override void CollectControls(IGroup grp, IUIFrameworkForm uiForm)
        {
            var layout = grp.AddTable();
            
            layout.AddColumn(40, true).AddUserControl<IconControl>(() => new IconControl(SystemIcons.Warning) { Size = new Size(32,32) });
            ColumnSpec rightColumn = layout.AddColumn(60, false);
            rightColumn.AddLabel("Compilation of Java actions failed.");
            // ShowCompileErrorsForm is passed as the link's handler, so the details form is
            // created only when the link is clicked.
            rightColumn.AddLinkLabel("View error details.", ShowCompileErrorsForm);
        }

        public override IEnumerable<ButtonSpec> GetButtons(IUIFrameworkForm form)
        {
            yield return new CancelButton("Close");
        }

        private void ShowCompileErrorsForm()
        {
            // The using block disposes the details form once ShowDialog returns.
            using (var form = new ShowCompileErrorsForm(compileErrors))
                form.ShowDialog();
        }
    }
}
