/*
 * Binds the generic call machinery to ordinary microflows. The factory overrides let
 * MicroflowCallBase create microflow-specific identifiers and parameter mappings, and each new
 * mapping is owned by this call.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MicroFlows
{
    [ModelClass("Microflows", "MicroflowCall")]
    public class MicroflowCall : MicroflowCallBase<IMicroflow, MicroflowIdentifier, MicroflowCallParameterMapping, MicroflowParameterIdentifier>
    {
        public MicroflowCall(Common.IDocumentObject container, MicroflowIdentifier microflowId,
                             IEnumerable<MicroflowCallParameterMapping> parameterMappings)
            : base(container, microflowId, parameterMappings)
        {
        }

        /// <summary>
        /// Starts with a null microflow identifier and an empty mapping list.
        /// </summary>
        internal MicroflowCall(Common.IDocumentObject container)
            : this(container, null, new List<MicroflowCallParameterMapping>())
        {
        }

        /// <summary>
        /// Exposes the base's mapping list under the name ParameterMappings with Serialize
        /// retention, so the mappings are stored with the call.
        /// </summary>
        [ModelProperty("ParameterMappings", RetentionType.Serialize)]
        protected UndoAwareList<MicroflowCallParameterMapping> DbParameterMappings
        {
            get { return parameterMappings; }
        }

        protected internal override MicroflowParameterIdentifier CreateParameterIdentifier(MicroflowIdentifier microflowId, string name)
        {
            return new MicroflowParameterIdentifier(microflowId, name);
        }

        public override MicroflowIdentifier CreateMicroflowIdentifier(string text)
        {
            // Parses the identifier from its text form.
            return MicroflowIdentifier.FromString(text);
        }

        public override MicroflowCallParameterMapping CreateParameterMapping(MicroflowParameterIdentifier parameterId, Expressions.MicroFlowExpression argument)
        {
            return new MicroflowCallParameterMapping(this, parameterId, argument);
        }
    }
}
