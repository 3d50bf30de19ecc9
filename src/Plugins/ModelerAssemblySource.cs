using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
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
            var catalog = GetAssemblyCatalog(Assembly.GetExecutingAssembly());
            //The plugins directory with plugin assemblies
            var dirCatalog = new DirectoryCatalog(PluginDir);
            //Both
            return new AggregateCatalog(catalog, dirCatalog);
        }

        /// <summary>
        /// Where WPF cannot be loaded (Mono) the assembly's WPF windows and controls cannot be loaded
        /// either; the parts are then taken from the types that can.
        /// </summary>
        private static System.ComponentModel.Composition.Primitives.ComposablePartCatalog GetAssemblyCatalog(Assembly assembly)
        {
            try
            {
                assembly.GetTypes();
                return new AssemblyCatalog(assembly);
            }
            catch (ReflectionTypeLoadException e)
            {
                return new TypeCatalog(e.Types.Where(t => t != null && CanReflectMembers(t)));
            }
        }

        /// <summary>
        /// False for a type with a member whose signature names a type that cannot be loaded; MEF
        /// would fail on it while it looks for exports.
        /// </summary>
        private static bool CanReflectMembers(System.Type type)
        {
            try
            {
                foreach (var member in type.GetMembers(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static))
                {
                    member.IsDefined(typeof(System.ComponentModel.Composition.ExportAttribute), false);
                    member.IsDefined(typeof(System.ComponentModel.Composition.ImportAttribute), false);
                }
                return true;
            }
            catch (System.Exception e) when (e is FileNotFoundException || e is System.TypeLoadException)
            {
                return false;
            }
        }
    }
}
