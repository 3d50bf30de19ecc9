/*
 * Generates Java proxy source files for every module of a project: one enum file per enumeration,
 * one class file per domain-model entity, and, when the module has them, a Microflows.java and a
 * Constants.java rendered from Nustache templates. Module drives the work for one module. Each
 * generator appends Java text to a StringBuilder, adds the target path to a shared generatedFiles
 * list and hands the text to UpdateFile. Once all files are written, any .java file under the
 * module's proxies folder that is not in that list is deleted. Entity classes are built from many
 * small emitters that must run in a fixed order to give valid Java.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Constants;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Deployment;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Enumerations;
using Nustache.Core;
using Template = Nustache.Core.Template;

namespace Zenranix.Modeler.JavaActions
{
	/// <summary>
	/// Nearly every member is static; the instance only keeps the project so that GenerateJava can
	/// walk its modules.
	/// </summary>
	class ProxiesCode : CodeGeneration
	{
		/// <summary>
		/// Used both as the folder name on disk and as the middle package segment in
		/// JavaQualifiedName, so changing it moves the files and renames their Java package
		/// together.
		/// </summary>
		public const string PROXIES_DIRECTORY_NAME = "proxies";
		/// <summary>
		/// Written as an import line at the top of every entity proxy, because the generated bodies
		/// call Core.instantiate, Core.commit, Core.retrieveId and similar.
		/// </summary>
		const string CORE_CLASS_QUALIFIED_NAME = "com.zenranix.core.Core";

		public const string CONSTANTS_DIRECTORY_NAME = "constants";
		
		/// <summary>
		/// Microflows.java is written under proxies/microflows and Constants.java under
		/// proxies/constants, both below the proxies folder, so the cleanup scan in Module also
		/// reaches them.
		/// </summary>
		public const string MICROFLOWS_DIRECTORY_NAME = "microflows";
		public const string MICROFLOWS_PROXIES_FILE_NAME = "Microflows.java";
		
		public const string CONSTANTS_PROXIES_FILE_NAME = "Constants.java";

		/// <summary>
		/// Read only by GenerateJava; the per-module generation below does not use it.
		/// </summary>
		private readonly IProject project;

		internal ProxiesCode(IProject project)
		{
			this.project = project;
		}

		/// <summary>
		/// Builds "&lt;module java dir&gt;/proxies/&lt;name&gt;.java"; relativeToProjectDir is
		/// passed straight to Locations.GetModuleJavaDirectory, so the result follows whatever base
		/// that call uses.
		/// </summary>
		public static string GetProxiesFile(IModule module, string name, bool relativeToProjectDir)
		{
			return System.IO.Path.Combine(GetProxiesDirectory(module, relativeToProjectDir), name + ".java");
		}

		public static string GetProxiesDirectory(IModule module, bool relativeToProjectDir)
		{
			return System.IO.Path.Combine(Locations.GetModuleJavaDirectory(module, relativeToProjectDir), PROXIES_DIRECTORY_NAME);
		}

		/// <summary>
		/// Modules are handled one at a time and independently; each call to Module writes and
		/// cleans only that module's proxies folder.
		/// </summary>
		internal void GenerateJava()
		{
			foreach (IModule module in project.GetModules(ModuleCategory.All))
				Module(module);
		}

		/// <summary>
		/// Order matters: folders first, then enumerations, entities and template files, each
		/// adding its path to generatedFiles, and the cleanup pass last. Running the cleanup
		/// earlier would delete files that are about to be generated.
		/// </summary>
		static void Module(IModule module)
		{
			// Same path as GetProxiesDirectory(module, false), built inline with the absolute
			// (non-relative) location.
			var path = Path.Combine(Locations.GetModuleJavaDirectory(module, false), PROXIES_DIRECTORY_NAME);
			var microflowDirectory = Path.Combine(path, MICROFLOWS_DIRECTORY_NAME);
			var constantsDirectory = Path.Combine(path, CONSTANTS_DIRECTORY_NAME);
			
			// Directory.CreateDirectory does nothing when the folder already exists, so repeated
			// runs are harmless here.
			Directory.CreateDirectory(path);
			Directory.CreateDirectory(microflowDirectory);
			Directory.CreateDirectory(constantsDirectory);

			// Collects the full path of every file generated in this run; the cleanup at the end
			// keeps only paths found in this list.
			var generatedFiles = new List<string>();
			foreach (Enumeration enumeration in module.Documents.OfType<Enumeration>())
				Enumeration(enumeration, path, generatedFiles);

			DomainModel(module.DomainModel, path, generatedFiles);
			
			// Built once and shared by both templates, so Microflows.java and Constants.java see
			// the same module data.
			var moduleData = BuildModuleData(module);

			// With no qualifying microflows the file is neither rendered nor listed, so an
			// existing Microflows.java from an earlier run is deleted by the cleanup below.
			// Constants.java is treated the same way.
			if (GetMicroflows(module).Any())
				WriteTemplate(Path.Combine(microflowDirectory, MICROFLOWS_PROXIES_FILE_NAME), generatedFiles, moduleData, Templates.Microflows);
			
			if (GetConstants(module).Any())
				WriteTemplate(Path.Combine(constantsDirectory, CONSTANTS_PROXIES_FILE_NAME), generatedFiles, moduleData, Templates.Constants);
			
			// Scans every subfolder of proxies, including microflows and constants. Each .java
			// file whose path is not in generatedFiles is removed, for example the file of an
			// entity that has been deleted or renamed in the model.
			foreach (var deletedFile in Directory.GetFiles(path, "*.java", SearchOption.AllDirectories))
				if (!generatedFiles.ContainsIgnoreCase(deletedFile))
					File.Delete(deletedFile);
		}

		/// <summary>
		/// Encodes a string for Java literal.
		/// </summary>
		/// <param name="str">A string to encode.</param>
		/// <returns>A string where backslashes are escaped and double quotes are backslashed.</returns>
		static string EncodeStringForJava(string str)
		{
			// Backslashes must be doubled before quotes are escaped. Otherwise the backslash added
			// for a quote would itself be doubled. For example a"b\c becomes a\"b\\c.
			return str.Replace(@"\", @"\\").Replace(@"""", @"\""");
		}
		
		/// <summary>
		/// Renders the template into an in-memory StringBuilder first, then records the path and
		/// passes the text to UpdateFile, the same hand-off the enum and entity generators use.
		/// </summary>
		private static void WriteTemplate(string filePath, List<string> generatedFiles, object moduleData, string templateText)
		{
			StringBuilder sb = new StringBuilder();
			using (StringWriter writer = new StringWriter(sb))
				CreateTemplate("Main", templateText).Render(moduleData, writer, null);

			// The path is recorded even if nothing on disk changes, so the cleanup pass in Module
			// keeps the file.
			generatedFiles.Add(filePath);
			UpdateFile(filePath, sb);
		}

		/// <summary>
		/// Builds the anonymous object that the Nustache templates render. Nustache resolves
		/// template tags against these lowercase property names, so renaming a property changes
		/// what the templates can see.
		/// </summary>
		private static object BuildModuleData(IModule module)
		{
			var constants = new List<dynamic>();

			// Sorting by name keeps the generated member order stable from run to run, whatever
			// order the documents are stored in.
			foreach (var constant in GetConstants(module).OrderBy(m => m.Name).ToList()) {
				// realType asks for the boxed form and castType for the plain one. The two differ
				// only for Boolean, giving "Boolean" and "boolean".
				constants.Add(new {
					name = constant.Name,
					realType = GetJavaDataType(constant.DataType, castType: true),
					castType = GetJavaDataType(constant.DataType)
				});
			}

			var microflows = new List<dynamic>();
			// Set when any parameter is a list, or any return type is a list or an object, and
			// exposed to the templates as importList.
			var importList = false;
			foreach (var microflow in GetMicroflows(module).OrderBy(m => m.Name).ToList())
			{
				var parameters = new List<dynamic>();
				foreach (var microflowParameter in microflow.GetParameters())
				{
					var type = microflowParameter.Type;
					// isPrimitive excludes enumerations explicitly, so an enumeration-typed value
					// has isEnumeration true and isPrimitive false even if the DataType also
					// reports it as primitive. paramNameCamel lowercases only the first letter.
					parameters.Add(new {
						paramType = GetJavaDataType(type),
						paramTypeElementary = GetJavaDataType(type, elementType: true),
						paramName = microflowParameter.Name,
						paramNameCamel = microflowParameter.Name.LowerCaseFirst(),
						isList = type.IsList,
						isObject = type.IsObject,
						isPrimitive = !type.IsEnumeration && type.IsPrimitive,
						isEnumeration = type.IsEnumeration
					});

					if (type.Kind == DataTypeKind.List)
						importList = true;
				}

				var returnType = microflow.ReturnType;
				// Three forms of the return type are kept: returnType uses castType, so a Boolean
				// return becomes "Boolean". realReturnType gives "boolean" for the same type.
				// unwrappedReturnType gives the element class of a list, for example the entity
				// class instead of java.util.List<...>.
				microflows.Add(new {
					name = microflow.Name,
					nameCamel = microflow.Name.LowerCaseFirst(),
					parameters = parameters,
					returnType = GetJavaDataType(returnType, castType: true),
					realReturnType = GetJavaDataType(returnType),
					unwrappedReturnType = GetJavaDataType(returnType, elementType: true),
					isVoid = returnType.IsVoid,
					isList = returnType.IsList,
					isObject = returnType.IsObject,
					isPrimitive = !returnType.IsEnumeration && returnType.IsPrimitive,
					isEnumeration = returnType.IsEnumeration
				});

				if (returnType.Kind == DataTypeKind.List || returnType.Kind == DataTypeKind.Object)
					importList = true;
			}

			// Module-level values the templates share; packageName is the module name lowercased,
			// so module "Sales" gives "sales".
			return new {
				buildVersion = ModelerVersion.GetBuildVersion().ToString(2),
				moduleName = module.Name,
				packageName = module.Name.ToLowerInvariant(),
				microflows = microflows,
				constants = constants,
				importList = importList
			};
		}
		
		/// <summary>
		/// Drops microflows whose return type is Binary. GetJavaDataType throws for Binary, so this
		/// keeps BuildModuleData from reaching that throw for return types.
		/// </summary>
		internal static IEnumerable<Microflow> GetMicroflows(IModule module)
		{
			return module.Documents.OfType<Microflow>()
						 .Where(microflow => microflow.ReturnType.Kind != DataTypeKind.Binary);
		}
		
		internal static IEnumerable<Constant> GetConstants(IModule module)
		{
			return module.Documents.OfType<Constant>();
		}
		
		/// <summary>
		/// Maps a model data type to a Java type name. elementType only affects List, where it
		/// returns the element class instead of java.util.List&lt;...&gt;, and castType only
		/// affects Boolean.
		/// </summary>
		private static string GetJavaDataType(DataType type, bool elementType = false, bool castType = false)
		{
			switch (type.Kind)
			{
				case DataTypeKind.Void:
					return "void";
				case DataTypeKind.Boolean:
					return castType ? "Boolean" : "boolean";
				case DataTypeKind.DateTime:
					return "java.util.Date";
				case DataTypeKind.Float:
					// Float and Integer are always the boxed Double and Long, whatever the flags.
					return "Double";
				case DataTypeKind.Integer:
					return "Long";
				case DataTypeKind.String:
					return "String";
				case DataTypeKind.Enumeration:
					// Enumerations and entities resolve to their generated proxy classes, for
					// example "<module package>.proxies.Colour".
					return JavaQualifiedName(type.Enumeration);
				case DataTypeKind.Object:
					return JavaQualifiedName(type.Entity);
				case DataTypeKind.List:
					// For a list of Order entities, elementType true gives the Order proxy class
					// name and false gives "java.util.List<...Order>".
					return elementType ? JavaQualifiedName(type.Entity) : "java.util.List<" + JavaQualifiedName(type.Entity) + ">";
				case DataTypeKind.Binary:
					// Binary cannot be mapped to a Java type; callers filter it out first, as
					// GetMicroflows does for return types.
					throw new InvalidOperationException("Binary types are not supported");
				
				default:
					throw new InvalidOperationException("Entity type can not be converted to Java Class");
			}
		}

		/// <summary>
		/// A new Nustache Template is built and loaded from the given text on every call.
		/// </summary>
		private static Template CreateTemplate(string name, string templateText)
		{
			var template = new Template(name);
			template.Load(new StringReader(templateText));
			return template;
		}

		/// <summary>
		/// Writes one Java enum per model enumeration. Each constant carries an array of
		/// {languageCode, text} pairs that its constructor copies into a caption map, and
		/// getCaption falls back to the project's default language.
		/// </summary>
		static void Enumeration(Enumeration enumeration, string modulePath, List<string> generatedFiles)
		{
			var module = enumeration.GetModule();

			string enumerationName = enumeration.Name;
			// The file goes directly in the proxies folder and is named after the enumeration, to
			// match the public enum name that Java requires.
			var filePath = System.IO.Path.Combine(modulePath, enumerationName + ".java");

			var sb = new StringBuilder();
			FileHeader(sb, module, PROXIES_DIRECTORY_NAME, false);
			sb.AppendLine("public enum " + enumerationName);
			sb.AppendLine("{");

			// For a value Red with captions en "Red" and nl "Rood", the loop emits: Red(new
			// String[][] { new String[] { "en", "Red" }, new String[] { "nl", "Rood" } }), ending
			// with ";" instead of "," when it is the last value.
			for (int i = 0, valuesCount = enumeration.Values.Count; i < valuesCount; i++)
			{
				var enumValue = enumeration.Values[i];
				Nest(sb, 1);
				sb.Append(enumValue.Name).Append("(new String[][] { ");
				var itemsLength = enumValue.CaptionText.Items.Count;
				for (int t = 0; t < itemsLength; t++)
				{
					var translation = enumValue.CaptionText.Items[t];
					// The doubled braces in the format string produce literal { and } in the
					// output. Only the caption text goes through EncodeStringForJava; the language
					// code is inserted as it is.
					sb.AppendFormat("new String[] {{ \"{0}\", \"{1}\" }}", translation.LanguageCode, EncodeStringForJava(translation.Text));

					if (t < itemsLength - 1)
						sb.Append(", ");
				}

				sb.Append(" })");

				// The last constant ends with ";", which Java needs before the enum's fields. An
				// enumeration with no values produces no constants and a lone ";".
				sb.AppendLine(i < enumeration.Values.Count - 1 ? "," : ";");
			}

			if (enumeration.Values.Count == 0)
				NestedLine(sb, 1, ";");

			sb.AppendLine();
			// Each enum constant has its own caption map, keyed by language code.
			NestedLine(sb, 1, "private java.util.Map<String,String> captions;");
			sb.AppendLine();

			// Java enum constructors cannot be public; this one is invoked once for each constant
			// listed above.
			NestedLine(sb, 1, "private " + enumerationName + "(String[][] captionStrings)");
			NestedLine(sb, 1, "{");
			NestedLine(sb, 2, "this.captions = new java.util.HashMap<String,String>();");
			NestedLine(sb, 2, "for (String[] captionString : captionStrings)");
			NestedLine(sb, 3, "captions.put(captionString[0], captionString[1]);");
			NestedLine(sb, 1, "}");
			sb.AppendLine();

			NestedLine(sb, 1, "public String getCaption(String languageCode)");
			NestedLine(sb, 1, "{");
			// An unknown language code falls back to the caption of the project's default
			// language, which is written into the Java source as a literal when the file is
			// generated. The generated code returns null if that language has no caption either.
			NestedLine(sb, 2, "if (captions.containsKey(languageCode))");
			NestedLine(sb, 3, "return captions.get(languageCode);");
			FormatLine(sb, 2, "return captions.get(\"{0}\");", enumeration.GetProject().Settings.DefaultLanguageCode);
			NestedLine(sb, 1, "}");
			sb.AppendLine();

			NestedLine(sb, 1, "public String getCaption()");
			NestedLine(sb, 1, "{");
			FormatLine(sb, 2, "return captions.get(\"{0}\");", enumeration.GetProject().Settings.DefaultLanguageCode);
			NestedLine(sb, 1, "}");

			NestedLine(sb, 0, "}");

			generatedFiles.Add(filePath);
			UpdateFile(filePath, sb);
		}

		/// <summary>
		/// Each entity gets its own proxy class file in the module's proxies folder.
		/// </summary>
		private static void DomainModel(IDomainModel domainModel, string modulePath, List<string> generatedFiles)
		{
			foreach (var entity in domainModel.Entities)
				Entity(entity, modulePath, generatedFiles);
		}

		/// <summary>
		/// Writes one entity proxy file: header, imports, Javadoc from the entity documentation,
		/// then the class itself.
		/// </summary>
		private static void Entity(IEntity entity, string modulePath, List<string> generatedFiles)
		{
			// Two Container steps lead from the entity through its domain model to the owning
			// module.
			var module = entity.Container.Container;

			var sb = new StringBuilder();
			FileHeader(sb, module, PROXIES_DIRECTORY_NAME, false);
			Imports(sb, entity);

			AddDocumentation(entity, sb);
			AddClass(entity, sb);

			// File
			var filePath = modulePath + Path.DirectorySeparatorChar + entity.Name + ".java";
			// Recorded so the cleanup in Module keeps this file. The path is built by plain
			// concatenation, while other generators use Path.Combine.
			generatedFiles.Add(filePath);
			UpdateFile(filePath, sb);
		}

		/// <summary>
		/// The wrapped-object field and constructor parameter are named after the entity, so each
		/// class in an inheritance chain names its parameter differently.
		/// </summary>
		private static void AddClass(IEntity entity, StringBuilder sb)
		{
			var module = entity.Container.Container;

			var name = entity.Name;
			// Lowercases only the first character: "Order" becomes "orderZenranixObject". An empty
			// entity name would throw here.
			var wrappedObjectName = char.ToLowerInvariant(name[0]) + name.Substring(1) + "ZenranixObject";

			// Null for a root entity; otherwise the parent entity, which the class extends.
			var generalization = entity.GeneralizationBase.Generalization;

			// The emitters must run in this order: class header, then fields and the MemberNames
			// enum, then methods, and the closing brace last.
			AddHeader(generalization, entity, sb);
			AddFields(entity, module, wrappedObjectName, sb);
			AddMethods(entity, name, module, wrappedObjectName, sb);
			
			NestedLine(sb, 0, "}");
		}

		/// <summary>
		/// Emits every method of the proxy. Root entities (no generalization) also get commit and
		/// delete. Subclasses inherit those from the root, where they are declared final.
		/// </summary>
		static void AddMethods(IEntity entity, string entityName, IModule module, string wrappedObjectName, StringBuilder sb)
		{
			var generalizationId = entity.GeneralizationBase.GeneralizationId;
			var javaQualifiedName = JavaQualifiedName(entity);
			// The model name "Module.Entity", for example "Sales.Order". It is used in generated
			// Core calls and type checks; the Java class name comes from JavaQualifiedName.
			string qualifiedName = module.Name + "." + entity.Name;

			AddConstructors(entity, wrappedObjectName, qualifiedName, sb, entityName);

			AddCreate(javaQualifiedName, qualifiedName, sb, entityName);
			AddDeprecatedInitializeMethod(javaQualifiedName, entityName, sb);
			AddInitializeMethod(entity, sb, javaQualifiedName);
			AddLoadMethods(entity, qualifiedName, sb, javaQualifiedName);

			// Only the root class declares commit and delete, because they use the context field
			// that only the root holds.
			if (generalizationId == null)
			{
				AddCommitMethods(sb);
				AddDeleteMethods(sb);
			}
			
			AddEntityMembers(entity, wrappedObjectName, generalizationId, sb);
			AddEquals(javaQualifiedName, sb);
			AddHashCode(sb);
			AddGetType(qualifiedName, sb);
			AddGetGUID(generalizationId, sb);
		}

		/// <summary>
		/// Emits attribute accessors, then association accessors, then, for root entities only,
		/// getZenranixObject and getContext.
		/// </summary>
		static void AddEntityMembers(IEntity entity, string wrappedObjectName, Identifier<IEntity> generalizationId, StringBuilder sb)
		{
			foreach (Attr attribute in entity.Attributes.Cast<Zenranix.Modeler.DomainModels.Attr>())
				Attribute(sb, attribute);

			// Only the entity's own (non-inherited) Reference and ReferenceSet associations are
			// considered. Inherited ones already have accessors in the parent proxy.
			foreach (var association in entity.GetAssociations(includeInherited: false, direction: AssociationDirection.Normal, allowedTypes: AssociationType.Reference | AssociationType.ReferenceSet))
				if (association.Parent == entity || association.Owner == AssociationOwner.Both) // only add reverse for 'Both' owned
					Association(sb, entity, association);

			// Subclasses inherit these final getters; emitting them again would clash with the
			// root's final methods.
			if (generalizationId == null)
			{
				AddGetZenranixObject(wrappedObjectName, sb);
				AddGetContext(sb);
			}
		}

		/// <summary>
		/// Each documentation line becomes a " * " line. An empty documentation string still yields
		/// a Javadoc block with one blank " * " line.
		/// </summary>
		private static void AddDocumentation(IEntity entity, StringBuilder sb)
		{
			sb.AppendLine("/**");
			foreach (var line in entity.Documentation.Split(new string[] { Environment.NewLine }, StringSplitOptions.None))
				sb.AppendLine(" * " + line);
			sb.AppendLine(" */");
		}

		/// <summary>
		/// The extends clause uses the parent's fully qualified proxy name, so no import is needed
		/// for a parent in another module.
		/// </summary>
		private static void AddHeader(IEntity generalization, IEntity entity, StringBuilder sb)
		{
			sb.Append("public class " + entity.Name);
			if (generalization != null)
				sb.Append(" extends " + JavaQualifiedName(generalization));
			sb.AppendLine();
			sb.AppendLine("{");
		}

		/// <summary>
		/// Only the root class holds the wrapped object and context as final fields; subclasses
		/// pass both up through super(context, obj).
		/// </summary>
		private static void AddFields(IEntity entity, IModule module, string wrappedObjectName, StringBuilder sb)
		{
			if (entity.GeneralizationBase.GeneralizationId == null)
			{
				NestedLine(sb, 1, "private final IZenranixObject " + wrappedObjectName + ";");
				sb.AppendLine();
				NestedLine(sb, 1, "private final IContext context;");
				sb.AppendLine();
			}

			CreateMemberNamesEnum(module, entity, sb);
		}
		
		/// <summary>
		/// The public constructor creates a fresh object and delegates to the protected one. The
		/// protected constructor validates and stores an existing object.
		/// </summary>
		private static void AddConstructors(IEntity entity, string wrappedObjectName, string qualifiedName, StringBuilder sb, string entityName)
		{
			var generalizationId = entity.GeneralizationBase.GeneralizationId;
			NestedLine(sb, 1, "public " + entityName + "(IContext context)");
			NestedLine(sb, 1, "{");
			// Core.instantiate receives the model name, so new Order(context) creates a
			// "Sales.Order" object and then runs the same checks as wrapping an existing one.
			NestedLine(sb, 2, "this(context, Core.instantiate(context, \"" + qualifiedName + "\"));");
			NestedLine(sb, 1, "}");
			sb.AppendLine();

			NestedLine(sb, 1, "protected " + entityName + "(IContext context, IZenranixObject " + wrappedObjectName + ")");
			NestedLine(sb, 1, "{");
			
			// In a subclass the super call must be the first statement, so the null check is left
			// to the root's constructor, which runs inside super.
			if (generalizationId != null)
				NestedLine(sb, 2, "super(context, " + wrappedObjectName + ");");
			else
			{
				NestedLine(sb, 2, "if (" + wrappedObjectName + " == null)");
				NestedLine(sb, 3, "throw new IllegalArgumentException(\"The given object cannot be null.\");");
			}

			// Rejects wrapping an object whose type is neither this entity nor one of its
			// specializations.
			NestedLine(sb, 2, "if (!Core.isSubClassOf(\"" + qualifiedName + "\", " + wrappedObjectName + ".getType()))");
			NestedLine(sb, 3, "throw new IllegalArgumentException(\"The given object is not a " + qualifiedName + "\");");
			
			if (generalizationId == null)
			{
				sb.AppendLine();
				NestedLine(sb, 2, "this." + wrappedObjectName + " = " + wrappedObjectName + ";");
				NestedLine(sb, 2, "this.context = context;");
			}
			NestedLine(sb, 1, "}");

			sb.AppendLine();
		}

		/// <summary>
		/// Kept for callers of the older initialize(context, identifier) signature; it simply
		/// forwards to load.
		/// </summary>
		private static void AddDeprecatedInitializeMethod(string javaQualifiedName, string entityName, StringBuilder sb)
		{
			NestedLine(sb, 1, "/**");
			NestedLine(sb, 1, " * @deprecated Use '" + entityName + ".load(IContext, IZenranixIdentifier)' instead.");
			NestedLine(sb, 1, " */");
			NestedLine(sb, 1, "@Deprecated");
			NestedLine(sb, 1, "public static " + javaQualifiedName + " initialize(IContext context, IZenranixIdentifier zenranixIdentifier) throws CoreException");
			NestedLine(sb, 1, "{");
			NestedLine(sb, 2, "return " + javaQualifiedName + ".load(context, zenranixIdentifier);");
			NestedLine(sb, 1, "}");

			sb.AppendLine();
		}
		
		/// <summary>
		/// initialize returns the most specific proxy for the object. It tests each direct
		/// specialization and delegates to that subclass's initialize, which repeats the test one
		/// level further down.
		/// </summary>
		private static void AddInitializeMethod(IEntity entity, StringBuilder sb, string javaQualifiedName)
		{
			NestedLine(sb, 1, "/**");
			NestedLine(sb, 1, " * Initialize a proxy using context (recommended). This context will be used for security checking when the get- and set-methods without context parameters are called.");
			NestedLine(sb, 1, " * The get- and set-methods with context parameter should be used when for instance sudo access is necessary (IContext.getSudoContext() can be used to obtain sudo access).");
			NestedLine(sb, 1, " */");
			NestedLine(sb, 1, "public static " + javaQualifiedName + " initialize(IContext context, IZenranixObject zenranixObject)");
			NestedLine(sb, 1, "{");

			// Only entities whose direct generalization is this entity produce a check; deeper
			// descendants are reached through the child's own initialize.
			foreach (var entitySpecialization in entity.SortedSpecializationsIncludingSelf())
				if (entity.Equals(entitySpecialization.GeneralizationBase.Generalization))
				{	
					FormatLine(sb, 2, "if (Core.isSubClassOf(\"{0}\", zenranixObject.getType()))", entitySpecialization.Identifier.ToString());
					FormatLine(sb, 3, "return {0}.initialize(context, zenranixObject);", JavaQualifiedName(entitySpecialization));
					sb.AppendLine();
				}

			// Reached when no direct specialization matches, so the object is wrapped as exactly
			// this proxy type.
			NestedLine(sb, 2, "return new " + javaQualifiedName + "(context, zenranixObject);");
			NestedLine(sb, 1, "}");

			sb.AppendLine();
		}

		/// <summary>
		/// Unlike the public constructor, this path uses Core.create instead of Core.instantiate;
		/// the emitted Javadoc states the difference.
		/// </summary>
		private static void AddCreate(string javaQualifiedName, string qualifiedName, StringBuilder sb, string entityName)
		{
			NestedLine(sb, 1, "/**");
			NestedLine(sb, 1, " * @deprecated Use 'new " + entityName + "(Context)' instead. Note that the constructor will not insert the new object in the database.");
			NestedLine(sb, 1, " */");
			NestedLine(sb, 1, "@Deprecated");
			NestedLine(sb, 1, "public static " + javaQualifiedName + " create(IContext context) throws CoreException");
			NestedLine(sb, 1, "{");
			NestedLine(sb, 2, "IZenranixObject zenranixObject = Core.create(context, \"" + qualifiedName + "\");");
			NestedLine(sb, 2, "return new " + javaQualifiedName + "(context, zenranixObject);");
			NestedLine(sb, 1, "}");

			sb.AppendLine();
		}

		/// <summary>
		/// Two proxies are equal when they are of exactly the same Java class and wrap equal
		/// objects.
		/// </summary>
		private static void AddEquals(string javaQualifiedName, StringBuilder sb)
		{
			NestedLine(sb, 1, "@Override");
			NestedLine(sb, 1, "public boolean equals(Object obj)");
			NestedLine(sb, 1, "{");
			NestedLine(sb, 2, "if (obj == this)");
			NestedLine(sb, 3, "return true;");

			sb.AppendLine();
			// getClass instead of instanceof means a parent-typed proxy and a subclass proxy are
			// never equal, even if they wrap the same object.
			NestedLine(sb, 2, "if (obj != null && getClass().equals(obj.getClass()))");
			NestedLine(sb, 2, "{");
			NestedLine(sb, 3, "final " + javaQualifiedName + " that = (" + javaQualifiedName + ") obj;");
			NestedLine(sb, 3, "return getZenranixObject().equals(that.getZenranixObject());");
			NestedLine(sb, 2, "}");
			NestedLine(sb, 2, "return false;");
			NestedLine(sb, 1, "}");

			sb.AppendLine();
		}

		/// <summary>
		/// Based on the wrapped object, matching equals, so equal proxies hash alike.
		/// </summary>
		private static void AddHashCode(StringBuilder sb)
		{
			NestedLine(sb, 1, "@Override");
			NestedLine(sb, 1, "public int hashCode()");
			NestedLine(sb, 1, "{");
			NestedLine(sb, 2, "return getZenranixObject().hashCode();");
			NestedLine(sb, 1, "}");

			sb.AppendLine();
		}

		/// <summary>
		/// The Java text is "ID_" plus the object's numeric id, for example "ID_42" for id 42.
		/// </summary>
		private static void AddGetGUID(Identifier<IEntity> generalizationId, StringBuilder sb)
		{
			NestedLine(sb, 1, "/**");
			NestedLine(sb, 1, " * @return String GUID from this object, format: ID_0000000000");
			NestedLine(sb, 1, " * @deprecated Use getZenranixObject().getId().toLong() to get a unique identifier for this object.");
			NestedLine(sb, 1, " */");

			// A subclass inherits getGUID from its parent proxy, so its copy carries @Override.
			// The root declares it without one.
			if (generalizationId != null)
				NestedLine(sb, 1, "@Override");

			NestedLine(sb, 1, "@Deprecated");
			NestedLine(sb, 1, "public String getGUID()");
			NestedLine(sb, 1, "{");
			NestedLine(sb, 2, "return \"ID_\" + getZenranixObject().getId().toLong();");
			NestedLine(sb, 1, "}");
		}

		/// <summary>
		/// Static, so every class in a hierarchy declares its own getType; it returns the model
		/// name, not the Java class name.
		/// </summary>
		private static void AddGetType(string qualifiedName, StringBuilder sb)
		{
			NestedLine(sb, 1, "/**");
			NestedLine(sb, 1, " * @return String name of this class");
			NestedLine(sb, 1, " */");
			NestedLine(sb, 1, "public static String getType()");
			NestedLine(sb, 1, "{");
			NestedLine(sb, 2, "return \"" + qualifiedName + "\";");
			NestedLine(sb, 1, "}");

			sb.AppendLine();
		}

		/// <summary>
		/// final, so subclasses cannot replace it; equals, hashCode and all accessors read the
		/// object through this getter.
		/// </summary>
		private static void AddGetZenranixObject(string wrappedObjectName, StringBuilder sb)
		{
			NestedLine(sb, 1, "/**");
			NestedLine(sb, 1, " * @return the IZenranixObject instance of this proxy for use in the Core interface.");
			NestedLine(sb, 1, " */");
			NestedLine(sb, 1, "public final IZenranixObject getZenranixObject()");
			NestedLine(sb, 1, "{");
			NestedLine(sb, 2, "return " + wrappedObjectName + ";");
			NestedLine(sb, 1, "}");

			sb.AppendLine();
		}

		/// <summary>
		/// Returns the context given at construction. The context-free accessors pass this value to
		/// their context-taking overloads.
		/// </summary>
		private static void AddGetContext(StringBuilder sb)
		{
			NestedLine(sb, 1, "/**");
			NestedLine(sb, 1, " * @return the IContext instance of this proxy, or null if no IContext instance was specified at initialization.");
			NestedLine(sb, 1, " */");
			NestedLine(sb, 1, "public final IContext getContext()");
			NestedLine(sb, 1, "{");
			NestedLine(sb, 2, "return context;");
			NestedLine(sb, 1, "}");

			sb.AppendLine();
		}

		/// <summary>
		/// One overload uses the stored context and the other the caller's context; both delete the
		/// wrapped object.
		/// </summary>
		private static void AddDeleteMethods(StringBuilder sb)
		{
			NestedLine(sb, 1, "/**");
			NestedLine(sb, 1, " * Delete the object.");
			NestedLine(sb, 1, " */");
			NestedLine(sb, 1, "public final void delete()");
			NestedLine(sb, 1, "{");
			NestedLine(sb, 2, "Core.delete(context, getZenranixObject());");
			NestedLine(sb, 1, "}");

			sb.AppendLine();
			NestedLine(sb, 1, "/**");
			NestedLine(sb, 1, " * Delete the object using the specified context.");
			NestedLine(sb, 1, " */");
			NestedLine(sb, 1, "public final void delete(IContext context)");
			NestedLine(sb, 1, "{");
			NestedLine(sb, 2, "Core.delete(context, getZenranixObject());");
			NestedLine(sb, 1, "}");
		}

		/// <summary>
		/// Like delete, one overload uses the stored context and the other the caller's context.
		/// </summary>
		private static void AddCommitMethods(StringBuilder sb)
		{
			NestedLine(sb, 1, "/**");
			NestedLine(sb, 1, " * Commit the changes made on this proxy object.");
			NestedLine(sb, 1, " */");
			NestedLine(sb, 1, "public final void commit() throws CoreException");
			NestedLine(sb, 1, "{");
			NestedLine(sb, 2, "Core.commit(context, getZenranixObject());");
			NestedLine(sb, 1, "}");

			sb.AppendLine();
			NestedLine(sb, 1, "/**");
			NestedLine(sb, 1, " * Commit the changes made on this proxy object using the specified context.");
			NestedLine(sb, 1, " */");
			NestedLine(sb, 1, "public final void commit(IContext context) throws CoreException");
			NestedLine(sb, 1, "{");
			NestedLine(sb, 2, "Core.commit(context, getZenranixObject());");
			NestedLine(sb, 1, "}");

			sb.AppendLine();
		}

		/// <summary>
		/// Every entity gets load by identifier; only persistable entities get the XPath query
		/// variant.
		/// </summary>
		private static void AddLoadMethods(IEntity entity, string qualifiedName, StringBuilder sb, string javaQualifiedName)
		{
			AddLoadIdentifier(sb, javaQualifiedName);

			// The XPath load method is emitted only for persistable entities.
			if (entity.Persistable)
				AddXPathLoad(entity, qualifiedName, sb, javaQualifiedName);
		}

		/// <summary>
		/// Loads through initialize rather than the constructor, so a stored subclass object comes
		/// back as its subclass proxy.
		/// </summary>
		private static void AddLoadIdentifier(StringBuilder sb, string javaQualifiedName)
		{
			NestedLine(sb, 1, "public static " + javaQualifiedName + " load(IContext context, IZenranixIdentifier zenranixIdentifier) throws CoreException");
			NestedLine(sb, 1, "{");
			NestedLine(sb, 2, "IZenranixObject zenranixObject = Core.retrieveId(context, zenranixIdentifier);");
			NestedLine(sb, 2, "return " + javaQualifiedName + ".initialize(context, zenranixObject);");
			NestedLine(sb, 1, "}");

			sb.AppendLine();
		}

		/// <summary>
		/// Runs an XPath query rooted at this entity and wraps each result through initialize.
		/// </summary>
		private static void AddXPathLoad(IEntity entity, string qualifiedName, StringBuilder sb, string javaQualifiedName)
		{
			// With specializations the declared return type is List<? extends T>, because
			// initialize may return subclass proxies.
			string listType = (entity.HasSpecializations() ? "? extends " + javaQualifiedName : javaQualifiedName);
			NestedLine(sb, 1, "public static java.util.List<" + listType + "> load(IContext context, String xpathConstraint) throws CoreException");
			NestedLine(sb, 1, "{");
			NestedLine(sb, 2, "java.util.List<" + javaQualifiedName + "> result = new java.util.ArrayList<" + javaQualifiedName + ">();");
			// The caller's constraint is appended as it is: "[Total > 10]" on Sales.Order gives
			// "//Sales.Order[Total > 10]".
			NestedLine(sb, 2, "for (IZenranixObject obj : Core.retrieveXPathQuery(context, \"//" + qualifiedName + "\" + xpathConstraint))");
			NestedLine(sb, 3, "result.add(" + javaQualifiedName + ".initialize(context, obj));");
			NestedLine(sb, 2, "return result;");
			NestedLine(sb, 1, "}");

			sb.AppendLine();
		}

		/// <summary>
		/// The base set of imports is the same for every entity proxy; further imports depend on
		/// the entity's attributes.
		/// </summary>
		private static void Imports(StringBuilder sb, IEntity entity)
		{
			var imports = new HashSet<string> {
				string.Format("import {0};", CORE_CLASS_QUALIFIED_NAME),
				"import com.zenranix.core.CoreException;",
				"import com.zenranix.systemwideinterfaces.core.IContext;",
				"import com.zenranix.systemwideinterfaces.core.IZenranixIdentifier;",
				"import com.zenranix.systemwideinterfaces.core.IZenranixObject;"
			};

			// ZenranixBinary is imported only when a binary attribute uses it. The HashSet drops
			// duplicate import lines.
			if (entity.Attributes.Any(a => a.Type == AttributeType.Binary))
				imports.Add("import com.zenranix.core.objectmanagement.member.ZenranixBinary;");

			// Written right after the file header, so the imports come before the Javadoc and the
			// class declaration.
			OutputImports(sb, imports);
		}

		/// <summary>
		/// Emits getter and setter pairs for one association, each with and without an explicit
		/// context. ReferenceSet is exposed as a java.util.List of partner proxies, and Reference
		/// as a single proxy.
		/// </summary>
		private static void Association(StringBuilder sb, IEntity entity, IAssociation association)
		{
			bool isList = association.Type == AssociationType.ReferenceSet;

			string associationName = association.Name;
			// The whole name is lowercased for the parameter, so "Order_Customer" becomes
			// "order_customer".
			string associationLowerName = associationName.ToLowerInvariant();

			// When this entity is the parent, the partner is the child; otherwise this entity is
			// the child and the partner is the parent.
			IEntity partner = (association.Parent == entity) ? association.ChildEntity : association.Parent;
			var partnerJavaQualifiedName = JavaQualifiedName(partner);
			string returnType = isList ? "java.util.List<" + partnerJavaQualifiedName + ">" : partnerJavaQualifiedName;

			NestedLine(sb, 1, "/**");
			NestedLine(sb, 1, " * @return value of " + associationName);
			NestedLine(sb, 1, " */");
			NestedLine(sb, 1, "public final " + returnType + " get" + associationName + "() throws CoreException");
			NestedLine(sb, 1, "{");
			// The context-free variants pass getContext(), so they act with the context stored at
			// construction.
			NestedLine(sb, 2, "return get" + associationName + "(getContext());");
			NestedLine(sb, 1, "}");
			sb.AppendLine();


			NestedLine(sb, 1, "/**");
			NestedLine(sb, 1, " * @param context");
			NestedLine(sb, 1, " * @return value of " + associationName);
			NestedLine(sb, 1, " */");
			if (isList)
				NestedLine(sb, 1, "@SuppressWarnings(\"unchecked\")");

			NestedLine(sb, 1, "public final " + returnType + " get" + associationName + "(IContext context) throws CoreException");
			NestedLine(sb, 1, "{");

			// A ReferenceSet value is cast to a list of identifiers, and every referenced object
			// is retrieved and wrapped through initialize.
			if (isList)
			{
				NestedLine(sb, 2, "java.util.List<" + partnerJavaQualifiedName + "> result = new java.util.ArrayList<" + partnerJavaQualifiedName + ">();");
				NestedLine(sb, 2, "Object valueObject = getZenranixObject().getValue(context, MemberNames." + associationName + ".toString());");
				// A null member value gives an empty list rather than null.
				NestedLine(sb, 2, "if (valueObject == null)");
				NestedLine(sb, 3, "return result;");
				NestedLine(sb, 2, "for (IZenranixObject zenranixObject : Core.retrieveIdList(context, (java.util.List<IZenranixIdentifier>) valueObject))");
				NestedLine(sb, 3, "result.add(" + partnerJavaQualifiedName + ".initialize(context, zenranixObject));");
				NestedLine(sb, 2, "return result;");
			}
			else
			{
				NestedLine(sb, 2, partnerJavaQualifiedName + " result = null;");
				NestedLine(sb, 2, "IZenranixIdentifier identifier = getZenranixObject().getValue(context, MemberNames." + associationName + ".toString());");
				// A null identifier yields a null proxy; otherwise the partner is loaded, which
				// also picks its most specific subclass.
				NestedLine(sb, 2, "if (identifier != null)");
				NestedLine(sb, 3, "result = " + partnerJavaQualifiedName + ".load(context, identifier);");
				NestedLine(sb, 2, "return result;");
			}

			NestedLine(sb, 1, "}");
			sb.AppendLine();


			NestedLine(sb, 1, "/**");
			NestedLine(sb, 1, " * Set value of " + associationName);
			NestedLine(sb, 1, " * @param " + associationLowerName);
			NestedLine(sb, 1, " */");
			NestedLine(sb, 1, "public final void set" + associationName + "(" + returnType + " " + associationLowerName + ")");
			NestedLine(sb, 1, "{");
			NestedLine(sb, 2, "set" + associationName + "(getContext(), " + associationLowerName + ");");
			NestedLine(sb, 1, "}");
			sb.AppendLine();


			NestedLine(sb, 1, "/**");
			NestedLine(sb, 1, " * Set value of " + associationName);
			NestedLine(sb, 1, " * @param context");
			NestedLine(sb, 1, " * @param " + associationLowerName);
			NestedLine(sb, 1, " */");
			NestedLine(sb, 1, "public final void set" + associationName + "(IContext context, " + returnType + " " + associationLowerName + ")");
			NestedLine(sb, 1, "{");
			// Proxies are turned into identifiers before storing, because the member holds
			// identifiers and not objects.
			if (isList)
			{
				NestedLine(sb, 2, "java.util.List<IZenranixIdentifier> identifiers = new java.util.ArrayList<IZenranixIdentifier>();");
				NestedLine(sb, 2, "for (" + partnerJavaQualifiedName + " proxyObject : " + associationLowerName + ")");
				NestedLine(sb, 3, "identifiers.add(proxyObject.getZenranixObject().getId());");
				NestedLine(sb, 2, "getZenranixObject().setValue(context, MemberNames." + associationName + ".toString(), identifiers);");
			}
			else
			{
				// Passing null clears the reference; any other proxy is stored by its object's id.
				NestedLine(sb, 2, "if (" + associationLowerName + " == null)");
				NestedLine(sb, 3, "getZenranixObject().setValue(context, MemberNames." + associationName + ".toString(), null);");
				NestedLine(sb, 2, "else");
				NestedLine(sb, 3, "getZenranixObject().setValue(context, MemberNames." + associationName + ".toString(), " + associationLowerName + ".getZenranixObject().getId());");
			}
			NestedLine(sb, 1, "}");
			sb.AppendLine();
		}

		/// <summary>
		/// Picks the accessors for one attribute. Plain types get a cast-based getter and setter.
		/// HashString gets only setters, Enum goes through string conversion and Binary through
		/// streams. A type with no case here produces no accessors.
		/// </summary>
		private static void Attribute(StringBuilder sb, Attr attribute)
		{
			string returnType = null;

			switch (attribute.Type)
			{
				case AttributeType.AutoNumber: returnType = "Long"; break;
				case AttributeType.Boolean: returnType = "Boolean"; break;
				case AttributeType.Currency: returnType = "Double"; break;
				case AttributeType.DateTime: returnType = "java.util.Date"; break;
				case AttributeType.Float: returnType = "Double"; break;
				// Integer attributes map to Integer, while the microflow mapping in
				// GetJavaDataType turns Integer into Long.
				case AttributeType.Integer: returnType = "Integer"; break;
				case AttributeType.Long: returnType = "Long"; break;
				case AttributeType.String: returnType = "String"; break;
				// Only setters are emitted for HashString, so the generated class has no getter
				// for these attributes.
				case AttributeType.HashString:
					CreateAttributeSetter(sb, attribute, "String");
					break;
				// The enum proxy class name is resolved from the attribute's enumeration id.
				case AttributeType.Enum:
					var enumType = JavaQualifiedName(attribute.EnumerationId.Resolve(attribute));
					CreateEnumGetter(sb, attribute, enumType);
					CreateEnumSetter(sb, attribute, enumType);
					break;
				// The binary getter and setter copy through streams, and ZenranixBinary is
				// imported for this case by Imports.
				case AttributeType.Binary:
					CreateBinaryGetter(sb, attribute);
					CreateBinarySetter(sb, attribute);
					break;
			}

			// Only the plain types set returnType; the other cases have already emitted their own
			// accessors.
			if (returnType != null)
			{
				CreateAttributeGetter(sb, attribute, returnType);
				CreateAttributeSetter(sb, attribute, returnType);
			}
		}

		/// <summary>
		/// The generated getter reads the member as ZenranixBinary and writes its contents to the
		/// caller's stream; there is no context-free overload.
		/// </summary>
		private static void CreateBinaryGetter(StringBuilder sb, Attr attribute)
		{
			var name = attribute.Name;
			NestedLine(sb, 1, "/**");
			NestedLine(sb, 1, "  * The contents of the binary field will be written to the output stream.");
			NestedLine(sb, 1, "  * The output stream will be closed at the end.");
			NestedLine(sb, 1, "  *");
			NestedLine(sb, 1, "  * @param context");
			NestedLine(sb, 1, "  * @param outputStream");
			NestedLine(sb, 1, "  */");

			NestedLine(sb, 1, "public final void get" + name + "(IContext context, java.io.OutputStream outputStream)");
			NestedLine(sb, 1, "{");
			NestedLine(sb, 2, "ZenranixBinary binary = (ZenranixBinary) getZenranixObject().getMember(context, MemberNames." + name + ".toString());");
			NestedLine(sb, 2, "binary.retrieveValue(context, outputStream);");
			NestedLine(sb, 1, "}");

			sb.AppendLine();
		}

		/// <summary>
		/// The generated setter also takes the stream length in bytes, which it passes on to
		/// storeValue.
		/// </summary>
		private static void CreateBinarySetter(StringBuilder sb, Attr attribute)
		{
			var name = attribute.Name;

			NestedLine(sb, 1, "/**");
			NestedLine(sb, 1, "  * Stores the bytes from the given InputStream.");
			NestedLine(sb, 1, "  *");
			NestedLine(sb, 1, "  * Please note that the input stream will be immediately sent to the data store,");
			NestedLine(sb, 1, "  * whether you commit the Zenranix object or not.");
			NestedLine(sb, 1, "  *");
			NestedLine(sb, 1, "  * @param context");
			NestedLine(sb, 1, "  * @param inputStream");
			NestedLine(sb, 1, "  * @param length the number of bytes in the stream");
			NestedLine(sb, 1, "  */");

			NestedLine(sb, 1, "public final void set" + name + "(IContext context, java.io.InputStream inputStream, long length)");
			NestedLine(sb, 1, "{");
			// In the generated code, an object that is still INSTANTIATED is committed before the
			// stream is stored.
			NestedLine(sb, 2, "if (getZenranixObject().getState() == IZenranixObject.ObjectState.INSTANTIATED)");
			NestedLine(sb, 3, "try { commit(); } catch (CoreException ex) { }");
			NestedLine(sb, 2, "ZenranixBinary binary = (ZenranixBinary) getZenranixObject().getMember(context, MemberNames." + name + ".toString());");
			NestedLine(sb, 2, "binary.storeValue(context, inputStream, length);");
			NestedLine(sb, 1, "}");

			sb.AppendLine();
		}

		/// <summary>
		/// Emits entityName and the MemberNames enum. Each constant's toString gives the member's
		/// meta name, which every generated getValue and setValue call passes.
		/// </summary>
		private static void CreateMemberNamesEnum(IModule module, IEntity entity, StringBuilder sb)
		{
			string qualifiedName = module.Name + "." + entity.Name;

			var associations = entity.GetAssociations(includeInherited: false, direction: AssociationDirection.Normal, allowedTypes: AssociationType.Reference | AssociationType.ReferenceSet);
			var attributes = entity.Attributes.ToList();

			var attributesCount = attributes.Count;
			var associationsCount = associations.Count;
			var memberCount = attributesCount + associationsCount;

			// An entity with no attributes and no own associations gets neither entityName nor
			// MemberNames; it also has no accessors that would refer to them.
			if (memberCount == 0)
				return;

			// Documentation
			NestedLine(sb, 1, "/**");
			NestedLine(sb, 1, " * Internal name of this entity");
			NestedLine(sb, 1, " */");

			// Internal name of entity
			NestedLine(sb, 1, "public static final String entityName = \"" + qualifiedName + "\";");
			sb.AppendLine();

			// Member enum
			NestedLine(sb, 1, "/**");
			NestedLine(sb, 1, " * Enum describing members of this entity");
			NestedLine(sb, 1, " */");
			NestedLine(sb, 1, "public enum MemberNames");
			NestedLine(sb, 1, "{");

			// Separators run across both loops. With 2 attributes and 1 association, memberCount
			// is 3: the attributes end with "," (0 < 2, 1 < 2) and the association with ";" (0 + 2
			// < 2 is false). With no associations, the last attribute ends with ";".
			for (int i = 0; i < attributesCount; i++)
			{
				var attribute = attributes[i];
				NestedLine(sb, 2, attribute.Name + "(\"" + attribute.Name + "\")" + ((i < memberCount - 1) ? "," : ";"));
			}

			for (int i = 0; i < associationsCount; i++)
			{
				var association = associations[i];
				// Attribute constants carry their name, but association constants carry the
				// association's Identifier as meta name. The constant's own name is still the
				// association name.
				NestedLine(sb, 2, association.Name + "(\"" + association.Identifier + "\")" + ((i + attributesCount < memberCount - 1) ? "," : ";"));
			}

			sb.AppendLine();
			// Holds the string that toString returns, the value the generated member calls look
			// up.
			NestedLine(sb, 2, "private String metaName;");
			sb.AppendLine();

			NestedLine(sb, 2, "MemberNames(String s)");
			NestedLine(sb, 2, "{");
			NestedLine(sb, 3, "metaName = s;");
			NestedLine(sb, 2, "}");
			sb.AppendLine();

			NestedLine(sb, 2, "@Override");
			// Overridden so that MemberNames.X.toString() returns the meta name rather than the
			// constant name; for associations the two differ.
			NestedLine(sb, 2, "public String toString()");
			NestedLine(sb, 2, "{");
			NestedLine(sb, 3, "return metaName;");
			NestedLine(sb, 2, "}");

			NestedLine(sb, 1, "}");
			sb.AppendLine();
		}

		/// <summary>
		/// The context-free getter delegates to the context one, which reads the member and casts
		/// it to the chosen Java type.
		/// </summary>
		private static void CreateAttributeGetter(StringBuilder sb, Attr attribute, string returnType)
		{
			var name = attribute.Name;

			CreateGetterDescription(sb, attribute, false);
			NestedLine(sb, 1, "public final " + returnType + " get" + name + "()");
			NestedLine(sb, 1, "{");
			NestedLine(sb, 2, "return get" + name + "(getContext());");
			NestedLine(sb, 1, "}");
			sb.AppendLine();

			CreateGetterDescription(sb, attribute, true);
			NestedLine(sb, 1, "public final " + returnType + " get" + name + "(IContext context)");
			NestedLine(sb, 1, "{");
			// The cast type comes from the switch in Attribute, so a Currency attribute is read as
			// (Double).
			NestedLine(sb, 2, "return (" + returnType + ") getZenranixObject().getValue(context, MemberNames." + name + ".toString());");
			NestedLine(sb, 1, "}");
			sb.AppendLine();
		}

		/// <summary>
		/// Generates the pair of setters; the context-free one forwards with getContext().
		/// </summary>
		private static void CreateAttributeSetter(StringBuilder sb, Attr attribute, string returnType)
		{
			var name = attribute.Name;
			// Fully lowercased, so "FirstName" becomes the parameter "firstname".
			var lowName = name.ToLowerInvariant();

			CreateSetterDescription(sb, attribute, false);
			NestedLine(sb, 1, "public final void set" + name + "(" + returnType + " " + lowName + ")");
			NestedLine(sb, 1, "{");
			NestedLine(sb, 2, "set" + name + "(getContext(), " + lowName + ");");
			NestedLine(sb, 1, "}");
			sb.AppendLine();

			CreateSetterDescription(sb, attribute, true);
			NestedLine(sb, 1, "public final void set" + name + "(IContext context, " + returnType + " " + lowName + ")");
			NestedLine(sb, 1, "{");
			NestedLine(sb, 2, "getZenranixObject().setValue(context, MemberNames." + name + ".toString(), " + lowName + ");");
			NestedLine(sb, 1, "}");
			sb.AppendLine();
		}

		/// <summary>
		/// Enum values are kept as strings on the wrapped object and converted back to the proxy
		/// enum when read.
		/// </summary>
		private static void CreateEnumGetter(StringBuilder sb, Attr attribute, string returnType)
		{
			var name = attribute.Name;

			CreateGetterDescription(sb, attribute, false);
			NestedLine(sb, 1, "public final " + returnType + " get" + name + "()");
			NestedLine(sb, 1, "{");
			NestedLine(sb, 2, "return get" + name + "(getContext());");
			NestedLine(sb, 1, "}");
			sb.AppendLine();

			CreateGetterDescription(sb, attribute, true);
			NestedLine(sb, 1, "public final " + returnType + " get" + name + "(IContext context)");
			NestedLine(sb, 1, "{");
			NestedLine(sb, 2, "Object obj = getZenranixObject().getValue(context, MemberNames." + name + ".toString());");
			NestedLine(sb, 2, "if (obj == null)");
			NestedLine(sb, 3, "return null;");
			sb.AppendLine();
			// valueOf matches the stored string to a Java constant name, which the setter below
			// stores through toString().
			NestedLine(sb, 2, "return " + returnType + ".valueOf((String) obj);");
			NestedLine(sb, 1, "}");
			sb.AppendLine();
		}

		/// <summary>
		/// Stores the enum constant's toString() text, or null to clear the value.
		/// </summary>
		private static void CreateEnumSetter(StringBuilder sb, Attr attribute, string returnType)
		{
			var name = attribute.Name;
			var lowName = name.ToLowerInvariant();

			CreateSetterDescription(sb, attribute, false);
			NestedLine(sb, 1, "public final void set" + name + "(" + returnType + " " + lowName + ")");
			NestedLine(sb, 1, "{");
			NestedLine(sb, 2, "set" + name + "(getContext(), " + lowName + ");");
			NestedLine(sb, 1, "}");
			sb.AppendLine();

			CreateSetterDescription(sb, attribute, true);
			NestedLine(sb, 1, "public final void set" + name + "(IContext context, " + returnType + " " + lowName + ")");
			NestedLine(sb, 1, "{");
			// The null check keeps the setter from calling toString() on a null argument.
			NestedLine(sb, 2, "if (" + lowName + " != null)");
			NestedLine(sb, 3, "getZenranixObject().setValue(context, MemberNames." + name + ".toString(), " + lowName + ".toString());");
			NestedLine(sb, 2, "else");
			NestedLine(sb, 3, "getZenranixObject().setValue(context, MemberNames." + name + ".toString(), null);");
			NestedLine(sb, 1, "}");
			sb.AppendLine();
		}

		private static void CreateGetterDescription(StringBuilder sb, Attr attribute, bool hasContext)
		{
			var name = attribute.Name;

			NestedLine(sb, 1, "/**");
			if (hasContext)
				NestedLine(sb, 1, " * @param context");
			NestedLine(sb, 1, " * @return value of " + name);
			NestedLine(sb, 1, " */");
		}

		private static void CreateSetterDescription(StringBuilder sb, Attr attribute, bool hasContext)
		{
			var name = attribute.Name;
			var lowName = name.ToLowerInvariant();

			NestedLine(sb, 1, "/**");
			NestedLine(sb, 1, " * Set value of " + name);
			if (hasContext)
				NestedLine(sb, 1, " * @param context");
			NestedLine(sb, 1, " * @param " + lowName);
			NestedLine(sb, 1, " */");
		}

		/// <summary>
		/// An empty set writes nothing, not even the blank line that otherwise follows the imports.
		/// </summary>
		internal static void OutputImports(StringBuilder sb, HashSet<string> imports)
		{
			if (imports.Count == 0)
				return;

			// Lines come out in HashSet enumeration order, which HashSet does not define, so
			// import order may differ between runs.
			foreach (var import in imports)
				sb.AppendLine(import);

			sb.AppendLine();
		}

		/// <summary>
		/// Gives "&lt;module package&gt;.proxies.&lt;entity name&gt;". It is used in extends
		/// clauses, casts and static calls, so proxies in other modules are referenced without
		/// imports.
		/// </summary>
		internal static string JavaQualifiedName(IEntity entity)
		{
			return string.Format("{0}.{1}.{2}",
													 GetModulePackage(entity.GetModule()),
													 PROXIES_DIRECTORY_NAME,
													 entity.Name);
		}

		/// <summary>
		/// Same layout as for entities, so an enumeration named Colour becomes "&lt;module
		/// package&gt;.proxies.Colour".
		/// </summary>
		internal static string JavaQualifiedName(Enumeration enumeration)
		{
			return string.Format("{0}.{1}.{2}",
													 GetModulePackage(enumeration.GetModule()),
													 PROXIES_DIRECTORY_NAME,
													 enumeration.Name);
		}
	}
}
