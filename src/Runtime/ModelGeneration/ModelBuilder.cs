/*
 * Builds in-memory Java model descriptions from storage-cached types. Starting from one type, it
 * collects every cached type reachable through persistent and derived properties. It then turns
 * classes and interfaces into ModelClass and ModelInterface objects with superclasses, interfaces,
 * imports and properties, and records enums met while mapping property types. Afterwards it drops
 * every entry whose .NET type comes from an assembly other than the filter. Package names combine
 * the assembly's attribute prefix with the lowercased model namespace, and names get the "Model"
 * prefix. Classes, Interfaces and Enums are never cleared, so repeated BuildModel calls append.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Storage.Caches;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Runtime.ModelGeneration
{
  internal class ModelBuilder
  {
    private const string CLASS_PREFIX = "Model";
    private const string INTERFACE_PREFIX = "Model";

    /// <summary>
    /// Property names are compared against these after lowercasing, so both "type" and "Type" are
    /// escaped.
    /// </summary>
    private static readonly List<string> scalaReservedWords = new List<string> { "class", "type", "object" };

    private readonly ITypeCache typeCache;
    private readonly AssemblyAttributeCache attributeCache;

    private readonly List<ModelClass> classes = new List<ModelClass>();
    private readonly List<ModelInterface> interfaces = new List<ModelInterface>();
    private readonly List<ModelEnum> enums = new List<ModelEnum>();

    public ModelBuilder(ITypeCache typeCache, AssemblyAttributeCache attributeCache)
    {
      this.typeCache = typeCache;
      this.attributeCache = attributeCache;
    }

    public List<ModelClass> Classes
    {
      get { return classes; }
    }

    public List<ModelInterface> Interfaces
    {
      get { return interfaces; }
    }

    public List<ModelEnum> Enums
    {
      get { return enums; }
    }

    public void BuildModel(Type startType, Assembly filterAssembly)
    {
      var collectedTypes = new List<CachedType>();
      // All reachable types are collected before any model object is made; enums are added later,
      // while properties are mapped inside CreateModelClass and CreateModelInterface.
      CollectTypes(typeCache, startType, collectedTypes);

      classes.AddRange(collectedTypes.Where(t => !t.Type.IsInterface).Select(CreateModelClass));
      interfaces.AddRange(collectedTypes.Where(t => t.Type.IsInterface).Select(CreateModelInterface));

      // Filtering runs after creation, so types from other assemblies can still serve as
      // superclasses, interfaces or imports but are not emitted themselves.
      classes.RemoveAll(c => c.Type.Assembly != filterAssembly);
      interfaces.RemoveAll(i => i.Type.Assembly != filterAssembly);
      enums.RemoveAll(e => e.Type.Assembly != filterAssembly);
    }

    private static void CollectTypes(ITypeCache typeCache, Type type, List<CachedType> types)
    {
      var cachedType = typeCache.FindCachedType(type);

      // The Contains check stops the recursion on cycles. A type marked
      // DoNotGenerateJavaModelClass is skipped, and so is anything reachable only through it.
      if (types.Contains(cachedType) || cachedType.Attribute.DoNotGenerateJavaModelClass)
        return;

      types.Add(cachedType);

      foreach (var property in cachedType.GetProperties(StoragePropertyType.Persistent | StoragePropertyType.Derived, StorageMoment.Design, true))
      {
        // Every cached type that is assignable to or from the property's element type is
        // collected, so both supertypes and subtypes of a referenced type are included.
        foreach (var t in typeCache.Types)
        {
          if (t.IsAssignableFrom(property.ElementType) || property.ElementType.IsAssignableFrom(t))
            CollectTypes(typeCache, t, types);
        }
      }
    }

    private ModelClass CreateModelClass(CachedType type)
    {
      var javaPackageName = GetJavaPackageName(type.Type, type.Attribute.Namespace);
      var javaClassName = GetJavaClassName(type.Attribute.Name);

      // This is the default superclass, used when the .NET base type is not in the type cache.
      var superClass = new ModelClass(null, "com.zenranix.modelstorage", "ModelElementImpl", "", true, null);
      if (typeCache.HasType(type.Type.BaseType))
      {
        // The superclass model is rebuilt recursively for each class, including its own properties
        // and interfaces.
        superClass = CreateModelClass(typeCache.FindCachedType(type.Type.BaseType));
      }

      var clazz = new ModelClass(type.Type, javaPackageName, javaClassName, type.Attribute.QualifiedName, type.Type.IsAbstract, superClass);
      clazz.AddImport("java.util.UUID");
      clazz.AddImport(superClass.PackageName + "." + superClass.Name);
      FillModelEntity(type, clazz);

      return clazz;
    }

    private ModelInterface CreateModelInterface(CachedType type)
    {
      var javaPackageName = GetJavaPackageName(type.Type, type.Attribute.Namespace);
      var javaInterfaceName = GetJavaInterfaceName(type.Attribute.Name);

      var interfaze = new ModelInterface(type.Type, javaPackageName, javaInterfaceName, type.Attribute.QualifiedName);
      FillModelEntity(type, interfaze);

      return interfaze;
    }

    private void FillModelEntity(CachedType type, ModelEntityType modelEntity)
    {
      modelEntity.AddImport("com.zenranix.modelstorage.ModelElement");

      // Only interfaces known to the type cache are mapped, each as a newly built ModelInterface.
      var interfaces = type.Type.GetInterfaces().Where(t => typeCache.HasType(t)).Select(t => CreateModelInterface(typeCache.GetCachedType(t)));
      foreach (var @interface in interfaces)
      {
        modelEntity.AddInterface(@interface);
      }

      foreach (var interfaceName in type.Attribute.JavaInterfaces)
      {
        modelEntity.AddJavaInterface(interfaceName);
      }

      var baseType = type.Type.BaseType.Apply(t => typeCache.FindCachedType(t));
      // Properties whose names already appear on the base type are left to the superclass, so each
      // level emits only the properties it adds.
      var baseTypePropertyNames = baseType.ApplySingleton().SelectMany(t => t.GetProperties(StoragePropertyType.Any, StorageMoment.Design, true)).Select(p => p.Attribute.Name).ToSet();
      var properties = type.GetProperties(StoragePropertyType.Any, StorageMoment.Design, true).Where(p =>
      {
        return !baseTypePropertyNames.Contains(p.Attribute.Name);
      });
      foreach (var property in properties)
      {
        ProcessProperty(property, modelEntity);
      }
    }

    private ModelEnum CreateModelEnum(Type enumType)
    {
      var attribute = FindEnumAttribute(enumType);

      // Without an attribute, the third dotted segment of the .NET namespace is used, so "A.B.C.D"
      // gives "C". The namespace needs at least three segments.
      var namespaceFragment = attribute != null ? attribute.Namespace : enumType.Namespace == null ? "" : enumType.Namespace.Split('.')[2];
      var name = attribute != null ? attribute.Name : enumType.Name;
      var javaPackageName = GetJavaPackageName(enumType, namespaceFragment);
      var javaClassName = GetJavaClassName(name);
      var enumDeclaration = new ModelEnum(enumType, javaPackageName, javaClassName);
      // Member names are added in Enum.GetValues order, which is ascending by underlying value.
      foreach (var enumMember in Enum.GetValues(enumType))
      {
        enumDeclaration.AddValue(enumMember.ToString());
      }

      return enumDeclaration;
    }

    private static ModelEnumAttribute FindEnumAttribute(Type enumType)
    {
      var attributes = (ModelEnumAttribute[])enumType.GetCustomAttributes(typeof(ModelEnumAttribute), false);
      return attributes.Length == 0 ? null : attributes[0];
    }

    private void ProcessProperty(CachedProperty property, ModelEntityType clazz)
    {
      // convert data type into java data type (or model class for internal types)
      string javaTypeName;
      Type type = property.ElementType;
      // The checks run in order: primitives first, then cached model types, then convertible types
      // mapped to String or Array[Byte], then enums. Any other type throws.
      if (type == typeof(bool))
        javaTypeName = "Boolean";
      else if (type == typeof(int))
        javaTypeName = "Int";
      else if (type == typeof(long))
        javaTypeName = "Long";
      else if (type == typeof(double))
        javaTypeName = "Double";
      else if (type == typeof(DateTime))
        javaTypeName = "java.util.Date";
      else if (type == typeof(string))
        javaTypeName = "String";
      else if (type == typeof(Guid))
        javaTypeName = "java.util.UUID";
      else if (typeCache.HasType(type))
      {
        var cachedType = typeCache.FindCachedType(type);
        clazz.AddImport(GetJavaQualifiedClassName(cachedType));
        javaTypeName = GetJavaClassName(cachedType.Attribute.Name);
      }
      else if (typeCache.CanConvertType(type))
        javaTypeName = typeCache.GetConversionType(type) == ConversionType.String ? "String" : "Array[Byte]";
      else if (type.IsEnum)
      {
        var enumModel = CreateModelEnum(type);
        // Enums are deduplicated by name and package, so an enum used by several properties is
        // added once, while each entity still gets its import.
        if (!enums.Exists(e => e.Name == enumModel.Name && e.PackageName == enumModel.PackageName)) enums.Add(enumModel);
        clazz.AddImport(string.Format("{0}.{1}", enumModel.PackageName, enumModel.Name));
        javaTypeName = enumModel.Name;
      }
      else
        throw new InvalidOperationException("Unsupported type " + type.FullName);

      clazz.AddImport("com.zenranix.modelstorage.ModelProperty");
      var declaringType = property.Property.DeclaringType.ThrowIfNull();
      // The getter is marked as an override when the attribute asks for it or when the property is
      // declared on a cached interface.
      var getterIsOverride = property.Attribute.JavaGetterIsOverride || (declaringType.IsInterface && typeCache.HasType(declaringType));
      // The field name lowercases the first letter and then escapes reserved words, so "Type"
      // becomes "type" and then "_type". The property is a pointer when its storage type is
      // Internal.
      clazz.AddProperty(property.Attribute.Name, GetJavaPropertyName(property.Attribute.Name.LowerCaseFirst()), javaTypeName, property.IsList, property.Attribute.StorageType == StorageType.Internal, getterIsOverride);
    }

    private static string GetJavaPropertyName(string propertyName)
    {
      return !scalaReservedWords.Contains(propertyName.ToLowerInvariant()) ? propertyName : string.Format("_{0}", propertyName);
    }

    private string GetJavaPackageName(Type type, string modelClassNamespace)
    {
      // For example, prefix "a.b" and namespace "Pages" give "a.b.pages". The attribute cache
      // throws if the assembly lacks the attribute.
      return string.Format("{0}.{1}", attributeCache[type.Assembly].PackagePrefix, modelClassNamespace.ToLowerInvariant());
    }

    private static string GetJavaClassName(string modelClassName)
    {
      return string.Format("{0}{1}", CLASS_PREFIX, modelClassName);
    }

    private static string GetJavaInterfaceName(string modelInterfaceName)
    {
      return string.Format("{0}{1}", INTERFACE_PREFIX, modelInterfaceName);
    }

    private string GetJavaQualifiedClassName(CachedType type)
    {
      return string.Format("{0}.{1}", GetJavaPackageName(type.Type, type.Attribute.Namespace), GetJavaClassName(type.Attribute.Name));
    }
  }
}
