/*
 * Identifies a Java action by its module identifier and action name, handing both unchanged to the
 * generic named-document identifier base.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.JavaActions
{
    [UINameAttribute("Java action")]
    public class JavaActionIdentifier : NamedDocumentIdentifier<JavaActionIdentifier, JavaAction>
    {
        public JavaActionIdentifier(ModuleIdentifier moduleIdentifier, string actionName)
            :
                base(moduleIdentifier, actionName)
        {
        }
    }
}
