/*
 * Defines a generic edit controller that hosts a call-editing control for microflow-style calls.
 * CreateEditControl asks the subclass for the concrete control and initializes it with the
 * property's current call, a copy of the expression context's variables, the property name and the
 * selection callback. CommitEdit first runs the base commit and then has the control write its
 * selected microflow and parameter mappings back into the call. Equality combines base equality
 * with the expression context. RuleCallEditController binds the generic parameters to the rule
 * types and supplies a RuleCallControl.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.MicroFlows
{
    public abstract class MicroflowCallEditControllerBase<TMicroflow, TMicroflowIdentifier, TParameterMapping, TParameterIdentifier, TCall> : NormalEditController<TCall>
        where TMicroflow : MicroflowBase, IIdentifiable
        where TMicroflowIdentifier : Identifier<TMicroflow>
        where TParameterMapping : MicroflowCallParameterMappingBase<TMicroflow, TMicroflowIdentifier, TParameterMapping, TParameterIdentifier>
        where TParameterIdentifier : Identifier
        where TCall : MicroflowCallBase<TMicroflow, TMicroflowIdentifier, TParameterMapping, TParameterIdentifier>
    {
        /// <summary>
        /// Assigned only in CreateEditControl, and CommitEdit dereferences it, so a commit expects
        /// the edit control to have been created first.
        /// </summary>
        private MicroflowCallControlBase<TMicroflow, TMicroflowIdentifier, TParameterMapping, TParameterIdentifier> control;
        private readonly MicroFlowExpressionContext microFlowExpressionContext;
        /// <summary>
        /// Not used by the controller itself; it is handed to the control, which invokes it when
        /// the user picks a microflow.
        /// </summary>
        private readonly Func<TMicroflow, Result<TMicroflow>> selectMicroFlow;

        /// <summary>
        /// Called on each CreateEditControl run, so every new edit control is a fresh instance of
        /// the subclass's concrete control type.
        /// </summary>
        protected abstract MicroflowCallControlBase<TMicroflow, TMicroflowIdentifier, TParameterMapping, TParameterIdentifier> CreateControl();

        protected MicroflowCallEditControllerBase(bool showLabel, MicroFlowExpressionContext microFlowExpressionContext, Func<TMicroflow, Result<TMicroflow>> selectMicroFlow)
            : base(showLabel)
        {
            this.microFlowExpressionContext = microFlowExpressionContext;
            this.selectMicroFlow = selectMicroFlow;
        }

        protected override Control CreateEditControl()
        {
            control = CreateControl();
            // The variables are copied into a new list, so the control keeps its own list rather
            // than the context's sequence.
            control.Init(Property.GetValue(), new List<Variable>(microFlowExpressionContext.GetVariables()), Property.Name, selectMicroFlow);
            return control;
        }

        /// <summary>
        /// Left empty: the control is filled once in CreateEditControl and is not refreshed from
        /// the property here.
        /// </summary>
        protected override void UpdateEditControl()
        {
        }

        protected override void CommitEdit()
        {
            // The base commit runs before control.Save, which then overwrites the call's microflow
            // id and replaces all of its parameter mappings.
            base.CommitEdit();
            control.Save();
        }

        #region Equality members
        /// <summary>
        /// Two controllers are equal when base equality holds and their expression contexts are
        /// equal. The control and the selection callback are not compared.
        /// </summary>
        public bool Equals(MicroflowCallEditControllerBase<TMicroflow, TMicroflowIdentifier, TParameterMapping, TParameterIdentifier, TCall> other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return base.Equals(other) && Equals(other.microFlowExpressionContext, microFlowExpressionContext);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // The as-cast yields null for any other type, and the typed overload returns false for
            // null.
            return Equals(obj as MicroflowCallEditControllerBase<TMicroflow, TMicroflowIdentifier, TParameterMapping, TParameterIdentifier, TCall>);
        }

        public override int GetHashCode()
        {
            int result = base.GetHashCode();
            // The base hash is multiplied by 397 and XORed with the context's hash, and a null
            // context contributes 0. It covers the same state as Equals.
            result = (result*397) ^ (microFlowExpressionContext != null ? microFlowExpressionContext.GetHashCode() : 0);
            return result;
        }
        #endregion
    }

    #region RuleEditController
    public class RuleCallEditController : MicroflowCallEditControllerBase<Rule, RuleIdentifier, RuleCallParameterMapping, RuleParameterIdentifier, RuleCall>
    {
        public RuleCallEditController(bool showLabel, MicroFlowExpressionContext microFlowExpressionContext, Func<Rule, Result<Rule>> selectMicroFlow)
            : base(showLabel, microFlowExpressionContext, selectMicroFlow)
        {
        }

        protected override MicroflowCallControlBase<Rule, RuleIdentifier, RuleCallParameterMapping, RuleParameterIdentifier> CreateControl()
        {
            return new RuleCallControl();
        }
    }
    #endregion
}
