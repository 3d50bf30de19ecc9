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
                // Mono's System.Web looks up its HTML encoder in the web configuration the first time it encodes (the
                // run files' HtmlEncode formats do), and in the test runner's AppDomain that lookup replaces the
                // tests' App.config (endpoints, settings) for the rest of the run; the program's own domain keeps it.
                System.Web.Util.HttpEncoder.Current = new System.Web.Util.HttpEncoder();
                // As in the program's start, where ModelerApplicationContext names it before InitModeler scans the
                // plug-ins: the main window's type is laid out before the scan finds its WPF tabs unloadable.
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
