using System;

namespace Zenranix.Modeler.Storage
{
    /// <summary>
    /// Marks a class as a model class; the storage name is "Namespace$Name".
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class ModelClassAttribute : Attribute
    {
        public ModelClassAttribute(string @namespace, string name)
        {
            Namespace = @namespace;
            Name = name;
            OldQualifiedNames = new string[0];
            JavaInterfaces = new string[0];
        }

        public string Namespace { get; private set; }

        public string Name { get; private set; }

        public string QualifiedName
        {
            get { return Namespace + "$" + Name; }
        }

        /// <summary>
        /// Storage names the class had before, so older files still load.
        /// </summary>
        public string[] OldQualifiedNames { get; set; }

        /// <summary>
        /// The class's stored properties change independently of each other (for merging).
        /// </summary>
        public bool IndependentProperties { get; set; }

        public bool DoNotGenerateJavaModelClass { get; set; }

        public string[] JavaInterfaces { get; set; }
    }

    /// <summary>
    /// Marks an interface whose implementations are stored as model objects.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface, Inherited = false)]
    public class ModelInterfaceAttribute : ModelClassAttribute
    {
        public ModelInterfaceAttribute(string @namespace, string name)
            : base(@namespace, name)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Enum, Inherited = false)]
    public class ModelEnumAttribute : Attribute
    {
        public ModelEnumAttribute(string @namespace, string name)
        {
            Namespace = @namespace;
            Name = name;
        }

        public string Namespace { get; private set; }

        public string Name { get; private set; }
    }

    /// <summary>
    /// Marks a property that is stored under the given name with the given retention.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public class ModelPropertyAttribute : Attribute
    {
        public ModelPropertyAttribute()
            : this(null, RetentionType.Default)
        {
        }

        public ModelPropertyAttribute(string name)
            : this(name, RetentionType.Default)
        {
        }

        public ModelPropertyAttribute(string name, RetentionType retentionType)
        {
            Name = name;
            RetentionType = retentionType;
            StorageType = StorageType.Default;
        }

        public string Name { get; set; }

        public RetentionType RetentionType { get; set; }

        public StorageType StorageType { get; set; }

        /// <summary>
        /// The elements of the list may be merged one by one.
        /// </summary>
        public bool Mergeable { get; set; }

        /// <summary>
        /// The property holds the identity of the object (its GUID).
        /// </summary>
        public bool IsIdentifier { get; set; }

        public bool JavaGetterIsOverride { get; set; }
    }

    /// <summary>
    /// Marks the static method that reads a value of the type from its stored string.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    public class FromStorageAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks the instance method that gives the stored string of a value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = true)]
    public class ToStorageAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks the property that gives the object's container as the user sees it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public class UIContainerAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a static method that creates the object when it is loaded; it takes the container
    /// and is used instead of the constructors.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    public class StorageConstructorAttribute : Attribute
    {
    }

    /// <summary>
    /// An object that can describe itself in text, optionally with its name and its container.
    /// </summary>
    public interface IDescribable
    {
        string GetDescription(bool includeName, bool lower, bool includeContainer);
    }
}
