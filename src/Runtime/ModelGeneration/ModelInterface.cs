/*
 * Model entity type for an interface, adding nothing to the base constructor's type, package, name
 * and qualified name.
 */
using System;

namespace Zenranix.Modeler.Runtime.ModelGeneration
{
    public class ModelInterface : ModelEntityType
    {
        public ModelInterface(Type type, string packageName, string name, string qualifiedTypeName)
            : base(type, packageName, name, qualifiedTypeName)
        {
        }
    }
}
