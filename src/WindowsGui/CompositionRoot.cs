using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Reflection;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Logging;
using SimpleInjector;
using SimpleInjector.Advanced;

namespace Zenranix.Modeler.WindowsGui
{
    internal class CompositionRoot
    {
        private static readonly ILogger logger = LogManager.GetCurrentClassLogger();

        private readonly Container container;

        public CompositionRoot()
        {
            container = new Container();
            Configure(container);
        }

        private static void Configure(Container container)
        {
            logger.Debug("Configuring container...");

            // Every registration the container makes without an explicit lifestyle becomes a
            // singleton, including the collection members from RegisterAll.
            container.Options.LifestyleSelectionBehavior = new SingletonLifestyleSelectionBehavior();

            // GetTypes throws if any type in a scanned assembly cannot be loaded, so one bad
            // plug-in library stops startup.
            var allTypes = GetModelerAssemblies().SelectMany(a => a.GetTypes()).ToList();

            var singleServices = RegisterSingleServices(container, allTypes);
            var multipleConcreteTypes = RegisterMultipleServices(container, allTypes);

            // A concrete type may appear in only one of the two registration kinds; being both a
            // single-service and a multi-service implementation fails configuration here rather
            // than at resolve time.
            var typesThatHaveBeenRegisteredMoreThanOnce = EnumerableUtil.Duplicates(singleServices.Concat(multipleConcreteTypes)).ToList();
            if (typesThatHaveBeenRegisteredMoreThanOnce.Any())
                throw new InvalidOperationException(String.Format("The following types are registered more than once: {0}",
                    typesThatHaveBeenRegisteredMoreThanOnce.CommaSeparated()));

            // Runs only for types with no explicit registration. Implementations of multi-service
            // interfaces pass through to default handling; any other interface or concrete class
            // fails, so components must depend on registered interfaces only.
            container.ResolveUnregisteredType += (sender, args) =>
            {
                if (!multipleConcreteTypes.Contains(args.UnregisteredServiceType))
                {
                    if (args.UnregisteredServiceType.IsInterface)
                        throw new InvalidOperationException(String.Format("No implementation registered for interface: {0}",
                            args.UnregisteredServiceType.FullName));

                    throw new InvalidOperationException(String.Format("Cannot depend on a concrete type: {0}",
                        args.UnregisteredServiceType.FullName));
                }
            };

            logger.Debug("Done configuring container.");
        }

        private static ISet<Assembly> GetModelerAssemblies()
        {
            var assemblies = new HashSet<Assembly>();

            // The assembly containing the MainForm is always needed.
            assemblies.Add(typeof(WindowsGui.MainForm).Assembly);

            // Attempt to load assemblies by file, because not all assemblies are loaded yet at this time (especially not IModuleAssembly).
            var directoryInfo = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            logger.Debug("Loading assemblies from {0}.", directoryInfo);
            // Only files matching this pattern in the base directory are scanned; a plug-in named
            // otherwise is never registered. The HashSet drops an assembly that is both already
            // referenced and found on disk.
            foreach (var fileInfo in directoryInfo.GetFiles("Zenranix.Modeler.*.dll"))
            {
                logger.Trace("Loading '{0}'...", fileInfo.Name);
                try
                {
                    assemblies.Add(Assembly.LoadFrom(fileInfo.FullName));
                }
                catch (Exception ex)
                {
                    logger.FatalException(String.Format("An exception occurred while loading '{0}'.", fileInfo.Name), ex);
                    // A load failure is logged and rethrown, so startup never continues with a
                    // partial set of services.
                    throw;
                }
            }
            logger.Debug("Found {0} assemblies.", assemblies.Count);
            return assemblies;
        }

        /// <summary>
        /// For every single service interface and the single concrete type that implements it, do
        /// container.Register(serviceType, concreteType, singleton).
        /// </summary>
        /// <returns>A list of concrete types that were registered.</returns>
        private static IList<Type> RegisterSingleServices(Container container, IList<Type> allTypes)
        {
            var registrations = GetServiceTypes(allTypes, false)
                // pair all service types with all concrete service types that implement it
                .Select(serviceType => new { serviceType, concreteTypes = GetConcreteTypes(allTypes, serviceType, true) })
                // since we only want to register single services here, ignore all other service type
                .Where(a => a.concreteTypes.Count == 1)
                // we now know that there is exactly one concrete type for this service type. 
                // pair the service type with its single concrete service type.
                .Select(a => new { a, registration = new { ServiceType = a.serviceType, ConcreteType = a.concreteTypes[0] } })
                .ToList();

            // now we know what types to register and what service types they implement.
            // group all service types by the concrete type.
            var registrationsByConcreteType = registrations.GroupBy(a => a.registration.ConcreteType, a => a.registration.ServiceType).ToList();
            foreach (var registrationsForConcreteType in registrationsByConcreteType)
            {
                var concreteType = registrationsForConcreteType.Key;
                var serviceTypes = registrationsForConcreteType.ToList();

                // create ONE registration for this concrete type and use a shared Lifestyle.
                var registration = Lifestyle.Singleton.CreateRegistration(concreteType, container);
                // The concrete type is registered as well, under the same single instance.
                container.AddRegistration(concreteType, registration);
                foreach (var serviceType in serviceTypes)
                {
                    if (logger.IsTraceEnabled)
                        logger.Trace("Adding registration for {0}: {1}.", serviceType.FullName, concreteType.FullName);
                    container.AddRegistration(serviceType, registration);
                }
            }
            return registrationsByConcreteType.Select(s => s.Key).ToList();
        }

        /// <summary>
        /// For every multiple services interface, do 
        /// container.RegisterAll(serviceInterface, concreteTypes)
        /// </summary>
        private static IList<Type> RegisterMultipleServices(Container container, IList<Type> allTypes)
        {
            var registrations =
                GetServiceTypes(allTypes, true)
                    // pair all service types with all concrete service types that implement it
                    .Select(serviceType => new { serviceType, concreteTypes = GetConcreteTypes(allTypes, serviceType, false) })
                    .Select(a => new { a.serviceType, a.concreteTypes }).ToList();

            foreach (var registration in registrations)
            {
                if (logger.IsTraceEnabled)
                    logger.Trace("Adding registrations for {0}: {1}.", registration.serviceType.FullName, String.Join(", ", registration.concreteTypes.Select(t => t.FullName)));
                // Multi-service members are found without requiring [Service], so this check is
                // what rejects an implementation marked with neither [Service] nor [Export].
                var typesThatLackAttribute = // check that each concrete type has an attribute: [Service], or [Export] for multiple services.
                    registration.concreteTypes.Where(t => !HasAttribute<ServiceAttribute>(t) && !HasAttribute<ExportAttribute>(t)).ToList();

                if (typesThatLackAttribute.Any())
                    throw new InvalidOperationException(String.Format("The following types implement {0}, but lack the [Service] attribute: {1}.",
                        registration.serviceType.FullName,
                        typesThatLackAttribute.Select(t => t.FullName).CommaSeparated()));
                container.RegisterAll(registration.serviceType, registration.concreteTypes);
            }

            return registrations.SelectMany(s => s.concreteTypes).Distinct().ToList();
        }

        private static IEnumerable<Type> GetServiceTypes(IList<Type> allTypes, bool multiple)
        {
            // An interface with [RegisterAll] is multi-service and one without is single-service,
            // so each interface falls into exactly one of the two kinds.
            var expectedNumberOfRegisterAllAttributes = multiple ? 1 : 0;
            return allTypes.Where(serviceType => serviceType.IsInterface &&
                                                !serviceType.IsNested && // compiler-generated  per-method interfaces for MarkupExtension.
                                                !serviceType.IsGenericTypeDefinition &&
                                                 serviceType.GetCustomAttributes(typeof(RegisterAllAttribute), false).Count() == expectedNumberOfRegisterAllAttributes
                );
        }

        private static IList<Type> GetConcreteTypes(IList<Type> allTypes, Type serviceType, bool requireServiceAttribute)
        {
            return allTypes.Where(type => Implements(type, serviceType, requireServiceAttribute)).ToList();
        }

        /// <summary>
        /// True only for top-level, non-abstract, non-generic classes assignable to the interface,
        /// optionally also marked [Service].
        /// </summary>
        private static bool Implements(Type type, Type interfaceType, bool requireServiceAttribute)
        {
            var concrete = type.IsClass &&
                !type.IsNested && // compiler-generated classes for anonymous methods.
                !type.IsAbstract &&
                !type.IsGenericTypeDefinition;
            return concrete &&
                   (!requireServiceAttribute || HasAttribute<ServiceAttribute>(type)) &&
                   interfaceType.IsAssignableFrom(type);
        }

        private static bool HasAttribute<TAttribute>(Type type) where TAttribute : Attribute
        {
            return type.GetCustomAttributes(typeof(TAttribute), false).Any();
        }

        /// <summary>
        /// The main form is the root; all its dependencies are built, as singletons, on this first
        /// resolve.
        /// </summary>
        public IMainForm ResolveMainForm()
        {
            logger.Debug("Resolving root...");
            var hostForm = container.GetInstance<IMainForm>();
            logger.Debug("Done resolving root.");
            return hostForm;
        }

        private class SingletonLifestyleSelectionBehavior : ILifestyleSelectionBehavior
        {
            public Lifestyle SelectLifestyle(Type serviceType, Type implementationType)
            {
                return Lifestyle.Singleton;
            }
        }
    }
}
