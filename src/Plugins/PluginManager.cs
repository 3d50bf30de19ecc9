/*
 * Discovers IPlugin implementations through MEF from the catalog supplied by the assembly source,
 * then forwards initialization and project open and close notifications to each one. Init must be
 * called first, because Plugins is filled only by ComposeParts. Failures to load plugin types are
 * rethrown as a single InvalidOperationException that lists every loader exception on its own
 * line. GetStorageAssemblies returns the executing assembly plus every plugin's assembly as a set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Reflection;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Plugins
{
    internal class PluginManager
    {
        /// <summary>
        /// Filled by MEF through ImportMany during ComposeParts; it is null until Init has run.
        /// </summary>
        [ImportMany]
        public IEnumerable<IPlugin> Plugins { get; [UsedImplicitly] private set;  }
        private readonly IAssemblySource assemblySource;

        internal PluginManager(IAssemblySource assemblySource)
        {
            this.assemblySource = assemblySource;
        }

        public void Init(IModelerCore modelerCore)
        {
            try
            {
                var container = new CompositionContainer(assemblySource.GetCatalog());
                container.ComposeParts(this);
            }
            catch (System.Reflection.ReflectionTypeLoadException ex)
            {
                var newline = System.Environment.NewLine;
                var message = "One or more errors occurred while loading plug-ins:";
                foreach (var item in ex.LoaderExceptions)
                {
                    message = message + newline + item;
                }
                throw new InvalidOperationException(message, ex);
            }

            // Plugins are initialized in enumeration order, so an exception from one stops the
            // plugins after it.
            foreach (IPlugin p in Plugins)
            {
                p.Init(modelerCore);
            }
        }

        public void HandleProjectOpened(IProject project)
        {
            foreach (IPlugin p in Plugins)
                p.HandleProjectOpened(project);
        }

        public void HandleProjectClosed(IProject project)
        {
            foreach (IPlugin p in Plugins)
                p.HandleProjectClosed(project);
        }

        public HashSet<Assembly> GetStorageAssemblies()
        {
            IEnumerable<Assembly> secondPartyPlugins = Plugins.Select(p => p.GetType().Assembly);

            // Collecting into a set removes duplicates when several plugins share an assembly or
            // live in the executing one.
            return ObjectUtil.Singleton(Assembly.GetExecutingAssembly()).Concat(secondPartyPlugins).ToSet();
        }
    }
}
