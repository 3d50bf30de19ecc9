/*
 * Wraps a chain of XPathStep objects as an expression, and its type is the type the chain reports.
 * PostProcess takes the context object from the constraint context and hands it to the first step.
 * CheckForErrors passes that same stored object to the steps, so PostProcess has to run before
 * error checking.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.TextEditor;
using System;
using System.Collections.Generic;

namespace Zenranix.Modeler.XPathConstraints.Ast
{
    /// <summary>
    /// Represents a location path expression (e.g. Calendar/Name).
    /// </summary>
    public class LocationPath : Expr
    {
        #region Fields

        private readonly XPathStep path;
        /// <summary>
        /// Stays null until PostProcess runs, and CheckForErrors passes whatever is stored here to
        /// the steps.
        /// </summary>
        private IEntity contextObject;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="LocationPath"/> class.
        /// </summary>
        internal LocationPath(XPathStep path)
        {
            this.path = path;
            this.contextObject = null;
        }

        #region Properties

        internal XPathStep Path
        {
            get { return this.path; }
        }

        #endregion

        #region Implementation of Expr

        internal override DataType GetExprType(IHasContext context)
        {
            return this.path.Type;
        }

        internal override void PostProcess(XPathConstraintContext context)
        {
            this.contextObject = context.ContextObject;
            this.path.PostProcess(context, this.contextObject);
        }

        internal override void CollectIdentifiers(List<Identifier> identifiers)
        {
            this.path.CollectIdentifiers(identifiers);
        }

        internal override void CheckForErrors(IHasContext context, ErrorCollection errors)
        {
            this.path.CheckForErrors(context, errors, this.contextObject);
        }
    
        /// <summary>
        /// Does nothing, so predicate expressions inside the path's steps are not reached through
        /// this method.
        /// </summary>
        internal override void ForEachExpr(Action<Expr> action)
        {
        }

        #endregion
    }
}
