using System;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// The name of a class (or interface) as the user sees it, for example "User role"; Description
    /// uses it for messages and titles.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
    public sealed class UINameAttribute : Attribute
    {
        public UINameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// Marks the property whose value is the object's name as the user sees it; Description uses it
    /// instead of the plain Name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class UINamePropertyAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks an old-style member or type that is kept for existing code; the message says what to use instead.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    public sealed class OldStyleAttribute : Attribute
    {
        public OldStyleAttribute(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }

    /// <summary>
    /// Marks a class as a service that the container registers.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ServiceAttribute : Attribute
    {
    }
}
