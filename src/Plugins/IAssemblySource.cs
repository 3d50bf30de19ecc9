/*
 * Supplies a MEF ComposablePartCatalog of composable parts through GetCatalog.
 */
using System.ComponentModel.Composition.Primitives;

namespace Zenranix.Modeler.Plugins
{
    public interface IAssemblySource
    {
        ComposablePartCatalog GetCatalog();
    }
}
