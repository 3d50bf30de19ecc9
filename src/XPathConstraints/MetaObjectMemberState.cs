/*
 * Builds the auto-completion list offered where a member of the constraint's context object is
 * expected. It offers "id", the context object's attributes and its associations. When the
 * constructor flag is set, it also offers the allowed function names, the context's variables and
 * quoted date-time tokens. GetAutoCompletionItems fills a new list on each call by running the
 * protected Add helpers in a fixed order, so items appear in that order. Subclasses reuse the same
 * helpers and append their own items to that list.
 */
namespace Zenranix.Modeler.XPathConstraints
{
    using System.Collections.Generic;
    using Zenranix.Modeler.Common;
    using Zenranix.Modeler.DomainModels;
    using Zenranix.Modeler.Utility;
    using Zenranix.Modeler.Utility.TextEditor;
    using Zenranix.Modeler.XPathConstraints.Ast;
    using Zenranix.Modeler.Enumerations;
    using Zenranix.Modeler.Projects;
    using Zenranix.Modeler.Security;
    using System.Drawing;
    using Zenranix.Modeler.Properties;

    // AutoCompletionState that suggests attributes and associations of the
    // context object
    internal class MetaObjectMemberState : AutoCompletionState
    {
        /// <summary>
        /// Supplies the context object and the variables; shared with subclasses, which resolve
        /// further names against it.
        /// </summary>
        protected readonly XPathConstraintContext context;
        /// <summary>
        /// When false, only the context object's "id", attributes and associations are returned.
        /// </summary>
        private readonly bool includeFunctions;

        /// <summary>
        /// Static, so each image is read from the resources once and shared by every instance and
        /// by subclasses.
        /// </summary>
        protected static readonly Image attributeImage = Zenranix.Modeler.Properties.Resources.attribute;
        protected static readonly Image associationImage = Zenranix.Modeler.Properties.Resources.association;
        protected static readonly Image functionImage = Zenranix.Modeler.Properties.Resources.function;
        protected static readonly Image variableImage = Zenranix.Modeler.Properties.Resources.Parameter;

        internal MetaObjectMemberState(XPathConstraintContext context, bool includeFunctions)
        {
            this.context = context;
            this.includeFunctions = includeFunctions;
        }

        internal override List<AutoCompletionItem> GetAutoCompletionItems(string completionText)
        {
            List<AutoCompletionItem> items = new List<AutoCompletionItem>();
            // Context-object items always come first; function, variable and date-time items
            // follow only when includeFunctions is set.
            AddContextObjectItems(items, completionText);
            if (includeFunctions)
            {
                AddFunctionItems(items, completionText);
                AddVariableItems(items, completionText);
                AddDateTimeTokens(items);
            }
            return items;
        }

        protected void AddContextObjectItems(List<AutoCompletionItem> items, string completionText)
        {
            // Without a context object not even "id" is added, though function and variable items
            // may still be appended by the caller.
            if (context.ContextObject == null)
            {
                return;
            }
            // "id" (not an attribute nor an association)
            items.Add(new AutoCompletionItem("id", MetaObjectMemberState.attributeImage));
            // attributes
            foreach (IAttr attr in context.ContextObject.GetAttributes(true, true, true))
            {
                if (attr.MicroflowId != null)
                {
                    // calculated attributes cannot be referred
                    continue;
                }
                if (attr.Type == AttributeType.Binary || attr.Type == AttributeType.HashString)
                {
                    // non-comparable attributes are not entered here
                    continue;
                }
                // The inserted text is the bare attribute name, while the list shows NameAndType
                // as its display text.
                items.Add(new AutoCompletionItem(attr.Name, attr.NameAndType, MetaObjectMemberState.attributeImage));
            }
            // associations, in any direction
            foreach (IAssociation association in context.ContextObject.GetAssociations(true, AssociationDirection.Both,
                AssociationType.Reference | AssociationType.ReferenceSet, true))
            {
                // The inserted text is prefixed with the name found two containers up from the
                // association. For example, an association "Order_Customer" whose container's
                // container is named "Sales" becomes "Sales.Order_Customer".
                string oppositeModuleName = association.Container.Container.Name;
                string autoCompletionText = oppositeModuleName + "." + association.Name;
                items.Add(new AutoCompletionItem(autoCompletionText, MetaObjectMemberState.associationImage));
            }
        }

        protected void AddFunctionItems(List<AutoCompletionItem> items, string completionText)
        {
            // One item per allowed name, inserted without parentheses or arguments.
            foreach (string func in FunctionCallExpr.ALLOWED_FUNCTION_NAMES)
            {
                items.Add(new AutoCompletionItem(func, MetaObjectMemberState.functionImage));
            }
        }

        protected void AddVariableItems(List<AutoCompletionItem> items, string completionText)
        {
            foreach (XPathVariable var in context.GetVariables())
            {
                // A variable named "Limit" yields the text "$Limit" and the display "$Limit (T)",
                // where T is the variable's Type formatted as a string.
                string text = string.Format("${0}", var.Name);
                string display = string.Format("${0} ({1})", var.Name, var.Type);
                items.Add(new AutoCompletionItem(text, display, MetaObjectMemberState.variableImage));
            }
        }

        protected void AddDateTimeTokens(List<AutoCompletionItem> items)
        {
            // The current date-time token always comes first. Each begin/end name N then becomes
            // "'[%N%]'", quoted as a string literal.
            items.Add(new AutoCompletionItem("'[%CurrentDateTime%]'"));
            foreach (string name in XasTokens.GetBeginEndTokens())
            {
                items.Add(new AutoCompletionItem("'[%" + name + "%]'"));
            }
        }
    }
}
