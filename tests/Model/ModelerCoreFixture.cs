using System;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.IO;
using System.Linq;
using System.Reflection;
using Zenranix.Modeler.Plugins;

namespace Zenranix.Modeler.Tests.Model
{
    /// <summary>
    /// Starts the program's core once per test run, as the program does on start: the plug-ins
    /// (the registries, e.g. DocumentTypeRegistry) are composed from the Modeler's assembly, then
    /// Database.Init runs with the model classes, then the System module is loaded. Tests that
    /// need no System module also run while its resource is missing: the core is in place
    /// (ModelerCore.Instance) before the System module is loaded, and Project takes a missing
    /// System module as "none".
    /// </summary>
    public static class ModelerCoreFixture
    {
        private static readonly object gate = new object();

        /// <summary>
        /// What loading the System module threw, if it did.
        /// </summary>
        public static Exception SystemModuleError { get; private set; }

        public static void Start()
        {
            lock (gate)
            {
                if (ModelerCore.IsInitalized)
                    return;
                try
                {
                    new ModelerCore(new LoadableTypes());
                }
                catch (Exception e) when (ModelerCore.IsInitalized && e.StackTrace.Contains("LoadSystemModule"))
                {
                    SystemModuleError = e;
                }
            }
        }

        /// <summary>
        /// The Modeler's parts, as ModelerAssemblySource gives them, but only from the types whose
        /// members can be reflected: under Mono the WPF types cannot, and MEF fails on them.
        /// </summary>
        private class LoadableTypes : IAssemblySource
        {
            public ComposablePartCatalog GetCatalog()
            {
                Type[] types;
                try
                {
                    types = typeof(ModelerCore).Assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                return new TypeCatalog(types.Where(CanReflectMembers));
            }

            private static bool CanReflectMembers(Type type)
            {
                try
                {
                    new TypeCatalog(type).Parts.ToList();
                    return true;
                }
                catch (Exception e) when (e is FileNotFoundException || e is TypeLoadException)
                {
                    return false;
                }
            }
        }
    }
}
