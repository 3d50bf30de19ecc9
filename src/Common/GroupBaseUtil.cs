namespace Zenranix.Modeler.Common
{
    using System;
    using Zenranix.Modeler.DomainModels;
    using Zenranix.Modeler.Enumerations;
    using Zenranix.Modeler.Images;
    using Zenranix.Modeler.JavaActions;
    using Zenranix.Modeler.MicroFlows;
    using Zenranix.Modeler.MicroFlows.Actions;
    using Zenranix.Modeler.MicroFlows.Expressions;
    using Zenranix.Modeler.Projects;
    using Zenranix.Modeler.Utility;
    using Zenranix.Modeler.Utility.Forms;

    /// <summary>
    /// A form builder extension for microflows.
    /// </summary>
    public static class GroupBaseUtil
    {
        /// <summary>
        /// Adds an expression editor control.
        /// </summary>
        /// <param name="grp">The group containing the control.</param>
        /// <param name="name">The name of the textbox.</param>
        /// <param name="expressionPtr">The pointer to the expression to edit.</param>
        /// <param name="getContext">The context of the expression.</param>
        /// <returns>A textbox for editing the expression.</returns>
        public static TypedControlSpec<string> AddExpressionEditor(this IGroup grp, string name, Pointer<MicroFlowExpression> expressionPtr, Func<MicroFlowExpressionContext> getContext)
        {
            // The button opens a modal editor; the pointer is written only when that dialog
            // returns OK, so Cancel leaves the expression untouched.
            var form = grp.AddTextBoxAndButton(name, "Edit...", () => EditExpression(name, expressionPtr, getContext));
            // The textbox shows a compacted one-line rendering of the expression, or null when the
            // pointer holds no expression.
            return form.Get(() =>
                expressionPtr.Get()
                    .Apply(e => e.ToString().Compactify(), (string)null));
        }

        /// <summary>
        /// Edits a Microflow Expression
        /// </summary>
        /// <param name="expressionPtr">
        /// The expressionPtr.
        /// </param>
        /// <param name="getContext">
        /// The context Func.
        /// </param>
        public static void EditExpression(string name, Pointer<MicroFlowExpression> expressionPtr, Func<MicroFlowExpressionContext> getContext)
        {
            // The context is evaluated when the dialog opens, not when the control is built, so it
            // reflects the current state of the model.
            using (var form = new EditExpressionForm(name, getContext(), expressionPtr.Get()))
            {
                if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    expressionPtr.Set(form.Expression);
                }
            }
        }

        /// <summary>
        /// Adds a selector for a document object referenced by identifier; the stored value is the
        /// identifier, not the object.
        /// </summary>
        public static TypedControlSpec<TIdentifier> AddIdentifierSelector<TIdentifier,TObject>(this IGroup groupBase, IHasContext context, string name, Func<TObject, Option<TObject>> select) 
            where TIdentifier : Identifier
            where TObject : class, IIdentifiable, IDocumentObject
        {
            Func<TIdentifier, Option<TIdentifier>> toId = id =>
            {
                // A null identifier is passed to the selection callback as a null object, so the
                // callback must handle null.
                var obj = select(id == null ? null : (TObject) IdentifierUtil.ResolveUntyped(id, context));
                // An empty option from the callback means the selection was cancelled; a null
                // object maps to a null identifier.
                return obj.Select(d => d != null ? (TIdentifier) d.Identifier : null);
            };

            Action<TIdentifier> showObject = id =>
            {
                if (id != null)
                {
                    // Resolution can fail, for example when the referenced object no longer
                    // exists; the error message is then shown instead of opening an editor.
                    var result = id.ResolveUntypedUncached(context);
                    if (result.Successful)
                    {
                        var doc = (TObject)result.Value;
                        doc.GetDocument().Edit((IDocumentObject)doc);
                    }
                    else
                    {
                        Dialogs.Info(result.ErrorMessage + ".");
                    }
                }
                else
                {
                    Dialogs.Info("Nothing has been selected.");
                }
            };

            return groupBase.AddSelector(name, toId, showObject);
        }

        // The overloads below are the shapes the forms call without type arguments (a method group or a
        // lambda cannot fix the type parameters of the generic one).

        public static TypedControlSpec<MicroflowIdentifier> AddIdentifierSelector(this IGroup groupBase, IHasContext context, string name, Func<IMicroflow, Option<IMicroflow>> select)
        {
            return groupBase.AddIdentifierSelector<MicroflowIdentifier, IMicroflow>(context, name, select);
        }

        public static TypedControlSpec<EnumerationIdentifier> AddIdentifierSelector(this IGroup groupBase, IHasContext context, string name, Func<Enumeration, Option<Enumeration>> select)
        {
            return groupBase.AddIdentifierSelector<EnumerationIdentifier, Enumeration>(context, name, select);
        }

        public static TypedControlSpec<JavaActionIdentifier> AddIdentifierSelector(this IGroup groupBase, IHasContext context, string name, Func<JavaAction, Option<JavaAction>> select)
        {
            return groupBase.AddIdentifierSelector<JavaActionIdentifier, JavaAction>(context, name, select);
        }

        /// <summary>
        /// Adds a selector whose callback picks the identifier itself (an image is no document to open).
        /// </summary>
        public static TypedControlSpec<ImageIdentifier> AddIdentifierSelector(this IGroup groupBase, IHasContext context, string name, Func<ImageIdentifier, Option<ImageIdentifier>> select)
        {
            return groupBase.AddSelector(name, select);
        }

        /// <summary>
        /// Adds a selector for an entity.
        /// </summary>
        public static TypedControlSpec<IEntity> AddSelector(this IGroup groupBase, string name, Func<IEntity, Option<IEntity>> select)
        {
            return groupBase.AddSelector<IEntity>(name, select);
        }

        /// <summary>
        /// Adds a selector for the action of a microflow activity.
        /// </summary>
        public static TypedControlSpec<MicroflowAction> AddSelector(this IGroup groupBase, string name, Func<MicroflowAction, Option<MicroflowAction>> select)
        {
            return groupBase.AddSelector<MicroflowAction>(name, select);
        }


    }
}
