/*
 * Split condition that decides an exclusive split by calling a rule. It owns a RuleCall and takes
 * its type from the rule's return type. Postprocessing, usages, variables and checks are forwarded
 * to the call. It adds one extra check, which reports an error when the selected rule is the same
 * document as the one containing the split.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MicroFlows
{
    [ModelClass("Microflows", "RuleSplitCondition")]
    public class RuleSplitCondition : SplitCondition, IPostprocess
    {
        #region Constructors
        public RuleSplitCondition(ExclusiveSplit container)
            : base(container)
        {
            // Starts with no rule selected, so Type is Unknown and Check reports that no microflow
            // is selected until one is chosen.
            RuleCall = new RuleCall(this);
        }
        #endregion

        #region Properties

        [ModelProperty("RuleCall")]
        public RuleCall RuleCall { get; set; }

        public override DataType Type
        {
            get
            {
                var rule = RuleCall.Microflow;
                // An unresolved rule gives DataType.Unknown instead of failing.
                return rule != null ? rule.ReturnType : DataType.Unknown;
            }
        }

        #endregion

        #region IPostprocess Members

        public void Postprocess()
        {
            // Supplies the containing split's scope variables to the call's argument mappings.
            RuleCall.CrappyPostprocess(this.Container.ScopeVariables);
        }
        #endregion

        #region SplitCondition Members

        public override void CollectUsages(Usages usages)
        {
            RuleCall.CollectUsages(usages);
        }

        public override IEnumerable<Pointer<string>> Variables
        {
            // The call implements IUseVariable, so its argument expressions supply the referenced
            // variables.
            get { return UseVariablesUtil.GetVariables(RuleCall); }
        }

        public override void Check(Problems problems)
        {
            var microflow = Container.GetMicroflow();
            RuleCall.Check(microflow, this, problems);

            var rule = RuleCall.Microflow;
            // Casting both sides to object compares references, so the error fires only when the
            // selected rule is the very document that contains this split.
            if ((object)rule == (object)microflow)
            {
                problems.AddError("Selected rule cannot be the same as the rule of which this split is part of.").At(this);
            }
        }

        #endregion
    }
}
