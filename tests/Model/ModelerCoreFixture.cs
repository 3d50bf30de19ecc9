using System;
using System.Runtime.CompilerServices;
using Zenranix.Modeler.Plugins;

namespace Zenranix.Modeler.Tests.Model
{
    /// <summary>
    /// Starts the program's core once per test run, as the program does on start: the plug-ins
    /// (the registries, e.g. DocumentTypeRegistry) are composed by the program's own assembly
    /// source (the Modeler's assembly and the plugins folder beside it), then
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
                // The start has the main window's class (ModelerApplicationContext's field) before the
                // core: composing the plug-ins makes Mono fail the WPF-hosting types, such as the App
                // Store tab, after which a class with such a field (WindowsGUI) no longer loads.
                RuntimeHelpers.RunClassConstructor(typeof(WindowsGUI).TypeHandle);
                try
                {
                    new ModelerCore(new ModelerAssemblySource());
                }
                catch (Exception e) when (ModelerCore.IsInitalized && e.StackTrace.Contains("LoadSystemModule"))
                {
                    SystemModuleError = e;
                }
            }
        }
    }
}
