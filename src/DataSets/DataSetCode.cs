/*
 * Generates one Java class for each Java-backed data set in every system and user module and
 * writes it to the module's Java directory under "datasets" as the data set name plus ".java".
 * GenerateJava first creates each datasets directory. For every data set it reads the manual code
 * from the existing file, builds the new class text and passes it to CodeGeneration.UpdateFile.
 * The generated class extends CustomJavaAction<IDataSetResult>. It keeps limit, offset and
 * parameter fields, builds a result with one entry per column, and puts the preserved user code
 * between marker comments. ActionsCode supplies the parameter fields, imports, toString and extra
 * code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Deployment;
using Zenranix.Modeler.Enumerations;
using Zenranix.Modeler.JavaActions;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Undo;
using Zenranix.Modeler.VersionControl;

namespace Zenranix.Modeler.DataSets
{
	internal class DataSetCode : CodeGeneration
	{
		private const string DATA_SETS_DIRECTORY_NAME = "datasets";

		private readonly IProject project;

		private readonly ActionsCode actionsCode;

		internal DataSetCode(IProject project, ActionsCode actionsCode)
		{
			this.project = project;
			this.actionsCode = actionsCode;
		}

		/// <summary>
		/// For a data set named "Sales" this yields the module's Java directory, then "datasets",
		/// then "Sales.java"; DataSet passes true for a project-relative path.
		/// </summary>
		public static string GetDataSetFile(IModule module, string name, bool relativeToProjectDir)
		{
			return Path.Combine(GetDataSetDirectory(module, relativeToProjectDir), name + ".java");
		}

		public static string GetDataSetDirectory(IModule module, bool relativeToProjectDir)
		{
			return Path.Combine(Locations.GetModuleJavaDirectory(module, relativeToProjectDir), DATA_SETS_DIRECTORY_NAME);    
		}

		internal void GenerateJava()
		{
			foreach (IModule module in project.GetModules(ModuleCategory.SystemAndUser))
			{
				// This is the same path GetDataSetDirectory(module, false) would return, but
				// absolute.
				string dataSetsPath = Path.Combine(Locations.GetModuleJavaDirectory(module, false), DATA_SETS_DIRECTORY_NAME);
				// The directory is created for every module, even one with no Java data sets.
				Directory.CreateDirectory(dataSetsPath);

				foreach (DataSet dataSet in module.GetDocuments<DataSet>(false))
					DataSet(dataSetsPath, dataSet);
			}
		}

		private void DataSet(string dataSetsPath, DataSet dataSet)
		{
			var javaSource = dataSet.Source as JavaDataSetSource;
			// Data sets without a Java source produce no file.
			if (javaSource == null)
				return;

			string dataSetFile = System.IO.Path.Combine(dataSetsPath, dataSet.Name + ".java");
			// The existing file is read before regeneration so its user code and extra code carry
			// over into the new text.
			ManualCode manualCode = ManualCode.FromFile(dataSetFile);
			StringBuilder sb = GenerateCode(dataSet, javaSource, manualCode);

			CodeGeneration.UpdateFile(dataSetFile, sb);
		}

		private StringBuilder GenerateCode(DataSet dataSet, JavaDataSetSource javaSource, ManualCode oldCode)
		{
			var sb = new StringBuilder();
			IModule module = dataSet.GetModule();
			CodeGeneration.FileHeader(sb, module, DATA_SETS_DIRECTORY_NAME, true);

			Imports(dataSet, javaSource, oldCode, sb);
			ClassHeader(dataSet.Name, dataSet.Documentation, sb);

			sb.AppendLine("{");
			// limit and offset are generated for every data set, whatever its parameters.
			NestedLine(sb, 1, "private Integer limit;");
			NestedLine(sb, 1, "private Integer offset;");

			actionsCode.ParameterFields(dataSet.Parameters, sb);
			Constructor(dataSet.Name, dataSet.Parameters, sb);
			CreateDataSetResultMethod(javaSource.Columns, sb);
			ExecuteActionMethod(oldCode, dataSet.Parameters, sb);
			ActionsCode.ToStringMethod(dataSet.Name, "data set", sb);
			ActionsCode.ExtraCode(oldCode, sb);
			sb.AppendLine("}");

			return sb;
		}

		private static void Imports(DataSet dataSet, JavaDataSetSource javaSource, ManualCode oldCode, StringBuilder sb)
		{
			// java.util.Date is imported when a column maps to Date.class or a parameter is a
			// DateTimeRange.
			bool hasDateTimeColumns = javaSource.Columns.Any(column => column.Type.Kind == DataTypeKind.DateTime);

			bool usesDataSetParameter = false;
			bool usesDateParameter = false;
			foreach (DataSetParameter parameter in dataSet.Parameters)
			{
				// Any range parameter adds the IDataSetParameter import.
				if (parameter.Type.IsRange)
					usesDataSetParameter = true;

				if (parameter.Type.Kind == DataTypeKind.DateTimeRange)
					usesDateParameter = true;
			}

			var imports = new List<string>();
			if (hasDateTimeColumns || usesDateParameter)
				imports.Add("import java.util.Date;");

			imports.Add("import java.util.LinkedHashMap;");
			imports.Add("import com.zenranix.webui.reporting.IDataSetResult;");
			imports.Add("import com.zenranix.webui.reporting.DataSetResult;");
			if (usesDataSetParameter)
				imports.Add("import com.zenranix.webui.reporting.IDataSetParameter;");

			ActionsCode.Imports(imports, dataSet.Parameters, DataType.Unknown, oldCode, sb);
		}

		private static void ClassHeader(string name, string comments, StringBuilder sb)
		{
			sb.AppendLine("/**");
			// Each documentation line gets a " * " prefix; empty documentation still yields a
			// single " * " line.
			foreach (string s in comments.Split(new[] { Environment.NewLine }, StringSplitOptions.None))
				sb.AppendLine(" * " + s);
			sb.AppendLine(" */");
			sb.Append("public class ").Append(name).AppendLine(" extends CustomJavaAction<IDataSetResult>");
		}

		private static void Constructor(string name, IList<DataSetParameter> parameters, StringBuilder sb)
		{
			CodeGeneration.Nest(sb, 1);
			sb.Append("public ");
			sb.Append(name);
			// The signature always starts with context, limit and offset, followed by each
			// parameter in declared order; a parameter "region" adds ", <type> region", with the
			// type from ActionsCode.ParameterType.
			sb.Append("(IContext context, Integer limit, Integer offset");
			foreach (DataSetParameter parameter in parameters)
			{
				sb.Append(", ");
				sb.Append(ActionsCode.ParameterType(parameter, parameter.Type, false));
				sb.Append(" ");
				sb.Append(parameter.Name);
			}
			sb.AppendLine(")");
			NestedLine(sb, 1, "{");
			NestedLine(sb, 2, "super(context);");
			NestedLine(sb, 2, "this.limit = limit;");
			NestedLine(sb, 2, "this.offset = offset;");
			foreach (DataSetParameter parameter in parameters)
			{
				if (parameter.Type.IsObject)
				{
					// Object parameters go into a double-underscore field; executeAction later
					// converts it into the proxy field.
					FormatLine(sb, 2, "this.__{0} = {0};", parameter.Name);
				}
				else if (parameter.Type.Kind == DataTypeKind.Enumeration)
				{
					// Enumeration values are converted with valueOf on the enumeration's qualified
					// Java name, and a null argument stays null.
					FormatLine(sb, 2, "this.{0} = {0} == null ? null : {1}.valueOf({0});", parameter.Name, ProxiesCode.JavaQualifiedName(parameter.Type.EnumerationId.Resolve<Enumeration>(parameter)));
				}
				else 
				{
					FormatLine(sb, 2, "this.{0} = {0};", parameter.Name);
				}
			}
			NestedLine(sb, 1, "}");
			sb.AppendLine();
		}

		private static void CreateDataSetResultMethod(IEnumerable<DataSetColumn> columns, StringBuilder sb)
		{
			NestedLine(sb, 1, "private IDataSetResult createDataSetResult()");
			NestedLine(sb, 1, "{");
			NestedLine(sb, 2, "LinkedHashMap<String, Object> columns = new LinkedHashMap<String, Object>();");
			// LinkedHashMap keeps the columns in declaration order.
			foreach (DataSetColumn column in columns)
				FormatLine(sb, 2, "columns.put(\"{0}\", {1});", column.Name, ColumnTypeClass(column));
			NestedLine(sb, 2, "return new DataSetResult(columns);");
			NestedLine(sb, 1, "}");
			sb.AppendLine();
		}

		/// <summary>
		/// Float maps to Double and Integer to Long; a kind outside the six allowed column types
		/// throws InvalidOperationException and stops generation of this file.
		/// </summary>
		private static string ColumnTypeClass(DataSetColumn column) 
		{
			DataType type = column.Type;
			switch (type.Kind)
			{
				case DataTypeKind.Boolean:
					return "Boolean.class";
				case DataTypeKind.DateTime:
					return "Date.class";
				case DataTypeKind.Enumeration:
					return ProxiesCode.JavaQualifiedName(type.EnumerationId.Resolve<Enumeration>(column)) + ".class";
				case DataTypeKind.Float:
					return "Double.class";
				case DataTypeKind.Integer:
					return "Long.class";
				case DataTypeKind.String:
					return "String.class";
				default:
					throw new InvalidOperationException("Invalid column type " + type);
			}
		}

		private static void ExecuteActionMethod(ManualCode oldCode, IEnumerable<DataSetParameter> parameters, StringBuilder sb)
		{
			NestedLine(sb, 1, "@Override");
			NestedLine(sb, 1, "public IDataSetResult executeAction() throws Exception");
			NestedLine(sb, 1, "{");

			foreach (DataSetParameter parameter in parameters)
			{
				// Object parameters are initialized through the entity proxy's initialize with the
				// action context when executeAction runs, not in the constructor; a null raw value
				// stays null.
				if (parameter.Type.Kind == DataTypeKind.Object)
				{
					var entity = parameter.Type.Entity;
					FormatLine(sb, 2, "this.{0} = __{0} == null ? null : {1}.initialize(this.getContext(), __{0});", parameter.Name, ProxiesCode.JavaQualifiedName(entity));
					sb.AppendLine();
				}
			}

			// The result is created before the user code so that code can fill it; it is returned
			// afterwards.
			NestedLine(sb, 2, "IDataSetResult result = createDataSetResult();");
			sb.AppendLine();

			NestedLine(sb, 2, "// BEGIN USER CODE");
			// Preserved lines are copied as they were, without re-indentation.
			foreach (string line in oldCode.UserCode)
				sb.AppendLine(line);
			NestedLine(sb, 2, "// END USER CODE");
			sb.AppendLine();

			NestedLine(sb, 2, "return result;");

			NestedLine(sb, 1, "}");
			sb.AppendLine();
		}
	}
}
