/*
 * Identifies a Java action parameter by its parent Java action's identifier plus its name. The
 * parameters of that one action form the scope in which the name is resolved.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.JavaActions
{
    [UIName("Java action parameter")]
    public class JavaActionParameterIdentifier : IdentifierWithParent<JavaActionParameterIdentifier, JavaActionParameter, JavaAction>
    {
        public JavaActionParameterIdentifier(JavaActionIdentifier javaActionIdentifier, string name) : base(javaActionIdentifier, name)
        {
        }

        /// <summary>
        /// Only the parent action's own parameters are searched, so equal names on different
        /// actions do not clash.
        /// </summary>
        protected override IEnumerable<JavaActionParameter> GetObjectsInSameScope(JavaAction parent)
        {
            return parent.Parameters;
        }

        [FromStorage]
        public static new JavaActionParameterIdentifier FromString(string text)
        {
            // The two types give the chain of parent identifiers, module then Java action,
            // expected when parsing stored text.
            return Identifier.FromString<JavaActionParameterIdentifier>(text, typeof(ModuleIdentifier), typeof(JavaActionIdentifier));
        }
    }
}
