using System;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Zenranix.Modeler.Utility
{
    public static class TypeUtil
    {
        /// <summary>
        /// Calls the constructor of the type that takes the given parameter types (public or not), with the given arguments.
        /// </summary>
        public static object InvokeConstructor(Type type, Type[] parameterTypes, params object[] arguments)
        {
            ConstructorInfo constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                                                              null, parameterTypes, null);
            if (constructor == null)
                throw new MissingMethodException(type.FullName, ".ctor");
            try
            {
                return constructor.Invoke(arguments);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
