using System;
using System.Reflection;

namespace Zenranix.Modeler.Utility
{
    public static class TypeUtil
    {
        /// <summary>
        /// Creates an object of the type through its constructor (public or not) that takes
        /// exactly the given argument types.
        /// </summary>
        public static object InvokeConstructor(Type type, Type[] argumentTypes, params object[] arguments)
        {
            var constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, argumentTypes, null);
            if (constructor == null)
                throw new MissingMethodException(type.FullName, ".ctor");
            return constructor.Invoke(arguments);
        }
    }
}
