/*
 * Separates Java action files from Java proxy files. JavaAction is the default value, 0.
 */
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Dependencies
{
    public enum JavaFileKind
    {
        JavaAction,
        JavaProxy
    }
}
