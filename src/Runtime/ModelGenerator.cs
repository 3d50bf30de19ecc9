/*
 * Generates runtime model source from the type cache. Starting at Project, it collects every type
 * reachable through stored runtime properties and turns each into a ModelClass with its superclass
 * chain, registering the enums met along the way. It then writes Scala class files, Java enum
 * files and one ModelClassMap.scala per package root. Only the given assembly's output is written.
 * The static assemblyToAttribute map, filled during collection, gives every later step its target
 * directory and package prefix, so collection must run first. A dialog ends by reporting generated
 * and leftover files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Storage.Caches;
using System.CodeDom;
using System.IO;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility.Progress;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Runtime
{
    public static class ModelGenerator
    {
        /// <summary>
        /// Put before every generated class and enum name.
        /// </summary>
        private const string CLASS_PREFIX = "Model";
        private const string TAB = "  ";
        private const string JAVA_TAB = "    ";

        /// <summary>
        /// Runs collection, model building, file writing and reporting in that order, reporting
        /// progress per class and enum file.
        /// </summary>
        public static void Generate(TypeCache typeCache, string runtimeSourceDir, Assembly assembly, IProgressInfo info)
        {
            info.ReportMessage("Initializing...");

            var enums = new List<ModelEnum>();
            var types = new List<CachedType>();

            // Only types reachable from Project through stored properties are generated.
            CollectTypes(typeCache, typeof(Projects.Project), types);

            // Building classes also fills enums, through ProcessProperty.
            var classes = types.Select(type => CreateModelClass(typeCache, type, enums)).ToList();

            // Only include model classes from the given assembly (model classes from other loaded assemblies
            // should have been generated previously).
            classes = classes.Where(c => c.Type.Assembly == assembly).ToList();
            // Enums are filtered by assembly the same way as classes.
            enums = enums.Where(e => e.Type.Assembly == assembly).ToList();

            info.ReportMessage("Generating Runtime model classes...");

            var itemsDone = 0;
            // Counts classes and enums plus one extra unit; the class maps are written after the
            // loops without a progress report.
            var itemsTotal = classes.Count + enums.Count + 1;
            var generatedFilePaths = new List<string>();
            foreach (var clazz in classes)
            {
                // The lookup relies on CollectTypes having registered this assembly's attribute.
                var targetDir = Path.Combine(runtimeSourceDir, assemblyToAttribute[clazz.Type.Assembly].TargetDir);
                generatedFilePaths.Add(GenerateClassFile(clazz, targetDir));
                info.ReportProgress(++itemsDone, itemsTotal);
            }
            foreach (var enumm in enums)
            {
                var targetDir = Path.Combine(runtimeSourceDir, assemblyToAttribute[enumm.Type.Assembly].TargetDir);
                generatedFilePaths.Add(GenerateEnumFile(enumm, targetDir));
                info.ReportProgress(++itemsDone, itemsTotal);
            }
            // Class map paths join the generated list, so the report does not count them as
            // anomalies.
            generatedFilePaths.AddRange(GenerateClassMapFiles(classes, runtimeSourceDir));

            ShowReport(runtimeSourceDir, assembly, generatedFilePaths);
        }

        /// <summary>
        /// Shows a summary with the number of generated files and of anomalies, plus details
        /// listing anomalies first, then generated files.
        /// </summary>
        private static void ShowReport(string runtimeSourceDir, Assembly assembly, List<string> generatedFilePaths)
        {
            generatedFilePaths = generatedFilePaths.Select(Path.GetFullPath).OrderBy(p => p).ToList();
            // The scan covers the package directory derived from the given assembly's attribute,
            // e.g. target dir 'gen' with prefix 'com.a' gives gen/com/a.
            var targetDirs = ObjectUtil.Singleton(assemblyToAttribute[assembly]).Select(v => GetPackageDir(Path.Combine(runtimeSourceDir, v.TargetDir), v.PackagePrefix)).Distinct();
            // Any file there that was not written in this run, outside '.svn' paths, is an
            // anomaly; both lists hold full paths, so Contains compares like with like.
            var allFilePaths = targetDirs.SelectMany(dir => Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Select(Path.GetFullPath))
                                                      .Where(f => !f.Contains(".svn") && !generatedFilePaths.Contains(f)).Distinct().OrderBy(a => a).ToList();

            // Create console output.
            var consoleOutput = new StringBuilder();
            consoleOutput.AppendLine("--- Java model generation report ---");
            consoleOutput.AppendFormat("Generated {0} Java model files.", generatedFilePaths.Count).AppendLine();
            if (allFilePaths.Count > 0)
            {
                consoleOutput.AppendLine();
                consoleOutput.AppendFormat("Warning: {0} anomalies were detected.", allFilePaths.Count).AppendLine();
            }

            // Create details output.
            var detailsOutput = new StringBuilder();
            if (allFilePaths.Count > 0)
            {
                detailsOutput.AppendLine("--- Anomalies ---");
                foreach(var filePath in allFilePaths)
                {
                    detailsOutput.AppendLine(filePath);
                }
                detailsOutput.AppendLine();
            }
            detailsOutput.AppendLine("--- Generated files ---");
            foreach(var filePath in generatedFilePaths)
            {
                detailsOutput.AppendLine(filePath);
            }

            Dialogs.Info(consoleOutput.ToString(), detailsOutput.ToString());
        }

        private static void CollectTypes(TypeCache typeCache, Type type, List<CachedType> types)
        {
            var cached = typeCache.FindType(type);
            // An already collected type stops the recursion, so cycles in the property graph end;
            // a type flagged DoNotGenerateJavaModelClass is neither added nor traversed.
            if (types.Contains(cached) || cached.Attribute.DoNotGenerateJavaModelClass)
                return;
            types.Add(cached);

            // While we iterate over all types, also check we have all JavaModelGenerationAttributes.
            assemblyToAttribute.GetOrCreate(type.Assembly, () => GetAttribute(type.Assembly));

            foreach (var property in cached.GetProperties(StoragePropertyType.Stored, StorageMoment.Runtime, true))
            {
                // Every cached type assignable to or from the property's element type is pulled
                // in, so both subclasses and base classes of the declared type are generated.
                foreach (var handledType in typeCache.Types)
                    if (handledType.IsAssignableFrom(property.ElementType) || property.ElementType.IsAssignableFrom(handledType))
                        CollectTypes(typeCache, handledType, types);
            }
        }

        /// <summary>
        /// Reads the assembly-level attribute that supplies TargetDir and PackagePrefix.
        /// </summary>
        private static JavaModelGenerationAttribute GetAttribute(Assembly assembly)
        {
            var attribute = assembly.GetCustomAttributes(typeof(JavaModelGenerationAttribute), false).Cast<JavaModelGenerationAttribute>().FirstOrDefault();
            // Every assembly that contributes a collected type must carry the attribute, or
            // generation stops here.
            if (attribute == null)
                throw new InvalidOperationException(string.Format("Assembly '{0}' has no {1}.", assembly, typeof(JavaModelGenerationAttribute).Name));
            return attribute;
        }

        /// <summary>
        /// Builds the model for a cached type: package and name from its storage attribute, a
        /// superclass, its Java interfaces and one property per runtime property.
        /// </summary>
        private static ModelClass CreateModelClass(TypeCache typeCache, CachedType type, List<ModelEnum> enums)
        {
            string packageName = GetJavaPackageName(type.Type, type.Attribute.Namespace);
            string name = GetJavaClassName(type.Attribute.Name);
            // Default superclass when the base type is not cached.
            ModelClass superClass = new ModelClass(null, "com.zenranix.modelstorage", "ModelElement", "", true, null);
            // A cached base type gets its own ModelClass, rebuilt each time it is needed; its
            // enums are registered again, and ProcessProperty drops the duplicates.
            if (typeCache.HasType(type.Type.BaseType))
                superClass = CreateModelClass(typeCache, typeCache.FindType(type.Type.BaseType), enums);
            var cls = new ModelClass(type.Type, packageName, name, type.Attribute.QualifiedName, type.Type.IsAbstract, superClass);
            cls.AddImport("com.zenranix.modelstorage.ModelElement");
            cls.AddImport(string.Format("{0}.{1}", superClass.PackageName, superClass.Name));
            foreach (var iface in type.Attribute.JavaInterfaces)
                cls.AddInterface(iface);
            // True only when the superclass is the default ModelElement.
            var hideBaseClassProperties = !typeCache.HasType(type.Type.BaseType);
            var properties = type.GetProperties(StoragePropertyType.All, StorageMoment.Runtime, hideBaseClassProperties);
            foreach (var property in properties)
                ProcessProperty(typeCache, property, cls, enums);
            return cls;
        }

        private static ModelEnum CreateModelEnum(Type enumType)
        {
            var attribute = FindEnumAttribute(enumType);
            // Without a ModelEnumAttribute, the third segment of the CLR namespace is used, e.g.
            // 'A.B.DomainModels.X' gives 'DomainModels'; a null namespace gives an empty string.
            string modelClassNamespace = attribute != null ? attribute.Namespace : (enumType.Namespace == null ? "" : enumType.Namespace.Split('.')[2]);
            string modelClassName = attribute != null ? attribute.Name : enumType.Name;
            string packageName = GetJavaPackageName(enumType, modelClassNamespace);
            string name = GetJavaClassName(modelClassName);
            ModelEnum model_enum = new ModelEnum(enumType, packageName, name);
            // Enum.GetValues returns members sorted by underlying value, and ToString gives each
            // member's name.
            foreach (object value in Enum.GetValues(enumType))
                model_enum.AddValue(value.ToString());
            return model_enum;
        }

        private static ModelEnumAttribute FindEnumAttribute(Type enumType)
        {
            var customAttributes = (ModelEnumAttribute[])enumType.GetCustomAttributes(typeof(ModelEnumAttribute), false);
            if (customAttributes.Length > 0)
                return customAttributes[0];
            return null;
        }

        /// <summary>
        /// Each dotted segment becomes a nested folder: ('out', 'com.a.b') gives out/com/a/b.
        /// </summary>
        private static string GetPackageDir(string targetDir, string packageName)
        {
            return packageName.Split('.').Aggregate(targetDir, Path.Combine);
        }

        /// <summary>
        /// Writes targetDir/package folders/Name.scala, creating folders as needed, and returns the
        /// path.
        /// </summary>
        private static string GenerateClassFile(ModelClass clazz, string targetDir)
        {
            var studioClassDir = GetPackageDir(targetDir, clazz.PackageName);
            var studioClassPath = Path.Combine(studioClassDir, clazz.Name + ".scala");
            // The existing file is read before being overwritten below, so its imports and extra
            // code carry into the new content.
            var manualCode = Zenranix.Modeler.JavaActions.ManualCode.FromFile(studioClassPath);
            // Import lines are reduced to the bare name, e.g. 'import x.Y;' becomes 'x.Y', because
            // GenerateClass adds the keyword again.
            foreach (var import in manualCode.Imports)
                clazz.AddImport(import.Replace("import ", "").Replace(";", ""));
            var builder = new StringBuilder();
            GenerateClass(clazz, manualCode, builder);
            Directory.CreateDirectory(studioClassDir);
            File.WriteAllText(studioClassPath, builder.ToString());
            return studioClassPath;
        }

        /// <summary>
        /// Enums are written as .java files, unlike the Scala class files.
        /// </summary>
        private static string GenerateEnumFile(ModelEnum enumm, string targetDir)
        {
            var builder = new StringBuilder();
            GenerateEnum(enumm, builder);
            var enumDir = GetPackageDir(targetDir, enumm.PackageName);
            Directory.CreateDirectory(enumDir);
            var enumFilePath = Path.Combine(enumDir, enumm.Name + ".java");
            File.WriteAllText(enumFilePath, builder.ToString());
            return enumFilePath;
        }

        private static List<string> GenerateClassMapFiles(IEnumerable<ModelClass> classes, string runtimeSourceDir)
        {
            // Classes are grouped by the full path of the ModelClassMap.scala in their assembly's
            // package root, so each root gets one map of all its classes.
            var itemsByDir = classes.GroupBy(c => Path.GetFullPath(Path.Combine(GetModelTargetDir(runtimeSourceDir, c.Type), "ModelClassMap.scala"))).ToList();
            foreach (var item in itemsByDir)
            {
                var builder = new StringBuilder();
                // The map's package comes from the first class's assembly; all classes in a group
                // share the target path.
                GenerateClassMap(assemblyToAttribute[item.First().Type.Assembly].PackagePrefix, item, builder);
                File.WriteAllText(item.Key, builder.ToString());
            }
            return itemsByDir.Select(c => c.Key).ToList();
        }

        /// <summary>
        /// Package root of a type's assembly, where its ModelClassMap.scala goes.
        /// </summary>
        private static string GetModelTargetDir(string runtimeSourceDir, Type type)
        {
            var attribute = assemblyToAttribute[type.Assembly];
            return GetPackageDir(Path.Combine(runtimeSourceDir, attribute.TargetDir), attribute.PackagePrefix);
        }

        /// <summary>
        /// Names matching a Scala keyword get an underscore, e.g. 'type' becomes '_type'; the check
        /// ignores case.
        /// </summary>
        private static string GetJavaPropertyName(string propertyName)
        {
            if (!scalaReservedWords.Contains(propertyName.ToLowerInvariant()))
                return propertyName;
            return string.Format("_{0}", propertyName);
        }

        /// <summary>
        /// Package prefix plus lowercased namespace: prefix 'com.a' and namespace 'DomainModels'
        /// give 'com.a.domainmodels'.
        /// </summary>
        private static string GetJavaPackageName(Type type, string modelClassNamespace)
        {
            return string.Format("{0}.{1}", assemblyToAttribute[type.Assembly].PackagePrefix, modelClassNamespace.ToLowerInvariant());
        }

        /// <summary>
        /// 'Entity' becomes 'ModelEntity'.
        /// </summary>
        private static string GetJavaClassName(string modelClassName)
        {
            return string.Format("{0}{1}", CLASS_PREFIX, modelClassName);
        }

        /// <summary>
        /// Full name used in imports, e.g. 'com.a.domainmodels.ModelEntity'.
        /// </summary>
        private static string GetJavaQualifiedClassName(CachedType type)
        {
            return string.Format("{0}.{1}", GetJavaPackageName(type.Type, type.Attribute.Namespace), GetJavaClassName(type.Attribute.Name));
        }

        /// <summary>
        /// Maps the property's CLR element type to a Scala or Java type name, adds the imports it
        /// needs and registers the property on the class. The checks run in order, so a cached
        /// model type wins over a convertible one, and a convertible enum becomes String or
        /// Array[Byte] instead of a generated enum. Any other type aborts generation.
        /// </summary>
        private static void ProcessProperty(TypeCache typeCache, CachedProperty property, ModelClass clazz, List<ModelEnum> enums)
        {
            string elementType;
            var type = property.ElementType;
            // Primitive types map to Scala names, DateTime and Guid to java.util types.
            if (type == typeof(bool))
                elementType = "Boolean";
            else if (type == typeof(int))
                elementType = "Int";
            else if (type == typeof(long))
                elementType = "Long";
            else if (type == typeof(double))
                elementType = "Double";
            else if (type == typeof(DateTime))
                elementType = "java.util.Date";
            else if (type == typeof(String))
                elementType = "String";
            else if (type == typeof(Guid))
                elementType = "java.util.UUID";
            else if (typeCache.HasType(type))
            {
                // A reference to another model class uses its generated name and imports it from
                // its package.
                var propType = typeCache.FindType(type);
                clazz.AddImport(GetJavaQualifiedClassName(propType));
                elementType = GetJavaClassName(propType.Attribute.Name);
            }
            else if (typeCache.CanConvertType(type))
                elementType = typeCache.GetConversionType(type) == ConversionType.Text ? "String" : "Array[Byte]";
            else if (type.IsEnum)
            {
                var modelEnum = CreateModelEnum(type);
                // The same enum can be met through several properties or superclass rebuilds; only
                // the first with a given name and package is kept.
                if (!enums.Exists(e => e.Name == modelEnum.Name && e.PackageName == modelEnum.PackageName))
                    enums.Add(modelEnum);
                clazz.AddImport(string.Format("{0}.{1}", modelEnum.PackageName, modelEnum.Name));
                elementType = modelEnum.Name;
            }
            else
                throw new InvalidOperationException("Unsupported type " + type.FullName);
            // Every property carries the @ModelProperty annotation, so its import is always
            // needed.
            clazz.AddImport("com.zenranix.modelstorage.ModelProperty");
            // The pointer flag comes from StorageType.Pointer; the last flag makes the Scala
            // getter an override.
            clazz.AddProperty(property.Attribute.Name, GetJavaPropertyName(property.Attribute.Name.LowerCaseFirst()), elementType, property.IsList, property.Attribute.StorageType == StorageType.Pointer, property.Attribute.JavaGetterIsOverride);
        }

        #region Code generation

        /// <summary>
        /// Appends only when the condition holds and returns the builder, so calls chain.
        /// </summary>
        [StringFormatMethod("format")]
        private static StringBuilder AppendIf(this StringBuilder sb, bool condition, string format, params object[] args)
        {
            if (condition)
                sb.AppendFormat(format, args);
            return sb;
        }

        /// <summary>
        /// Ends lines with a bare '\n' on every platform, so generated files have Unix line
        /// endings, whereas AppendLine uses Environment.NewLine.
        /// </summary>
        private static StringBuilder AppendUnixLine(this StringBuilder sb, string text = "")
        {
            sb.Append(text).Append('\n');
            return sb;
        }

        /// <summary>
        /// Four spaces for Java enum files; Tab gives two for Scala.
        /// </summary>
        private static StringBuilder JavaTab(this StringBuilder sb)
        {
            sb.Append(JAVA_TAB);
            return sb;
        }

        private static StringBuilder Tab(this StringBuilder sb)
        {
            sb.Append(TAB);
            return sb;
        }

        /// <summary>
        /// Emits the Scala class: package, sorted imports, header, one annotated field per
        /// property, one getter per property, then preserved extra code. For a list of ModelX, the
        /// field reads 'protected var f: java.util.List[ModelX] = new java.util.ArrayList[ModelX]'
        /// and its getter returns an unmodifiable view. Other fields start at Scala's default value
        /// '_'.
        /// </summary>
        private static void GenerateClass(ModelClass clazz, Zenranix.Modeler.JavaActions.ManualCode manualCode, StringBuilder sb)
        {
            sb.AppendFormat("package {0}", clazz.PackageName).AppendUnixLine();
            sb.AppendUnixLine();
            foreach (var i in clazz.SortedImports)
                sb.AppendFormat("import {0}", i).AppendUnixLine();
            sb.AppendUnixLine();
            // Example: 'abstract class ModelA(container: ModelElement) extends ModelB(container)
            // with I1 with I2'.
            sb.AppendIf(clazz.IsAbstract, "abstract ").AppendFormat("class {0}(container: ModelElement) extends {1}(container)", clazz.Name, clazz.SuperClass.Name);
            if (clazz.Interfaces.Count > 0)
                sb.Append(" with ").Append(clazz.Interfaces.Separated(" with "));
            sb.AppendUnixLine();
            sb.AppendUnixLine("{");
            foreach (var property in clazz.Properties)
            {
                // Lists add elementType = classOf[T], and pointers add isPointer = true.
                Tab(sb).AppendFormat("@ModelProperty(name = \"{0}\"", property.Name).AppendIf(property.IsList, ", elementType = classOf[{0}]", property.ElementType).AppendIf(property.IsPointer, ", isPointer = true").Append(")").AppendUnixLine();
                Tab(sb).AppendFormat("protected var {0}: {1} = ", property.FieldName, property.FieldType);
                if (property.IsList)
                    sb.AppendFormat("new {0}", property.InternalType);
                else
                    sb.Append("_");
                sb.AppendUnixLine();
                sb.AppendUnixLine();
            }
            foreach (var property in clazz.Properties)
            {
                Tab(sb);
                if (property.GetterIsOverride)
                    sb.Append("override ");
                sb.AppendFormat("def get{0}: {1} = ", property.Name, property.FieldType);
                if (property.IsList)
                    sb.AppendFormat("java.util.Collections.unmodifiableList({0})", property.FieldName);
                else
                    sb.Append(property.FieldName);
                sb.AppendUnixLine();
            }

            // The extra code block and its BEGIN/END markers are written only when the existing
            // file supplied extra lines.
            if (manualCode.ExtraCode.Count > 0)
            {
                sb.AppendUnixLine();
                Tab(sb).Append("// BEGIN EXTRA CODE").AppendUnixLine();
                foreach (var line in manualCode.ExtraCode)
                    sb.AppendUnixLine(line);
                Tab(sb).Append("// END EXTRA CODE").AppendUnixLine();
            }
            // The closing brace gets no trailing newline.
            sb.Append("}");
        }

        /// <summary>
        /// Emits a Java enum whose constants keep their original names as strings, e.g. member
        /// 'Delete' becomes DELETE("Delete"), returned by stringValue().
        /// </summary>
        private static void GenerateEnum(ModelEnum enumm, StringBuilder sb)
        {
            sb.AppendFormat("package {0};", enumm.PackageName).AppendUnixLine();
            sb.AppendUnixLine();
            sb.AppendFormat("public enum {0}", enumm.Name).AppendUnixLine();
            sb.AppendUnixLine("{");
            foreach (var value in enumm.Values)
            {
                // Java needs ';' after the last constant because a field and a constructor follow.
                var isLast = enumm.Values.IndexOf(value) == enumm.Values.Count - 1;
                JavaTab(sb).AppendFormat("{0}(\"{1}\"){2}", value.ToUpperInvariant(), value, isLast ? ";" : ",").AppendUnixLine();
            }
            sb.AppendUnixLine();
            JavaTab(sb).Append("private String stringValue;").AppendUnixLine();
            sb.AppendUnixLine();
            JavaTab(sb).AppendFormat("private {0}(String stringValue)", enumm.Name).AppendUnixLine();
            JavaTab(sb).Append("{").AppendUnixLine();
            JavaTab(JavaTab(sb)).Append("this.stringValue = stringValue;").AppendUnixLine();
            JavaTab(sb).Append("}").AppendUnixLine();
            sb.AppendUnixLine();
            JavaTab(sb).Append("public String stringValue()").AppendUnixLine();
            JavaTab(sb).Append("{").AppendUnixLine();
            JavaTab(JavaTab(sb)).Append("return stringValue;").AppendUnixLine();
            JavaTab(sb).Append("}").AppendUnixLine();
            sb.Append("}");
        }

        /// <summary>
        /// Emits a Scala object exposing a java.util.Map from each non-abstract class's qualified
        /// storage name to its generated class. Entries are sorted by that name, indented with two
        /// TABs and joined by ',\n'.
        /// </summary>
        private static void GenerateClassMap(string package, IEnumerable<ModelClass> classes, StringBuilder sb)
        {
            sb.AppendFormat("package {0}", package).AppendUnixLine();
            sb.AppendUnixLine();
            sb.Append("import scala.collection.JavaConversions.mapAsJavaMap").AppendUnixLine();
            sb.Append("import com.zenranix.modelstorage.ModelElement").AppendUnixLine();
            sb.AppendUnixLine();
            sb.Append("object ModelClassMap").AppendUnixLine();
            sb.Append("{").AppendUnixLine();
            Tab(sb).Append("val classes : java.util.Map[String, Class[_ <: ModelElement]] = mapAsJavaMap(Map(").AppendUnixLine();
            var mapEntries = classes.Where(c => !c.IsAbstract).OrderBy(c => c.QualifiedTypeName).Select(c => string.Format("{3}{3}\"{0}\" -> classOf[{1}.{2}]", c.QualifiedTypeName, c.PackageName, c.Name, TAB));
            sb.Append(mapEntries.Separated(",\n")).AppendUnixLine();
            Tab(sb).Append("))").AppendUnixLine();
            sb.Append("}");
        }

        #endregion

        #region Util

        /// <summary>
        /// Filled by CollectTypes and read by every later step; as a static field, its entries
        /// remain from one Generate call to the next.
        /// </summary>
        private static readonly Dictionary<Assembly, JavaModelGenerationAttribute> assemblyToAttribute = new Dictionary<Assembly, JavaModelGenerationAttribute>();
        /// <summary>
        /// Compared against lowercased property names in GetJavaPropertyName.
        /// </summary>
        private static readonly List<string> scalaReservedWords = new List<string> { "class", "type", "object" };

        #endregion
    }

    /// <summary>
    /// One generated property: FieldType is the declared Scala type, and InternalType is the type
    /// of its initial value.
    /// </summary>
    public class ModelProperty
    {
        public ModelProperty(string name, string fieldName, string elementType, bool isList, bool isPointer, bool getterIsOverride)
        {
            Name = name;
            FieldName = fieldName;
            ElementType = elementType;
            IsList = isList;
            IsPointer = isPointer;
            GetterIsOverride = getterIsOverride;
            // For a list of 'ModelX', FieldType is java.util.List[ModelX] and InternalType is
            // java.util.ArrayList[ModelX]; for a single value, both equal the element type.
            FieldType = isList ? string.Format("java.util.List[{0}]", elementType) : elementType;
            InternalType = isList ? string.Format("java.util.ArrayList[{0}]", elementType) : elementType;
        }

        public string Name { get; private set; }
        public string FieldName { get; private set; }
        public string ElementType { get; private set; }
        public bool IsList { get; private set; }
        public bool IsPointer { get; private set; }
        public bool GetterIsOverride { get; private set; }
        public string FieldType { get; private set; }
        public string InternalType { get; private set; }
    }
}
