/*
 * Generates one Java source file for each Java action in every system and user module, placed in
 * the module's actions directory. For each action, the existing imports, user code and extra code
 * are read first, or fixed bodies are used for three system actions. GenerateCode then appends the
 * header, imports, class declaration, fields, constructor, executeAction, toString and extra code
 * to one StringBuilder, in that order, before UpdateFile writes it out. Fields, constructor and
 * executeAction each call GetFieldNames separately. They get matching names because the result
 * depends only on the parameter order and on the entity and enumeration names captured at
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Deployment;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Enumerations;
using Zenranix.Modeler.Projects;
using System.IO;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Dependencies;
using Zenranix.Modeler.VersionControl;

namespace Zenranix.Modeler.JavaActions
{
    class ActionsCode : CodeGeneration
    {
        public const string ACTIONS_DIRECTORY_NAME = "actions";

        /// <summary>
        /// Imports kept from an existing file are dropped when they start with any prefix here, so
        /// regeneration removes them. The match is a plain StartsWith, and the trailing dot limits
        /// it to classes under that package.
        /// </summary>
        private static readonly HashSet<string> obsoleteImportPrefixes = new HashSet<string>
                                                                             {
                                                                                 "import com.zenranix.modules.reporting.", 
                                                                             };

        private readonly IProject project;
        /// <summary>
        /// Names of every entity and enumeration in system and user modules, captured once when the
        /// generator is built. Entities or enumerations added later are not seen by this instance.
        /// </summary>
        private readonly List<string> toplevelNames;

        internal ActionsCode(IProject project)
        {
            this.project = project;
            toplevelNames = GetToplevelNames(project);
        }

        /// <summary>
        /// Names from all modules go into one list without removing repeats. The list is only used
        /// for Contains checks, so repeats have no effect.
        /// </summary>
        private static List<string> GetToplevelNames(IProject project)
        {
            var result = new List<string>();
            foreach (var module in project.GetModules(ModuleCategory.SystemAndUser))
            {
                result.AddRange(module.DomainModel.Entities.Select(entity => entity.Name));
                result.AddRange(module.GetDocuments<Enumeration>(false).Select(enumeration => enumeration.Name));
            }
            return result;
        }

        /// <summary>
        /// Each parameter keeps its own name unless that name equals an entity or enumeration name,
        /// or a name already given to an earlier parameter. In that case a counter suffix is tried
        /// from 1 upward. Example: a parameter Customer, where an entity Customer exists, becomes
        /// CustomerParameter1. If that name is also taken, it becomes CustomerParameter2. The
        /// comparison is case-sensitive, and the counter restarts for each parameter.
        /// </summary>
        private Dictionary<TParameter, string> GetFieldNames<TParameter>(IEnumerable<TParameter> parameters) where TParameter : IActionParameter
        {
            var result = new Dictionary<TParameter, string>();
            foreach (var parameter in parameters)
            {
                var javaName = parameter.Name;
                var counter = 1;
                while (toplevelNames.Contains(javaName) || result.ContainsValue(javaName))
                {
                    javaName = parameter.Name + "Parameter" + counter++;
                }
                result.Add(parameter, javaName);
            }
            return result;
        }

        /// <summary>
        /// The actions directory is created for each module even if the module has no Java actions.
        /// CreateDirectory does nothing when the directory already exists.
        /// </summary>
        internal void GenerateJava()
        {
            foreach (IModule module in project.GetModules(ModuleCategory.SystemAndUser))
            {
                var result = Path.Combine(Locations.GetModuleJavaDirectory(module, false), ACTIONS_DIRECTORY_NAME);
                Directory.CreateDirectory(result);
                foreach (var javaAction in module.GetDocuments<JavaAction>(false))
                {
                    Action(result, module, javaAction);
                }
            }
        }

        /// <summary>
        /// The manual code must be read from the file before UpdateFile overwrites it. Otherwise
        /// the hand-written user code and extra code would be lost.
        /// </summary>
        private void Action(string actionsPath, IModule module, JavaAction action)
        {
            var file = Path.Combine(actionsPath, action.Name + ".java");
            var manualCode = GetManualCode(action, file);
            var sb = GenerateCode(action, module, manualCode);
            UpdateFile(file, sb);
        }

        /// <summary>
        /// Three system actions are recognised by resolving their fixed ids against this action and
        /// comparing with Equals. Their bodies are built in code and never read from disk, so edits
        /// to those files are replaced on every generation. Every other action takes its manual
        /// code from its current file.
        /// </summary>
        private static ManualCode GetManualCode(JavaAction action, string javaActionFilePath)
        {
            if (action.Equals(SystemModule.ActivateLicenseJavaId.Resolve<JavaAction>(action)))
            {
                return GetActivateLicenseCode(action);
            }
            if (action.Equals(SystemModule.ResetLicenseJavaId.Resolve<JavaAction>(action)))
            {
                return GetResetLicenseCode();
            }
            if (action.Equals(SystemModule.VerifyPasswordId.Resolve<JavaAction>(action)))
            {
                return GetVerifyPasswordCode();
            }
            return ManualCode.FromFile(javaActionFilePath);
        }
            
        /// <summary>
        /// The UserLimitation import is built from the resolved entity, so it follows that entity's
        /// qualified proxy name. The body refers to it only by its simple name in
        /// UserLimitation.getType().
        /// </summary>
        private static ManualCode GetActivateLicenseCode(JavaAction action)
        {
            var imports = new List<string>{
                                "import com.zenranix.core.Core;",
                                string.Format("import {0};", ProxiesCode.JavaQualifiedName(SystemModule.UserLimitationId.Resolve<IEntity>(action)))
                            };

            var extraCode = new List<string>{
                                "\t\taddRefreshClass(UserLimitation.getType());",
                                "\t\treturn Core.activateLicense(licenseInformation.getZenranixObject());"
                            };
            return ManualCode.Create(imports, extraCode);
        }

        /// <summary>
        /// Resets the license on the object held in the licenseInformation field, asks for that
        /// object to be refreshed by id, and returns true as the action's result.
        /// </summary>
        private static ManualCode GetResetLicenseCode()
        {
            var imports = new List<string> { "import com.zenranix.core.Core;" };
            var extraCode = new List<string>{
                                "\t\tCore.resetLicense(licenseInformation.getZenranixObject());", 
                                "\t\taddRefreshObjectFeedback(licenseInformation.getZenranixObject().getId());", 
                                "\t\treturn true;"
                                 };

            return ManualCode.Create(imports, extraCode);
        }

        /// <summary>
        /// Refers to fields named userName and password, so it needs the action to have parameters
        /// with those names that GetFieldNames leaves unchanged. The &amp;&amp; means authenticate
        /// runs only when a user was found; otherwise the result is false.
        /// </summary>
        private static ManualCode GetVerifyPasswordCode()
        {
            var imports = new List<string>{
                                "import com.zenranix.core.Core;",
                                "import com.zenranix.systemwideinterfaces.core.IUser;"
                            };
            var extraCode = new List<string>{
                                "\t\tIUser user = Core.getUser(getContext(), userName);", 
                                "\t\treturn user != null && Core.authenticate(getContext(), user, password);"
                            };
            return ManualCode.Create(imports, extraCode);
        }

        /// <summary>
        /// Imports receives an empty extra-import list here. The public Imports, ParameterFields,
        /// ToStringMethod and ExtraCode members take their inputs as arguments rather than from a
        /// JavaAction.
        /// </summary>
        private StringBuilder GenerateCode(JavaAction action, IModule module, ManualCode manualCode)
        {
            var sb = new StringBuilder();
            FileHeader(sb, module, ACTIONS_DIRECTORY_NAME, true);
            Imports(new List<string>(), action.Parameters, action.ReturnType, manualCode, sb);
            ClassHeader(action, sb);
            sb.AppendLine("{");
            ParameterFields(action.Parameters, sb);
            Constructor(action, sb);
            ExecuteActionMethod(action, manualCode, sb);
            ToStringMethod(action.Name, "action", sb);
            ExtraCode(manualCode, sb);
            sb.AppendLine("}");
            return sb;
        }

        public static void Imports<TParameter>(IEnumerable<string> extraImports, IEnumerable<TParameter> parameters, DataType returnType, ManualCode oldCode, StringBuilder sb) where TParameter : IActionParameter
        {
            var imports = new HashSet<string>();
            // Imports carried over from the old file keep any imports added by hand in the file,
            // apart from the obsolete ones. The HashSet removes exact-string repeats of the fixed
            // imports added below.
            imports.AddRange(oldCode.Imports.Where(oldImport => !obsoleteImportPrefixes.Any(oldImport.StartsWith)));
            imports.Add("import com.zenranix.systemwideinterfaces.core.IContext;");
            imports.Add("import com.zenranix.webui.CustomJavaAction;");

            var importIZenranixObject = false;
            foreach (var parameter in parameters)
            {
                // Unknown is included because ParameterType maps it to IZenranixObject. Object and
                // List need it for the untyped fields and constructor arguments.
                if ((parameter.Type.Kind == DataTypeKind.Object) || (parameter.Type.Kind == DataTypeKind.Unknown) || (parameter.Type.Kind == DataTypeKind.List))
                {
                    importIZenranixObject = true;
                }
            }

            // ReturnType maps Object and List to IZenranixObject types. An Enumeration return is a
            // String and needs no import.
            if (returnType.IsObject || returnType.IsList)
            {
                importIZenranixObject = true;
            }

            if (importIZenranixObject)
            {
                imports.Add("import com.zenranix.systemwideinterfaces.core.IZenranixObject;");
            }

            imports.AddRange(extraImports);
            ProxiesCode.OutputImports(sb, imports);
        }

        private static void ClassHeader(JavaAction action, StringBuilder sb)
        {
            sb.AppendLine("/**");
            foreach (var docLine in Regex.Split(action.Documentation, Environment.NewLine))
            {
                sb.AppendLine(" * " + docLine);
            }
            sb.AppendLine(" */");
            sb.Append("public class ");
            sb.Append(action.Name);
            sb.Append(" extends CustomJavaAction<")
                .Append(ReturnType(action.ReturnType))
                .AppendLine(">");
        }

        /// <summary>
        /// isTyped is true here, so fields get proxy and enumeration class types. The cast to
        /// IHasContext throws if a parameter type does not implement it, because the generic
        /// constraint only requires IActionParameter.
        /// </summary>
        public void ParameterFields<TParameter>(IList<TParameter> parameters, StringBuilder sb) where TParameter : IActionParameter
        {
            var fieldNames = GetFieldNames(parameters);
            foreach (var parameter in parameters)
            {
                // Object and List parameters get two fields. "__name" holds what the constructor
                // received, and "name" holds the typed proxies built in executeAction. Customer
                // becomes "private IZenranixObject __customer;" plus the proxy-typed "customer".
                if (parameter.Type.IsObjectOrList)
                {
                    Nest(sb, 1);
                    sb.Append("private ");
                    sb.Append(parameter.Type.IsObject ? "IZenranixObject" : "java.util.List<IZenranixObject>");
                    sb.Append(" __");
                    sb.Append(fieldNames[parameter]);
                    sb.AppendLine(";");
                }

                Nest(sb, 1);
                sb.Append("private ");
                sb.Append(ParameterType((IHasContext)parameter, parameter.Type, true));
                sb.Append(" ");
                sb.Append(fieldNames[parameter]);
                sb.AppendLine(";");
            }

            // The blank line after the fields is written only when there are fields. An action
            // without parameters gets no extra empty line before the constructor.
            if (parameters.Count > 0)
            {
                sb.AppendLine();
            }
        }

        /// <summary>
        /// The constructor takes the untyped parameter forms. Example: parameters customer (Object)
        /// and count (Integer) give "public Name(IContext context, IZenranixObject customer, Long
        /// count)".
        /// </summary>
        private void Constructor(JavaAction action, StringBuilder sb)
        {
            var fieldNames = GetFieldNames(action.Parameters);
            Nest(sb, 1);
            sb.Append("public ");
            sb.Append(action.Name);
            // A comma follows the context argument only when at least one parameter comes after
            // it.
            sb.Append("(IContext context" + (action.Parameters.Any() ? ", " : ""));

            for (var i = 0; i < action.Parameters.Count; i++)
            {
                var parameter = action.Parameters[i];
                var lastParameter = i == action.Parameters.Count - 1;
                // Arguments use the untyped forms: enumerations as String, objects as
                // IZenranixObject. They are converted in the constructor body or in executeAction.
                sb.Append(ParameterType(parameter, parameter.Type, false));
                sb.Append(" ");
                sb.Append(fieldNames[parameter]);
                if (!lastParameter)
                {
                    sb.Append(", ");
                }
            }

            sb.AppendLine(")");
            NestedLine(sb, 1, "{");
            NestedLine(sb, 2, "super(context);");
            foreach (var parameter in action.Parameters)
            {
                var parameterName = fieldNames[parameter];
                // An enumeration parameter arrives as a String and is turned into the enum
                // constant with valueOf. Null stays null, while a name that matches no constant
                // makes Java's valueOf throw when the action is constructed.
                if (parameter.Type.Kind == DataTypeKind.Enumeration)
                {
                    FormatLine(sb, 2, "this.{0} = {0} == null ? null : {1}.valueOf({0});", parameterName, ProxiesCode.JavaQualifiedName(parameter.Type.EnumerationId.Resolve<Enumeration>(parameter)));
                }
                else if (parameter.Type.IsObjectOrList)
                {
                    // Object and List arguments are stored in the double-underscore fields. The
                    // typed fields stay unset until executeAction converts them.
                    FormatLine(sb, 2, "this.__{0} = {0};", parameterName);
                }
                else
                {
                    FormatLine(sb, 2, "this.{0} = {0};", parameterName);
                }
            }
            NestedLine(sb, 1, "}");
            sb.AppendLine();
        }

        /// <summary>
        /// Conversion to proxies happens at the start of executeAction, where getContext() is used.
        /// A null Object argument gives a null field. A List field is always a new ArrayList, which
        /// stays empty when the received list is null.
        /// </summary>
        private void ExecuteActionMethod(JavaAction action, ManualCode oldCode, StringBuilder sb)
        {
            NestedLine(sb, 1, "@Override");
            NestedLine(sb, 1, "public " + ReturnType(action.ReturnType) + " executeAction() throws Exception");
            NestedLine(sb, 1, "{");

            var fieldNames = GetFieldNames(action.Parameters);
            foreach (var parameter in action.Parameters)
            {
                var parameterName = fieldNames[parameter];
                if (parameter.Type.Kind == DataTypeKind.Object)
                {
                    var entity = parameter.Type.Entity;
                    FormatLine(sb, 2, "this.{0} = __{0} == null ? null : {1}.initialize(getContext(), __{0});", parameterName, ProxiesCode.JavaQualifiedName(entity));
                    sb.AppendLine();
                }
                else if (parameter.Type.Kind == DataTypeKind.List)
                {
                    var entity = parameter.Type.Entity;
                    FormatLine(sb, 2, "this.{0} = new java.util.ArrayList<{1}>();", parameterName, ProxiesCode.JavaQualifiedName(entity));
                    FormatLine(sb, 2, "if (__{0} != null)", parameterName);
                    FormatLine(sb, 3, "for (IZenranixObject __{0}Element : __{0})", parameterName);
                    FormatLine(sb, 4, "this.{0}.add({1}.initialize(getContext(), __{0}Element));", parameterName, ProxiesCode.JavaQualifiedName(entity));
                    sb.AppendLine();
                }
            }

            NestedLine(sb, 2, "// BEGIN USER CODE");
            // With no user code lines, a single throw statement forms the whole body. Because the
            // throw ends the method, Java needs no return statement for the declared result type.
            if (oldCode.UserCode.Count == 0)
            {
                NestedLine(sb, 2, "throw new com.zenranix.systemwideinterfaces.ZenranixRuntimeException(\"Java action was not implemented\");");
            }
            // User code lines are written exactly as stored, with no indentation added, so they
            // keep the layout they had in the file.
            foreach (var line in oldCode.UserCode)
            {
                sb.AppendLine(line);
            }

            NestedLine(sb, 2, "// END USER CODE");
            NestedLine(sb, 1, "}");
            sb.AppendLine();
        }

        public static void ToStringMethod(string actionName, string typeName, StringBuilder sb)
        {
            NestedLine(sb, 1, "/**");
            NestedLine(sb, 1, " * Returns a string representation of this " + typeName);
            NestedLine(sb, 1, " */");
            NestedLine(sb, 1, "@Override");
            NestedLine(sb, 1, "public String toString()");
            NestedLine(sb, 1, "{");
            NestedLine(sb, 2, "return \"" + actionName + "\";");
            NestedLine(sb, 1, "}");
        }

        /// <summary>
        /// Extra code lines sit between the markers just before the class's closing brace. The
        /// leading blank line separates them from toString.
        /// </summary>
        public static void ExtraCode(ManualCode oldCode, StringBuilder sb)
        {
            sb.AppendLine();
            NestedLine(sb, 1, "// BEGIN EXTRA CODE");
            foreach (var line in oldCode.ExtraCode)
            {
                sb.AppendLine(line);
            }

            NestedLine(sb, 1, "// END EXTRA CODE");
        }

        /// <summary>
        /// isTyped chooses the proxy or enum class over the untyped form. Example: a List of Order
        /// gives "java.util.List&lt;" plus Order's qualified proxy name plus "&gt;" when typed, and
        /// "java.util.List&lt;IZenranixObject&gt;" when untyped. The range kinds are not in
        /// JavaAction.ALLOWED_PARAMETER_TYPES. Any kind without a case throws ArgumentException.
        /// </summary>
        public static string ParameterType(IHasContext context, DataType dataType, bool isTyped)
        {
            switch (dataType.Kind)
            {
                case DataTypeKind.Boolean:
                    return "Boolean";
                case DataTypeKind.DateTime:
                    return "java.util.Date";
                case DataTypeKind.DateTimeRange:
                    return "IDataSetParameter<Date>";
                case DataTypeKind.Float:
                    return "Double";
                case DataTypeKind.FloatRange:
                    return "IDataSetParameter<Double>";
                case DataTypeKind.Integer:
                    return "Long";
                case DataTypeKind.IntegerRange:
                    return "IDataSetParameter<Long>";
                case DataTypeKind.String:
                    return "String";
                case DataTypeKind.Object:
                    return isTyped ? ProxiesCode.JavaQualifiedName(dataType.Entity) : "IZenranixObject";
                case DataTypeKind.List:
                    return isTyped ? "java.util.List<" + ProxiesCode.JavaQualifiedName(dataType.Entity) + ">" : "java.util.List<IZenranixObject>";
                case DataTypeKind.Enumeration:
                    return isTyped ? ProxiesCode.JavaQualifiedName(dataType.EnumerationId.Resolve<Enumeration>(context)) : "String";
                case DataTypeKind.Unknown: // Allow Unknown for backwards compatibility
                    return "IZenranixObject";
                default:
                    throw new ArgumentException("CodeGeneration.ParameterType: unknown parameter type " + dataType);
            }
        }

        /// <summary>
        /// Return values are always untyped: enumerations come back as String and objects as
        /// IZenranixObject. Unknown and range kinds throw, in line with
        /// JavaAction.ALLOWED_RETURN_TYPES.
        /// </summary>
        private static string ReturnType(DataType returnType)
        {
            switch (returnType.Kind)
            {
                case DataTypeKind.Boolean:
                    return "Boolean";
                case DataTypeKind.DateTime:
                    return "java.util.Date";
                case DataTypeKind.Float:
                    return "Double";
                case DataTypeKind.Integer:
                    return "Long";
                case DataTypeKind.String:
                    return "String";
                case DataTypeKind.Object:
                    return "IZenranixObject";
                case DataTypeKind.List:
                    return "java.util.List<IZenranixObject>";
                case DataTypeKind.Enumeration:
                    return "String";
                default:
                    throw new ArgumentException("CodeGeneration.ReturnType: unknown return type " + returnType);
            }
        }

        /// <summary>
        /// relativeToProjectDir passes straight through to the module's Java directory. JavaAction
        /// uses the relative form and prefixes the project directory itself.
        /// </summary>
        public static string GetActionFile(IModule module, string name, bool relativeToProjectDir)
        {
            return Path.Combine(GetActionDirectory(module, relativeToProjectDir), name + ".java");
        }

        public static string GetActionDirectory(IModule module, bool relativeToProjectDir)
        {
            return Path.Combine(Locations.GetModuleJavaDirectory(module, relativeToProjectDir), ACTIONS_DIRECTORY_NAME);
        }
    }
}
