using System;

namespace Zenranix.Modeler.Utility.DIContainer
{
    /// <summary>
    /// The process-wide container, for the classes that are not made by the container themselves.
    /// The startup sets it with Initialize before anything is resolved.
    /// </summary>
    public static class ServiceLocator
    {
        private static IContainer container;

        public static void Initialize(IContainer newContainer)
        {
            container = newContainer;
        }

        public static T Resolve<T>()
        {
            if (container == null)
                throw new InvalidOperationException("The service locator has not been initialized.");
            return container.Resolve<T>();
        }
    }
}
