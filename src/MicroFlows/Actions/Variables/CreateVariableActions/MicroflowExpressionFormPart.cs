/*
 * Edits a microflow expression as plain text. The constructor copies the pointed-to expression
 * into a string, the text editor changes only that copy, and OnOKPressed parses the text and
 * writes the result through the pointer. SetText replaces the working text without touching the
 * expression until OK is pressed.
 */
#region 

using System;
using System.Linq;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.TextEditor;

#endregion

namespace Zenranix.Modeler.MicroFlows.Actions.Variables.CreateVariableActions
{
    internal class MicroflowExpressionFormPart
    {
        private readonly Func<MicroFlowExpressionLanguage> createLanguage;
        private readonly Pointer<MicroFlowExpression> expressionPointer;
        private string expressionText;

        public MicroflowExpressionFormPart(Func<MicroFlowExpressionLanguage> createLanguage, Pointer<MicroFlowExpression> expressionPointer)
        {
            this.createLanguage = createLanguage;
            this.expressionPointer = expressionPointer;
            // string.Concat turns a null expression into an empty string, so the editor never
            // receives null.
            expressionText = string.Concat(expressionPointer.Get());
        }

        public void CollectControls(IGroup grp)
        {
            grp.AddFormControl<string>("Expression", new TextEditorController(createLanguage.Invoke(), false))
                .Get(() => expressionText)
                .Set(v => expressionText = v)
                .ShowLabel(false)
                .Resizable(true);
        }

        public Result OnOKPressed()
        {
            // This is the only place the expression is written, so closing the form without OK
            // leaves the original unchanged.
            expressionPointer.Set(MicroFlowExpression.FromString(expressionText));
            return Result.Success();
        }

        public void SetText(string newText)
        {
            expressionText = newText;
        }
    }
}
