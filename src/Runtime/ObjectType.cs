/*
 * The kinds of runtime object: entity, attribute, association and user role.
 */
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Runtime {
    public enum ObjectType {
        Entity,
        Attribute,
        Association,
        UserRole,
    }
}
