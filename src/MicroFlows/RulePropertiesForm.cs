using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.MicroFlows
{
    /// <summary>
    /// The properties dialog of a rule: the common microflow properties only.
    /// </summary>
    public class RulePropertiesForm : FormsForm
    {
        public RulePropertiesForm(Rule rule)
            : base(new RulePropertiesFormSpec(rule))
        {
        }

        private class RulePropertiesFormSpec : MicroflowBasePropertiesFormSpec<Rule>
        {
            public RulePropertiesFormSpec(Rule rule)
                : base(rule)
            {
            }
        }
    }
}
