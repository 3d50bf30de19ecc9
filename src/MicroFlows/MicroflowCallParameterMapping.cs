/*
 * Holds one argument of a call: the parameter it fills and the expression passed for it. The
 * generic base carries all the behaviour, which covers undoable editing of the argument,
 * post-processing of the expression against the parameter's type, usage collection and validation.
 * The microflow and rule variants only fix the type parameters and forward every override to the
 * base. Their private single-argument constructors create a mapping with a null parameter and a
 * null argument.
 */
namespace Zenranix.Modeler.MicroFlows
{
    using System.Collections.Generic;

    using Zenranix.Modeler.Common;
    using Zenranix.Modeler.MicroFlows.Expressions;
    using Zenranix.Modeler.Storage;
    using Zenranix.Modeler.Utility;

    public abstract class MicroflowCallParameterMappingBase<TMicroflow, TMicroflowIdentifier, TParameterMapping, TParameterIdentifier>
        : DocumentObject<MicroflowCallBase<TMicroflow, TMicroflowIdentifier, TParameterMapping, TParameterIdentifier>>
        where TMicroflow : class, IMicroflowBase, IIdentifiable
        where TMicroflowIdentifier : Identifier<TMicroflow>
        where TParameterMapping : MicroflowCallParameterMappingBase<TMicroflow, TMicroflowIdentifier, TParameterMapping, TParameterIdentifier>
        where TParameterIdentifier: Identifier
    {
        /// <summary>
        /// The argument is undo-aware so edits through the Argument setter can be undone, while the
        /// parameter identifier is a plain field with no undo tracking.
        /// </summary>
        private readonly UndoAware<MicroFlowExpression> _argument;

        private TParameterIdentifier parameterId;

        protected MicroflowCallParameterMappingBase(
            MicroflowCallBase<TMicroflow, TMicroflowIdentifier, TParameterMapping, TParameterIdentifier> container,
            TParameterIdentifier parameterId,
            MicroFlowExpression argument)
            : base(container)
        {
            this.parameterId = parameterId;
            _argument = new UndoAware<MicroFlowExpression>(this, argument);
        }

        [ModelProperty(Name = "Parameter",
       RetentionType = RetentionType.Code)]
        public TParameterIdentifier ParameterId
        {
            get
            {
                return this.parameterId;
            }

            // Only derived classes can reassign the parameter after construction.
            protected set
            {
                this.parameterId = value;
            }
        }

        [ModelProperty(
    Name = "Argument",
    RetentionType = RetentionType.Code)]
        public virtual MicroFlowExpression Argument
        {
            get
            {
                return _argument.Value;
            }

            set
            {
                this.PropDo("argument", delegate
                {
                    _argument.Value = value;
                });
            }
        }

        /// <summary>
        /// Post-processes the argument expression with the scope variables, and does nothing for a
        /// null argument. When the parameter resolves, its type is added to the context's expected
        /// types before PostProcess runs.
        /// </summary>
        internal virtual void CrappyPostprocess(List<Variable> scopeVariables)
        {
            if (this.Argument != null)
            {
                var context = new MicroFlowExpressionContext(this, false, scopeVariables);
                // Resolution can yield null, for instance after the parameter was removed, and
                // then no expected type is added.
                var parameter = (MicroflowParameter)this.ParameterId.ResolveUntyped(this);
                if (parameter != null)
                {
                    context.ExpectedTypes.Add(parameter.Type);
                }

                this.Argument.PostProcess(context);
            }
        }

        internal virtual void CollectUsages(Usages usages)
        {
            // The parameter reference is recorded even when no argument is set, so the parameter
            // still shows as used.
            usages.AddUsage(this, this.ParameterId, "");
            if (this.Argument != null)
            {
                // The label names the parameter, for example Argument for parameter 'amount', so
                // usages found inside the expression point back to this mapping.
                this.Argument.CollectUsages(this, usages, "Argument for parameter '" + this.ParameterId.Name + "'");
            }
        }

        internal virtual void Check(IDocumentObject origin, Problems problems)
        {
            // Errors are attached to the given origin with this location text, for example
            // Parameter 'amount'.
            string location = "Parameter '" + this.ParameterId.Name + "'";
            if (this.Argument == null)
            {
                // A null argument is the only case reported here directly; a set argument is
                // validated by the expression itself.
                problems.AddError("Missing value.").At(origin, location);
            }
            else
            {
                this.Argument.Check(origin, problems, location);
            }
        }
    }

    [ModelClass("Microflows", "MicroflowCallParameterMapping")]
    public class MicroflowCallParameterMapping :
        MicroflowCallParameterMappingBase<IMicroflow, MicroflowIdentifier, MicroflowCallParameterMapping, MicroflowParameterIdentifier>
    {
        public MicroflowCallParameterMapping(
            MicroflowCallBase<IMicroflow, MicroflowIdentifier, MicroflowCallParameterMapping, MicroflowParameterIdentifier> container,
            MicroflowParameterIdentifier parameterId,
            MicroFlowExpression argument) : base(container, parameterId, argument)
        {
        }

        /// <summary>
        /// This constructor is marked UsedImplicitly because it is called implicitly rather than
        /// from code here, and it creates a mapping with a null parameter and argument.
        /// </summary>
        [UsedImplicitly]
        private MicroflowCallParameterMapping(MicroflowCallBase<IMicroflow, MicroflowIdentifier, MicroflowCallParameterMapping, MicroflowParameterIdentifier> container)
            : this(container, null, null)
        {
        }

        /// <summary>
        /// These overrides only forward to the base, so a microflow mapping behaves exactly like
        /// the generic one.
        /// </summary>
        public override MicroFlowExpression Argument
        {
            get { return base.Argument; }
            set { base.Argument = value; }
        }

        internal override void CrappyPostprocess(List<Variable> scopeVariables)
        {
            base.CrappyPostprocess(scopeVariables);
        }

        internal override void CollectUsages(Usages usages)
        {
            base.CollectUsages(usages);
        }

        internal override void Check(IDocumentObject origin, Problems problems)
        {
            base.Check(origin, problems);
        }
    }

    /// <summary>
    /// This is the rule counterpart, with the same forwarding overrides, typed for rules, rule
    /// identifiers and rule parameter identifiers.
    /// </summary>
    [ModelClass("Microflows", "RuleCallParameterMapping")]
    public class RuleCallParameterMapping :
        MicroflowCallParameterMappingBase<Rule, RuleIdentifier, RuleCallParameterMapping, RuleParameterIdentifier>
    {
        public RuleCallParameterMapping(
            MicroflowCallBase<Rule, RuleIdentifier, RuleCallParameterMapping, RuleParameterIdentifier> container,
            RuleParameterIdentifier parameterId,
            MicroFlowExpression argument)
            : base(container, parameterId, argument)
        {
        }

        [UsedImplicitly]
        private RuleCallParameterMapping(MicroflowCallBase<Rule, RuleIdentifier, RuleCallParameterMapping, RuleParameterIdentifier> container)
            : this(container, null, null)
        {
        }

        public override MicroFlowExpression Argument
        {
            get { return base.Argument; }
            set { base.Argument = value; }
        }

        internal override void CrappyPostprocess(List<Variable> scopeVariables)
        {
            base.CrappyPostprocess(scopeVariables);
        }

        internal override void CollectUsages(Usages usages)
        {
            base.CollectUsages(usages);
        }

        internal override void Check(IDocumentObject origin, Problems problems)
        {
            base.Check(origin, problems);
        }
    }
}
