/*
 * Generates a project's run and launch files from template folders. GenerateRunFiles gathers
 * project, server-configuration, library and config values into one anonymous object. It collects
 * the template files from the mode's folder plus the common one and renders both each relative
 * file name and each file's text through a SmartFormat formatter, writing the results under the
 * project directory. The static Debug flag switches the template folder, the runtime directory,
 * the userlib path and a 'debug-' file name prefix.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using SmartFormat;
using SmartFormat.Core.Extensions;
using SmartFormat.Core.Output;
using SmartFormat.Core.Parsing;
using SmartFormat.Core.Settings;
using SmartFormat.Extensions;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.DataSets;
using Zenranix.Modeler.JavaActions;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Settings;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Deployment
{
	class RunFilesGenerator
	{
		private const string skipExtension = ".skip";
		private readonly IProject project;

		/// <summary>
		/// Static and shared by every instance; read during GenerateRunFiles and during template
		/// folder lookup.
		/// </summary>
		public static bool Debug { get; set; }

		public RunFilesGenerator(IProject project)
		{
			this.project = project;
		}

		public void GenerateRunFiles(DeploymentSettings settings
		)
		{
			var mxInstallDir = Locations.ZenranixInstallDir;
			var serverConfig = project.Settings.ActiveConfiguration;
			var userLibPath = Locations.GetUserLibDirectory(project, false);

			// only supports jars directly placed into the userlib
			var libraries = Directory.GetFiles(userLibPath, "*.jar")
				.Select(path => new { Name = PathUtil.ToUnixStyle(PathUtil.ToRelativePath(path, project.ProjectDir)) }).ToList();

			// Trace: jars userlib/a.jar and userlib/b.jar give 'userlib/a.jar,userlib/b.jar', and
			// the bundle class path becomes '.,a.jar,b.jar'. Legacy jars added afterwards appear
			// in libraries but not in this class path.
			var libraryString = EnumerableUtil.CommaSeparated(libraries.Select(lib => lib.Name));

			var bundleClassPath = ".," + libraryString.Replace("userlib/", "");
			if (settings.UseLegacyRuntimeLib)
			{
				var legacyLibPath = Locations.GetLegacyRuntimeLibDirectory();
				var legacyLibraries = Directory.GetFiles(legacyLibPath, "*.jar")
					.Select(path => new { Name = PathUtil.ToUnixStyle(PathUtil.ToUnixStyle(path)) })
					.ToList();
				libraries.AddRange(legacyLibraries);
			}

			// Userlib is bundled only if it holds any file or subdirectory and the settings allow
			// it; otherwise both manifest header values below are empty strings.
			var includeUserLibs = ContainsFileOrDirectory(userLibPath) && settings.IncludeUserlibs;

			var compile = settings.Config;

			var userlibString = (Debug ? "userlib/" : "../../userlib/") + ";recursive:=true";

			// Property names become template placeholders resolved by reflection, and lists wrap
			// each item in an object with Name (or lib) so templates can reference the member. The
			// listen-address entries are inserted only when the port is not restricted to
			// localhost.
			var data = new
			{
				mxInstallDir,
				runtimeDir = Debug ? PathUtil.ToUnixStyle(Path.Combine(ModelerGui.Instance.Settings.RuntimeSourceDir, "mxruntime")) : mxInstallDir + "/runtime",
				deployDir = PathUtil.ToUnixStyle(project.DeploymentDir),
				projectFileName = (Debug ? "debug-" : "") + project.SafeName,
				privateApi = GetPrivatePackageNames().Select(name => new { Name = name }),
				adminPortNumber = serverConfig.AdminPortNumber.ToString(),
				adminPortInterface = !serverConfig.AdminPortOnlyLocal ? Environment.NewLine + @"<mapEntry key=""M2EE_ADMIN_LISTEN_ADDRESSES"" value=""*""/>" : "",
				runtimePortNumber = serverConfig.RuntimePortNumber.ToString(),
				runtimePortInterface = !serverConfig.RuntimePortOnlyLocal ? Environment.NewLine + @"<mapEntry key=""MXCONSOLE_RUNTIME_LISTEN_ADDRESSES"" value=""*""/>" : "",
				libraries,
				felixCache = "run/felixcache",
				compileTargetDirPath = compile.CompileTargetDir,
				compileLibs = compile.CompileLibs.Select(lib => new { lib, mxInstallDir }),
				projectBundlesDirPath = compile.ProjectBundlesDir,
				javaArgs = Runner.GetJavaArgsList(ModelerGui.Instance, serverConfig, settings.JavaExePath, Debug).Select(a => new { Name = a }),
				translationBundleClasses = new TranslationBundleGenerator(project).GeneratedFileNames.Select(f => new { Name = f }),
				fragmentNonEmpty = includeUserLibs ? "Include-Resource: " + userlibString : "",
				bundleClassPath =  includeUserLibs ? "Bundle-ClassPath: " + bundleClassPath : "" ,
				javaSrcDir = Locations.GetJavaSourceDirectory(project, true),
				javaActions = GetJavaActionQualifiedNames().Select(name => new { Name = name })
			};

			// The empty argument selects the template folders' roots.
			WriteTemplateFiles(project.ProjectDir, data, GetTemplateFileDic(""));
		}
		
	    bool ContainsFileOrDirectory(string userLibPath)
	    {
	        return Directory.GetFiles(userLibPath).Count() != 0 || Directory.GetDirectories(userLibPath).Count() != 0;
	    } 

		static IDictionary<string, string> GetTemplateFileDic(string templatesFinalDir
		)
		{
			var templatesDirs = GetTemplatesDirs(templatesFinalDir);

			// A relative path found in both template folders makes ToDictionary throw an
			// ArgumentException.
			var templateFileDic = templatesDirs
				.SelectMany(GetTemplateFileNames)
				.ToDictionary(pr => pr.Item1, pr => pr.Item2);

			return templateFileDic;
		}

		static void WriteTemplateFiles(string outputDirectory, object data,
			IDictionary<string, string> templateFileDic
		)
		{
			var smartFormatter = GetSmartFormatter();

			foreach (var item in templateFileDic)
			{
				var fileName = item.Key;
				var templatePath = item.Value;

				// File names are templates too, so a placeholder such as the project file name can
				// name the output file.
				var outputFileName = smartFormatter.Format(PathUtil.ToUnixStyle(fileName), data);
				var fileContents = File.ReadAllText(templatePath, Encoding.UTF8);
				
				var file = new FileInfo(outputFileName);
				
				string textAfterSmartFormat;
				// After formatting, a name ending in '.skip' loses that suffix and its contents
				// are copied unformatted, e.g. 'x.launch.skip' becomes 'x.launch'.
				if (file.Extension == skipExtension)
				{
					outputFileName = new string(outputFileName.Take(outputFileName.Length - skipExtension.Length).ToArray());
					textAfterSmartFormat = fileContents;
				}
				else
				{
					textAfterSmartFormat = smartFormatter.Format(fileContents, data);
				}
				
				var outputFilePath = Path.Combine(outputDirectory, outputFileName);

				WriteOutputFile(outputFilePath, textAfterSmartFormat);
			}
		}

		static IEnumerable<Tuple<string, string>> GetTemplateFileNames(string templatesDir)
		{
			try
			{
				// GetFiles reads eagerly, so a missing folder throws inside this try and yields an
				// empty sequence instead of failing generation. Keys are paths relative to the
				// folder.
				return Directory.GetFiles(templatesDir, "*.*", SearchOption.AllDirectories).Select(fp =>
					Tuple.Create(PathUtil.ToRelativePath(fp, templatesDir), fp)
				);
			}
			catch (DirectoryNotFoundException)
			{
				return Enumerable.Empty<Tuple<string, string>>();
			}
		}

		static IEnumerable<string> GetTemplatesDirs(string templatesFinalDir
		)
		{
			// The mode-specific folder comes first, then the common one.
			yield return Path.Combine(Locations.ZenranixInstallDir, "modeler", Debug ? "debugtemplates" : "runtemplates", templatesFinalDir);
			yield return Path.Combine(Locations.ZenranixInstallDir, "modeler", "commontemplates", templatesFinalDir);
		}

		private IEnumerable<string> GetJavaActionQualifiedNames()
		{
			// Names are the lowercased module name plus '.actions.' or '.datasets.' and the
			// document name, e.g. 'mymodule.actions.DoThing'. Only data sets with a Java source
			// are included, and the result is sorted.
			var javaActions = from j in ProjectUtil.GetDocuments<JavaAction>(project, true, false)
							  select j.GetModule().Name.ToLowerInvariant() + ".actions." + j.Name;

			var javaDataSets = from d in ProjectUtil.GetDocuments<DataSet>(project, false, false)
							   where d.Source is JavaDataSetSource
							   select d.GetModule().Name.ToLowerInvariant() + ".datasets." + d.Name;

			return (javaActions.Concat(javaDataSets)).OrderBy(n => n);
		}

		private IEnumerable<string> GetPrivatePackageNames()
		{
			// These two names always come first, ahead of packages found under the Java source
			// folder.
			var specialPackages = new[]{ "system", "com.zenranix.core" };
			
			var dirs = Directory.GetDirectories(Locations.GetJavaSourceDirectory(project, false));
			var privatePackages = dirs.SelectMany(packageDir => CollectPrivatePackageNames("", packageDir));
			return specialPackages.Concat(privatePackages);
		}
		
		/// <summary>
		/// Walks one directory tree. A directory whose name fails the strict name check is dropped
		/// with its whole subtree, and a package is listed only if it directly holds a file. E.g.
		/// mymodule/actions/A.java yields 'mymodule.actions' but not 'mymodule' unless mymodule
		/// holds a file itself.
		/// </summary>
		private static IEnumerable<string> CollectPrivatePackageNames(string prefix, string directory)
		{
			var packageName = Path.GetFileName(directory) ?? "";
			if(NameUtil.IsValidName(NameConfig.Strict, packageName).Failed)
				yield break;

			packageName = string.Format("{0}{1}", prefix, packageName);
			
			var files = Directory.GetFiles(directory);
			if (files.Any())
			{
				yield return packageName;
			}

			var subPackageNames = Directory.GetDirectories(directory)
				.SelectMany(subDir => CollectPrivatePackageNames(packageName + ".", subDir));
			foreach (var privatePackageName in subPackageNames)
			{
				yield return privatePackageName;
			}
		}

	    private static void WriteOutputFile(string targetFilePath, string text)
	    {
	    	var targetFile = new FileInfo(targetFilePath);

	        // The existing file is removed first and missing parent folders are created, so each
	        // write starts from a fresh file; UTF-8 is written without a byte order mark.
	        FileSystemUtil.DeleteFileSystemInfo(targetFile);

	        Directory.CreateDirectory(Path.GetDirectoryName(targetFilePath) ?? "");

	        File.WriteAllText(targetFilePath, text, new UTF8Encoding(/* false for no BOM */ false));
	    }

	    private static SmartFormatter GetSmartFormatter()
	    {
			// ThrowError makes an unknown placeholder throw out of GenerateRunFiles rather than
			// being rendered as text.
			var format = new SmartFormatter(new SmartSettings { StringFormatCompatibility = false, Formatter = { ErrorAction = FormatErrorAction.ThrowError } });

			format.AddExtensions(
				new ListFormatter(),
				new PluralLocalizationFormatter(),
				new ConditionalFormatter(),
				new TimeFormatter(),
				new DefaultFormatter());
			format.AddExtensions(
				new ReflectionSource(),
				new DictionarySource(),
				new DefaultSource());
			// Formatters of its own are put after DefaultFormatter, which takes any value, so these go first.
			format.InsertExtension(0, new HtmlEncodeFormatter());
			format.InsertExtension(1, new JavaPropertiesFormatter());
			
			// Backslash escapes braces inside templates (StringFormatCompatibility = false above), for
			// example "\{" produces a literal "{".

			return format;
	    }
		
		/// <summary>
		/// Implementation of {X|HtmlEncode} format.
		/// </summary>
		class HtmlEncodeFormatter : IFormatter
		{
			public string Name { get; set; } = "html";

			public bool CanAutoDetect { get; set; } = true;

			public bool TryEvaluateFormat(IFormattingInfo formattingInfo)
			{
				var format = formattingInfo.Format;
				var valueString = formattingInfo.CurrentValue as string;
				// Non-string values and unknown format names return false, so the later
				// formatters still get a chance.
				if (valueString == null || format  == null)
					return false;
				
				// Example: 'a&b' with HtmlAttributeEncodeTwice becomes 'a&amp;b' and then
				// 'a&amp;amp;b'.
				switch (format.ToString())
				{
					case "HtmlEncode":
						formattingInfo.Write(HttpUtility.HtmlEncode(valueString));
						break;
					case "HtmlAttributeEncode":
						formattingInfo.Write(HttpUtility.HtmlAttributeEncode(valueString));
						break;
					case "HtmlAttributeEncodeTwice":
						formattingInfo.Write(HttpUtility.HtmlAttributeEncode(HttpUtility.HtmlAttributeEncode(valueString)));
						break;
					default:
						return false;
				}

				return true;
			}
		}

		/// <summary>
		/// Implementation of {X|PropertiesEscapeKey} and {X|PropertiesEscapeValue} format.
		/// </summary>
		class JavaPropertiesFormatter : IFormatter
		{
			public string Name { get; set; } = "properties";

			public bool CanAutoDetect { get; set; } = true;

			public bool TryEvaluateFormat(IFormattingInfo formattingInfo)
			{
				var format = formattingInfo.Format;
				var valueString = formattingInfo.CurrentValue as string;
				if (valueString == null || format  == null)
					return false;
				
				// Delegates to JavaPropertiesUtil, so a value such as 'a=b' with
				// PropertiesEscapeKey renders as 'a\=b'.
				switch (format.ToString())
				{
					case "PropertiesEscapeKey":
						formattingInfo.Write(JavaPropertiesUtil.EscapeKey(valueString));
						break;
					case "PropertiesEscapeValue":
						formattingInfo.Write(JavaPropertiesUtil.EscapeValue(valueString));
						break;
					default:
						return false;
				}

				return true;
			}
		}
	}
}
