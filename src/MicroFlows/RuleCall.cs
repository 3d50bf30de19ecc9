/*
 * Concrete call to a rule, stored as the RuleCall model class. It fixes the generic call base to
 * rule types and supplies the factories the base needs: rule parameter identifiers, rule
 * identifiers parsed from text, and mappings owned by this call. The short constructor starts with
 * no rule and an empty mapping list.
 */
#region 

using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Projects.Conversions;
using Zenranix.Modeler.Utility;

#endregion

namespace Zenranix.Modeler.MicroFlows
{
    [ModelClass("Microflows", "RuleCall")]
    public class RuleCall : MicroflowCallBase<Rule, RuleIdentifier, RuleCallParameterMapping, RuleParameterIdentifier>
    {
        public RuleCall(IDocumentObject container, RuleIdentifier microflowId, IEnumerable<RuleCallParameterMapping> parameterMappings)
            : base(container, microflowId, parameterMappings)
        {
        }

        public RuleCall(IDocumentObject container) : this(container, null, new List<RuleCallParameterMapping>())
        {
        }

        #region Required by storage system

        /// <summary>
        /// Exposes the base's mapping list under the ParameterMappings model property so that the
        /// storage system can read and fill it. It returns the same list object, not a copy.
        /// </summary>
        [ModelProperty("ParameterMappings")]
        protected UndoAwareList<RuleCallParameterMapping> DbParameterMappings
        {
            get { return parameterMappings; }
        }

        #endregion

        /// <summary>
        /// Used by CheckParameters to build the identifier that each rule parameter's mapping must
        /// match.
        /// </summary>
        protected internal override RuleParameterIdentifier CreateParameterIdentifier(RuleIdentifier microflowId, string name)
        {
            return new RuleParameterIdentifier(microflowId, name);
        }

        public override RuleIdentifier CreateMicroflowIdentifier(string text)
        {
            return RuleIdentifier.FromString(text);
        }

        public override RuleCallParameterMapping CreateParameterMapping(RuleParameterIdentifier parameterId, Expressions.MicroFlowExpression argument)
        {
            // The new mapping's container is this call.
            return new RuleCallParameterMapping(this, parameterId, argument);
        }
    }
}
