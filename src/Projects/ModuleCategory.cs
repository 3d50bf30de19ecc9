/*
 * A Flags enum of module kinds, so its values combine: SystemAndUser is 1|2 = 3, and All is 1|2|4
 * = 7.
 */
using System;

namespace Zenranix.Modeler.Projects
{
    [Flags]
    public enum ModuleCategory
    {
        System = 1,

        User = 2,

        External = 4,

        SystemAndUser = System | User,

        All = System | User | External,
    }
}
