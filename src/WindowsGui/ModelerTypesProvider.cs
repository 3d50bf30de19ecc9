namespace Zenranix.Modeler.WindowsGui
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.IO;
    using Zenranix.Modeler.Utility;
    using Zenranix.Modeler.Utility.DIContainer;
    using Zenranix.Modeler.Utility.Logging;

    /// <summary>
    /// Determines the types to use for the Modeler.
    /// </summary>
    internal class ModelerTypesProvider : ITypesProvider
    {
        private static readonly ILogger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Gets a list of types that will be used by the Modeler.
        /// </summary>
        /// <returns>A list of types that will be used by the Modeler.</returns>
        public IList<Type> GetTypes()
        {
            // Assembly.GetTypes throws ReflectionTypeLoadException if any type in a loaded library
            // cannot be resolved, so one broken library stops the whole list.
            return GetAssemblies().SelectMany(a => a.GetTypes()).ToList();
        }

        private static IEnumerable<Assembly> GetAssemblies()
        {
            var directoryInfo = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            logger.Debug("Loading assemblies from {0}.", directoryInfo);

            // ToArray forces loading here, so a failing library throws from this method rather
            // than later when the sequence is enumerated; the host assembly is appended so its own
            // types are included.
            return directoryInfo.GetFiles("Zenranix.Modeler.*.dll").Select(
                fileInfo =>
                {
                    logger.Trace("Loading '{0}'...", fileInfo.Name);
                    try
                    {
                        return Assembly.LoadFrom(fileInfo.FullName);
                    }
                    catch (Exception ex)
                    {
                        // The failure is logged before rethrowing so the file name is recorded
                        // even if the caller swallows or rewraps the exception.
                        logger.FatalException(string.Format("An exception occurred while loading '{0}'.", fileInfo.Name), ex);
                        throw;
                    }
                }).Append(typeof(MainForm).Assembly).ToArray();
        }
    }
}
