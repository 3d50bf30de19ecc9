using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Reflection;

namespace Zenranix.Modeler.Plugins
{
    public class ModelerAssemblySource : IAssemblySource
    {
        private static string PluginDir
        {
            get { return Path.Combine(ModelerCore.ModelerDirectory, "plugins"); }
        }

        /// <summary>
        /// Parts are found both in this assembly and in any assembly in the plugins folder next to
        /// the Modeler.
        /// </summary>
        public System.ComponentModel.Composition.Primitives.ComposablePartCatalog GetCatalog()
        {
            //The main assembly that holds this code
            var catalog = new AssemblyCatalog(Assembly.GetExecutingAssembly());
            //The plugins directory with plugin assemblies
            var dirCatalog = new DirectoryCatalog(PluginDir);
            //Both
            return new AggregateCatalog(catalog, dirCatalog);
        }
    }
}
