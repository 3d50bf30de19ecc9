/*
 * Identifies an enumeration value by its parent enumeration's identifier plus the value's name,
 * and resolves it by searching that enumeration's Values. FromString parses stored text, passing
 * the module and enumeration identifier types for the parent parts.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using System.Collections.Generic;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Enumerations
{
    [UIName("EnumerationValue")]
    public class EnumerationValueIdentifier : IdentifierWithParent<EnumerationValueIdentifier, EnumerationValue, Enumeration>
    {
        public EnumerationValueIdentifier(Identifier<Enumeration> enumerationIdentifier, string enumerationValueName) : base(enumerationIdentifier, enumerationValueName)
        {
        }

        [FromStorage]
        public static new EnumerationValueIdentifier FromString(string text)
        {
            return Identifier.FromString<EnumerationValueIdentifier>(text, typeof(ModuleIdentifier), typeof(EnumerationIdentifier));
        }

        protected override IEnumerable<EnumerationValue> GetObjectsInSameScope(Enumeration parent)
        {
            return parent.Values;
        }
    }
}
