/*
 * Represents a step that names an entity by its qualified identifier. It holds predicates that are
 * evaluated with that entity as their context, plus an optional following step. The identifier is
 * parsed from the token text, and renaming the identifier writes the new text back into the token.
 * PostProcess and CheckForErrors each resolve the entity afresh and pass it on as the context
 * object for what follows.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.TextEditor;

namespace Zenranix.Modeler.XPathConstraints.Ast
{
    /// <summary>
    /// Represents a meta object step. This is always the last step, and hence the first in the tree.
    /// </summary>
    public class MetaObjectStep : XPathStep
    {
        #region Fields

        private readonly Antlr.Runtime.IToken metaObjectToken;
        private readonly EntityIdentifier metaObjectId;
        private readonly List<XPathPredicate> predicates;
        private XPathStep step;

        #endregion
        
        /// <summary>
        /// Initializes a new instance of the <see cref="MetaObjectStep"/> class.
        /// </summary>
        internal MetaObjectStep(Antlr.Runtime.IToken metaObjectToken)
        {
            this.metaObjectToken = metaObjectToken;
            this.metaObjectId = EntityIdentifier.FromString(metaObjectToken.Text);
            // Keeps the source token in step with the identifier, so a renamed entity shows its
            // new qualified name in the token text.
            this.metaObjectId.Changed += delegate() { this.metaObjectToken.Text = metaObjectId.ToString(); };
            this.predicates = new List<XPathPredicate>();
            this.step = null;
        }

        #region Properties

        /// <summary>
        /// Gets the meta object identifier, i.e. 'Module.Entity'.
        /// </summary>
        internal EntityIdentifier MetaObjectIdentifier
        {
            get { return this.metaObjectId; }
        }

        /// <summary>
        /// Gets the predicates.
        /// </summary>
        internal List<XPathPredicate> Predicates
        {
            get { return this.predicates; }
        }
        
        /// <summary>
        /// Gets or sets the next step (which evaluates relative to this step).
        /// </summary>
        internal XPathStep Step
        {
            get { return this.step; }
            set { this.step = value; }
        }

        /// <summary>
        /// Gets the next step (if any), and returns null at the end of the series of steps.
        /// </summary>
        internal override XPathStep NextStep
        {
            get { return this.step; }
        }

        /// <summary>
        /// A bare entity step with no following step, such as Module.Entity, has type Boolean.
        /// Otherwise the type of the last step in the chain is used.
        /// </summary>
        internal override DataType Type
        {
            get
            {
                if (this.step == null)
                {
                    return DataType.Boolean;
                }
                return this.step.Type;
            }
        }

        #endregion

        #region Implementation of XPathStep

        /// <summary>
        /// The contextObject parameter is not used, because the step resolves its own entity.
        /// Predicates get a child context whose context object is that entity, and the next step
        /// gets the entity together with the original context. The entity may be null here, since
        /// PostProcess does no resolution check.
        /// </summary>
        internal override void PostProcess(XPathConstraintContext context, IEntity contextObject)
        {
            IEntity entity = IdentifierUtil.Resolve<IEntity>(this.metaObjectId, context);

            XPathConstraintContext predicateContext = new XPathConstraintContext(context, entity);
            foreach (XPathPredicate predicate in this.predicates)
            {
                predicate.PostProcess(predicateContext);
            }

            if (this.step != null)
            {
                this.step.PostProcess(context, entity);
            }
        }

        internal override void CollectIdentifiers(List<Identifier> identifiers)
        {
            // The entity identifier is added first, even when it cannot be resolved. Predicate
            // identifiers follow, then those of the rest of the chain.
            identifiers.Add(this.metaObjectId);
            foreach (XPathPredicate predicate in this.predicates)
            {
                predicate.CollectIdentifiers(identifiers);
            }
            if (this.step != null)
            {
                this.step.CollectIdentifiers(identifiers);
            }
        }

        internal override void CheckForErrors(IHasContext context, ErrorCollection errors, IEntity contextObject)
        {
            IEntity entity = IdentifierUtil.Resolve<IEntity>(this.metaObjectId, context);
            // An unknown entity adds one error and skips the predicates and following steps, which
            // would otherwise be checked against a null entity.
            if (entity == null)
            {
                errors.AddError("Unknown " + Description.TypeAndName(this.metaObjectId, true, true) + ".", this.Range);
            }
            else
            {
                foreach (XPathPredicate predicate in this.predicates)
                {
                    predicate.CheckForErrors(context, errors);
                }
                if (this.step != null)
                {
                    this.step.CheckForErrors(context, errors, entity);
                }
            }
        }

        #endregion
    }
}
