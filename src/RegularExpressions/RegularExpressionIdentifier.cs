/*
 * Identifies a regular expression document by the module that holds it and its name, handing both
 * to the generic named-document identifier base.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.RegularExpressions
{
    [UINameAttribute("Regular expression")]
    public class RegularExpressionIdentifier : NamedDocumentIdentifier<RegularExpressionIdentifier, RegularExpression>
    {
        public RegularExpressionIdentifier(ModuleIdentifier moduleId, string regExName) : base(moduleId, regExName)
        {
        }
    }
}
