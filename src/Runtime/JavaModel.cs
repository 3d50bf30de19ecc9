/*
 * Holds in-memory descriptions of Java classes and enums derived from .NET types, for later
 * generation. An assembly attribute carries a target directory and a package prefix. ModelClass
 * gathers imports, interfaces and properties through its Add methods, and SortedImports returns a
 * sorted copy with java.* imports first. ModelEnum gathers its value names in the order they are
 * added. Nothing here writes output itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Runtime
{
    /// <summary>
    /// Placed only on assemblies, it carries a target directory string and a package prefix string
    /// as read-only properties.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public class JavaModelGenerationAttribute : Attribute
    {
        public JavaModelGenerationAttribute(string targetDir, string packagePrefix)
        {
            TargetDir = targetDir;
            PackagePrefix = packagePrefix;
        }

        public string TargetDir { get; private set; }
        public string PackagePrefix { get; private set; }
    }
    
    public class ModelClass
    {
        /// <summary>
        /// Stored in insertion order without duplicates or same-package names; SortedImports orders
        /// only a copy.
        /// </summary>
        private readonly List<string> imports;
        private readonly List<string> interfaces;
        private readonly List<ModelProperty> properties;

        public ModelClass(Type type, string packageName, string name, string qualifiedTypeName, bool isAbstract,
                          ModelClass superClass)
        {
            Type = type;
            PackageName = packageName;
            Name = name;
            QualifiedTypeName = qualifiedTypeName;
            IsAbstract = isAbstract;
            SuperClass = superClass;
            imports = new List<string>();
            interfaces = new List<string>();
            properties = new List<ModelProperty>();
        }

        public Type Type { get; private set; }
        public string PackageName { get; private set; }
        public string Name { get; private set; }
        public string QualifiedTypeName { get; private set; }
        public bool IsAbstract { get; private set; }
        public ModelClass SuperClass { get; private set; }

        public ReadOnlyList<string> SortedImports
        {
            get { 
                // Sorting a copy leaves the stored order untouched. java.* names come first, and
                // each group is ordered by CompareTo. For example, {"com.b.X", "java.util.List",
                // "com.a.Y"} gives java.util.List, com.a.Y, com.b.X.
                var imports = new List<string>(this.imports);
                imports.Sort((x, y) => {
                    if (x.StartsWith("java.")) {
                        return y.StartsWith("java.") ? x.CompareTo(y) : -1;
                    } else {
                        return y.StartsWith("java.") ? 1 : x.CompareTo(y);
                    }
                });
                return imports.ReadOnly(); 
            }
        }

        public ReadOnlyList<string> Interfaces
        {
            get { return interfaces.ReadOnly(); }
        }

        public ReadOnlyList<ModelProperty> Properties
        {
            get { return properties.ReadOnly(); }
        }

        public void AddImport(string javaQualifiedClassName)
        {
            // The package is everything before the last dot, so "java.util.List" gives
            // "java.util". A name with no dot makes LastIndexOf return -1, and Substring then
            // throws.
            string targetPackage = javaQualifiedClassName.Substring(0,
                                                                    javaQualifiedClassName.LastIndexOf(".",
                                                                                                       StringComparison.
                                                                                                           Ordinal));
            // Imports from the class's own package, and names already present, are skipped.
            if (targetPackage != PackageName && !imports.Contains(javaQualifiedClassName))
            {
                imports.Add(javaQualifiedClassName);
            }
        }

        public void AddInterface(string interfaceName)
        {
            // Unlike imports, interfaces are not checked for duplicates.
            interfaces.Add(interfaceName);
        }

        public void AddProperty(string name, string fieldName, string type, bool isList, bool isPointer, bool getterIsOverride)
        {
            // Properties are appended in call order with no duplicate check.
            properties.Add(new ModelProperty(name, fieldName, type, isList, isPointer, getterIsOverride));
        }
    }
    
    public class ModelEnum
    {
        private readonly List<string> values;

        public ModelEnum(Type type, string packageName, string name)
        {
            Type = type;
            PackageName = packageName;
            Name = name;
            values = new List<string>();
        }

        public Type Type { get; private set; }
        public string PackageName { get; private set; }
        public string Name { get; private set; }

        public ReadOnlyList<string> Values
        {
            get { return values.ReadOnly(); }
        }

        public void AddValue(string enumValue)
        {
            // Values keep the order in which they were added, and duplicates are not filtered.
            values.Add(enumValue);
        }
    }
}
