/*
 * Supplies the core set of one-time project conversions through a MEF export, together with a
 * weight of 0. Each read of Conversions builds a new list of 21 conversion objects in the fixed
 * order written below.
 */
using System.Collections.Generic;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Images;
using Zenranix.Modeler.MicroFlows.Actions.Calls.MicroflowCallActions;
using Zenranix.Modeler.MicroFlows.Actions.List.ListOperationsActions;
using Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.MicroFlows.Flows.Splits;
using Zenranix.Modeler.Projects.ConversionWizard;
using Zenranix.Modeler.Security;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.MicroFlows.FlowObjects.Gateways;
using System.ComponentModel.Composition;

namespace Zenranix.Modeler.Projects.Conversions
{
    /// <summary>
    /// MEF discovers this class as one of possibly several IOneTimeConversionProvider exports.
    /// </summary>
    [Export(typeof(IOneTimeConversionProvider))]
    internal class CoreConversionsProvider : IOneTimeConversionProvider
    {
        public IEnumerable<IOneTimeConversion> Conversions
        {
            get
            {
                // A new list with new instances is built on every get, so two reads never share
                // conversion objects. The entries keep exactly the order listed here.
                return ListUtil.New<IOneTimeConversion>(
                    new ProjectDocumentConversion(),
                    new AttrValueConversion(),
                    new ListOperationsActionConversion(),
                    new RetrieveActionSourceConversion(),
                    new UnsupportedHashAlgorithmsConversion(),
                    new AddLegacyFileDocumentAndImageAccessRulesConversion(),
                    new ConvertEmptyConstraint(),
                    new InheritanceConversion(),
                    new SortingsContainerConversion(),
                    new ConvertPasswordPolicySettings(),
                    new CaseConversion(),
                    new ImageCollectionToNamedDocumentConversion(),
                    new ExclusiveSplitBooleansToLowerCaseConversion(),
                    new ConvertOldEmptyMicroflowActionReturnVariables(),
                    new MicroflowCallParameterConversion(),
                    new RemoveSystemLicenseManagerModuleRoleConversion(),			      
                    new RemoveDuplicateIDsConversion(),
                    new FixTranslationIDsConversion(),
                    new MicroFlows.ErrorObjectConversion(),
                    new FixIntegrationJavaCodeConversion(),
                    new AdminPasswordConversion()
                    );
            }
        }

        /// <summary>
        /// A constant 0 for this provider, which the consumers of the weight use to compare
        /// providers.
        /// </summary>
        public int Weight
        {
            get { return 0; }
        }
    }
}
