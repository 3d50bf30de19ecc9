/*
 * Defines the abstract condition of an exclusive split, which concrete conditions implement by
 * giving a result type, the variables they reference, usage collection and problem checking.
 * ExpressionSplitCondition implements it with an optional, undoable expression. When that
 * expression is null, Type falls back to Unknown, usages and postprocessing do nothing, and Check
 * reports an error.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MicroFlows
{
    [ModelClass("Microflows", "SplitCondition")]
    public abstract class SplitCondition : DocumentObject<ExclusiveSplit>
    {
        protected SplitCondition(ExclusiveSplit container)
            : base(container)
        { }

        public abstract DataType Type { get; }

        /// <summary>
        /// Exposed as pointers, so callers can both read and write each referenced variable name.
        /// </summary>
        public abstract IEnumerable<Pointer<string>> Variables { get; }

        public abstract void CollectUsages(Usages usages);

        public abstract void Check(Problems problems);
    }

    [ModelClass("Microflows", "ExpressionSplitCondition")]
    public class ExpressionSplitCondition : SplitCondition, IPostprocess
    {
        private readonly UndoAware<MicroFlowExpression> _expression;

        public ExpressionSplitCondition(ExclusiveSplit container)
            : base(container)
        {
            // Starts with a null expression, so a new condition fails Check until an expression is
            // set.
            _expression = new UndoAware<MicroFlowExpression>(this, null);
        }

        [CanBeNull]
        [ModelProperty("Expression")]
        public MicroFlowExpression Expression
        {
            get { return _expression.Value; }
            set
            {
                UndoManager.PropDo(this, "expression", delegate
                {
                    _expression.Value = value;
                });
            }
        }

        public override DataType Type
        {
            // A null expression gives DataType.Unknown instead of failing.
            get { return Expression != null ? Expression.GetExpressionType(this) : DataType.Unknown; }
        }

        public void Postprocess()
        {
            if (Expression != null)
            {
                // Postprocesses the expression against the containing split's expression context.
                Expression.PostProcess(Container.GetMicroFlowExpressionContext());
            }
        }

        public override void CollectUsages(Usages usages)
        {
            if (Expression != null)
            {
                Expression.CollectUsages(this, usages, "Expression");
            }
        }

        public override IEnumerable<Pointer<string>> Variables
        {
            // Passes the undo-aware field itself, not the current Expression value.
            get { return MicroFlowExpression.GetVariables(this, _expression); }
        }

        public override void Check(Problems problems)
        {
            if (Expression == null)
            {
                problems.AddError("No expression specified.").At(this);
                // Returns early so that Check is never called on a null expression.
                return;
            }
            // The empty string is the property path under which expression problems are reported.
            Expression.Check(this, problems, "");
        }
    }
}
