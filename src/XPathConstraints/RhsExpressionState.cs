/*
 * Suggests what may follow a comparison operator. It takes every member, function, variable and
 * date-time suggestion from the base class, with functions always enabled, and then appends
 * literals that fit the type of the left-hand expression. "empty" is always offered. A boolean
 * left side adds true() and false(). An enumeration adds its quoted value names. An object or list
 * type adds current-object, current-user and user-role tokens, depending on the context and on
 * which system entity the left side specializes.
 */
namespace Zenranix.Modeler.XPathConstraints
{
    using System.Collections.Generic;
    using Zenranix.Modeler.Common;
    using Zenranix.Modeler.DomainModels;
    using Zenranix.Modeler.Enumerations;
    using Zenranix.Modeler.Projects;
    using Zenranix.Modeler.Security;
    using Zenranix.Modeler.Utility;
    using Zenranix.Modeler.Utility.TextEditor;
    using Zenranix.Modeler.XPathConstraints.Ast;

    /// <summary>
    /// <p>
    /// <see cref="AutoCompletionState" /> used after the comparison operator
    /// for providing possible right-hand side expressions.
    /// </p>
    /// </summary>
    internal class RhsExpressionState : MetaObjectMemberState
    {
        /// <summary>
        /// May be null; the type then stays Unknown and only "empty" is added after the base items.
        /// </summary>
        private readonly Expr lhs;

        public RhsExpressionState(XPathConstraintContext context, Expr lhs) :
            base(context, true)
        {
            this.lhs = lhs;
        }

        internal override List<AutoCompletionItem> GetAutoCompletionItems(string completionText)
        {
            // Base items come first, so type-specific literals appear after them in the list.
            List<AutoCompletionItem> items = base.GetAutoCompletionItems(completionText);
            AddLocationPathItems(items);
            return items;
        }

        private void AddLocationPathItems(List<AutoCompletionItem> items)
        {
            items.Add(new AutoCompletionItem("empty"));
            DataType lhsType = DataType.Unknown;
            if (lhs != null)
            {
                // The expression is post-processed against this context before its type is read,
                // so GetExprType sees the processed expression.
                lhs.PostProcess(context);
                lhsType = lhs.GetExprType(context);
            }
            if (lhsType.IsBoolean)
            {
                // true(), false()
                items.Add(new AutoCompletionItem("true()", MetaObjectMemberState.functionImage));
                items.Add(new AutoCompletionItem("false()", MetaObjectMemberState.functionImage));
            }
            else if (lhsType.IsEnumeration)
            {
                // enumeration constants
                Enumeration enumeration = lhsType.EnumerationId.Resolve<Enumeration>(context);
                if (enumeration != null)
                {
                    foreach (EnumerationValue value in enumeration.Values)
                    {
                        // The inserted text is the quoted value name; the display shows the
                        // caption first. Caption "Open" with name "Open_State" gives the text
                        // "'Open_State'" and the display "'Open' ('Open_State')".
                        string text = string.Format("'{0}'", value.Name);
                        string display = string.Format("'{0}' ('{1}')", value.Caption, value.Name);
                        items.Add(new AutoCompletionItem(text, display)); // no image
                    }
                }
            }
            else if (lhsType.IsObjectOrList)
            {
                // string literals
                if (context.AllowCurrentObject)
                {
                    items.Add(new AutoCompletionItem("'[%CurrentObject%]'"));
                }
                var lhsEntity = lhsType.Entity;
                var userEntity = SystemModule.UserId.ApplyResolve<IEntity>(context);
                // The current-user token appears only when the left side's entity specializes the
                // resolved system user entity; a null left-side entity skips it.
                if (lhsEntity != null && lhsEntity.IsSpecializationOf(userEntity))
                {
                    items.Add(new AutoCompletionItem("'[%CurrentUser%]'"));
                }
                var userRoleEntity = SystemModule.UserRoleId.ApplyResolve<IEntity>(context);
                if (lhsEntity != null && lhsEntity.IsSpecializationOf(userRoleEntity))
                {
                    // One token per user role in the project's security settings; a role "Admin"
                    // gives "'[%UserRole_Admin%]'".
                    foreach (UserRole role in context.GetProject().Security.UserRoles)
                    {
                        items.Add(new AutoCompletionItem("'[%UserRole_" + role.Name + "%]'"));
                    }
                }
            }
        }
    }
}
