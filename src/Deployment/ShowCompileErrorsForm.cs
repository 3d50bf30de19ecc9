/*
 * Shows Java compile output in a modal form that is built from a form spec. The spec gives the
 * title and width, one read-only text box that reads the stored output, and a single Close button.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.Deployment
{
    /// <summary>
    /// Shows the output of a failed compilation of the Java actions, read-only, with a Close button.
    /// </summary>
    class ShowCompileErrorsForm : FormsForm
    {
        public ShowCompileErrorsForm(string compileErrors)
            : base(new CompileErrorsFormSpec(compileErrors))
        {
        }

        /// <summary>
        /// Holds the error text given to the constructor, which the text box reads through its
        /// getter.
        /// </summary>
        private class CompileErrorsFormSpec : DefaultFormSpec
        {
            private readonly string compileErrors;

            public CompileErrorsFormSpec(string compileErrors)
            {
                this.compileErrors = compileErrors;
            }

            public override string Title
            {
                get { return "Java Compile Errors"; }
            }

            public override int Width
            {
                get { return 720; }
            }

            public override void CollectControls(IGroup grp, IUIFrameworkForm uiForm)
            {
                // The box has only a getter and is not editable, so the output can be selected but
                // not changed.
                grp.AddMultilineTextBox("Errors", 20)
                    .Get(() => compileErrors)
                    .Editable(false)
                    .ShowLabel(false)
                    .Resizable(true);
            }

            /// <summary>
            /// The only button is a CancelButton captioned Close, so the form never ends with an OK
            /// result.
            /// </summary>
            public override IEnumerable<ButtonSpec> GetButtons(IUIFrameworkForm form)
            {
                yield return new CancelButton("Close");
            }
        }
    }
}
