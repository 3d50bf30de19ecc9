/*
 * ModelType holds a .NET type with its Java package and name. ModelEntityType adds imports,
 * implemented model interfaces, extra Java interface names and properties, which ModelBuilder
 * fills and the generators read. These lists are exposed read-only and change only through the Add
 * methods.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Runtime.ModelGeneration
{
  public abstract class ModelType
  {
    protected ModelType(Type type, string packageName, string name)
    {
      Type = type;
      PackageName = packageName;
      Name = name;
    }

    public Type Type { get; private set; }
    public string PackageName { get; private set; }
    public string Name { get; private set; }
  }

  public abstract class ModelEntityType : ModelType
  {
    private readonly List<string> imports;
    private readonly List<string> javaInterfaces;
    private readonly List<ModelProperty> properties;
    private readonly List<ModelInterface> interfaces;

    protected ModelEntityType(Type type, string packageName, string name, string qualifiedTypeName)
      : base(type, packageName, name)
    {
      QualifiedTypeName = qualifiedTypeName;
      imports = new List<string>();
      javaInterfaces = new List<string>();
      properties = new List<ModelProperty>();
      interfaces = new List<ModelInterface>();
    }

    public string QualifiedTypeName { get; private set; }
    public ReadOnlyList<ModelInterface> Interfaces { get { return interfaces.ReadOnly(); } }
    public ReadOnlyList<string> SortedImports
    {
      get
      {
        // A copy is sorted on each access, so the stored list keeps its insertion order.
        var sortedImports = new List<string>(imports);
        // Imports starting with "java." sort before all others; within each group the order is
        // ordinal, so "java.util.UUID" precedes "com.zenranix.modelstorage.ModelElement".
        sortedImports.Sort((x, y) => x.StartsWith("java.") ? (y.StartsWith("java.") ? string.Compare(x, y, StringComparison.Ordinal) : -1) : (y.StartsWith("java.") ? 1 : string.Compare(x, y, StringComparison.Ordinal)));
        return sortedImports.ReadOnly();
      }
    }
    public ReadOnlyList<string> JavaInterfaces { get { return javaInterfaces.ReadOnly(); } }
    public ReadOnlyList<ModelProperty> Properties { get { return properties.ReadOnly(); } }

    public void AddImport(string javaQualifiedClassName)
    {
      // The package is the text before the last dot; a name with no dot makes Substring throw. For
      // example, "a.b.C" is skipped for an entity in package "a.b", and repeated names are added
      // once.
      var package = javaQualifiedClassName.Substring(0, javaQualifiedClassName.LastIndexOf(".", StringComparison.Ordinal));
      if (package != PackageName && !imports.Contains(javaQualifiedClassName))
        imports.Add(javaQualifiedClassName);
    }

    public void AddInterface(ModelInterface modelInterface)
    {
      // Unlike imports, interfaces, Java interface names and properties are not deduplicated.
      interfaces.Add(modelInterface);
    }

    public void AddJavaInterface(string interfaceName)
    {
      javaInterfaces.Add(interfaceName);
    }

    public void AddProperty(string name, string fieldName, string type, bool isList, bool isPointer, bool getterIsOverride)
    {
      properties.Add(new ModelProperty(name, fieldName, type, isList, isPointer, getterIsOverride));
    }
  }
}
