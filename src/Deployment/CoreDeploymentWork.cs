/*
 * Performs the separate deployment phases for a project: preparing the directory layout and Ant
 * build file, checking the model for errors, cleaning, copying and generating files, compiling
 * Java and zipping the result into a package. The Ant-based phases locate the build file through a
 * new AntBuildGenerator and run a target in the deployment directory with the configured Java home
 * and executable. They rely on the build file that PrepareDeployment generates. Failures raise
 * DeploymentException, except in CompileJava, which returns the Ant result.
 */
using System.Collections.Generic;
using System.Linq;
using Ionic.Zip;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Common.JavaContext;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Plugins;
using System;
using System.IO;
using Zenranix.Modeler.Main.FileSystems;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Progress;

namespace Zenranix.Modeler.Deployment
{
	internal class CoreDeploymentWork : ICoreDeploymentWork
	{
		public void PrepareDeployment(IProject project, DeploymentConfig config, IProgressInfo info)
		{
			info.ReportMessage("Preparing deployment...");
			PluginBase<FileSystemPluginRegistry>.Instance.CreateFileSystemStructure(project);
			Directory.CreateDirectory(project.DeploymentDir);
			Directory.CreateDirectory(Path.Combine(project.DeploymentDir, "log"));
			var buildGenerator = new AntBuildGenerator(project, config);
			buildGenerator.GenerateBuildFile();
		}

		public void CheckForErrors(IProject project, IProgressInfo info)
		{
			info.ReportMessage("Checking for errors...");

			// With experimental features enabled, holding Ctrl+Shift skips the error check
			// entirely.
			if (ModelerGui.Instance != null && ModelerGui.Instance.IncludeExperimentalFeatures && KeysUtil.CtrlShiftPressed())
			{
				return;
			}

			var problems = ModelerCore.Instance.GetProblems(project);
			// A null problem list is treated like a failed check and blocks deployment just as
			// real errors do.
			if (problems == null || problems.ErrorCount > 0)
			{
				throw new DeploymentException(
					"The project cannot be deployed, because it contains errors.",
					GetErrorsText(problems),
					DeploymentErrorType.ErrorsInProject
				);
			}
		}

		private string GetErrorsText(Problems problems)
		{
			if (problems == null)
			{
				return "An error occurred while checking the project for errors.";
			}

			// Only error-severity problems are listed, one per line, each with its first location
			// only, e.g. ERROR at module, document, element: message.
			IEnumerable<string> problemLines = problems.GetAllProblems()
				.Where(p => p.Severity == ProblemSeverity.Error)
				.Select(p => string.Format("ERROR at {0}: {1}", GetLocationText(p.Locations.FirstOrDefault()), p.Message));

			return string.Join(Environment.NewLine, problemLines);
		}

		private string GetLocationText(Location location)
		{
			if (location == null)
			{
				return "(unknown location)";
			}
			return string.Format(
				"{0}, {1}, {2}",
				location.GetModuleText(),
				location.GetDocumentText(),
				location.GetElementText()
			);
		}

		public void CleanDeploymentDirectory(IProject project, DeploymentSettings settings, IProgressInfo info)
		{
			info.ReportMessage("Cleaning deployment directory...");

			var buildFilePath = new AntBuildGenerator(project, settings.Config).BuildFilePath;

			Result antResult = AntUtil.RunAnt(buildFilePath, "clean", project.DeploymentDir, settings.JavaHomeDir, settings.JavaExePath);
			if (!antResult.Successful)
			{
				throw DeploymentException.PhaseException("cleaning the deployment directory", antResult.ErrorMessage);
			}
		}

		public void WriteFiles(IProject project, DeploymentSettings settings, IProgressInfo info, bool generateForLocalDeployment)
		{
			info.ReportMessage("Writing files...");

			CopyFiles(project, settings);
			GenerateFiles(project, settings, generateForLocalDeployment);
		}

		private void CopyFiles(IProject project, DeploymentSettings settings)
		{
			var buildFilePath = new AntBuildGenerator(project, settings.Config).BuildFilePath;

			Result antResult = AntUtil.RunAnt(buildFilePath, "deploy", project.DeploymentDir, settings.JavaHomeDir, settings.JavaExePath);

			if (!antResult.Successful)
			{
				throw DeploymentException.PhaseException("copying files", antResult.ErrorMessage);
			}
		}

		private void GenerateFiles(IProject project, DeploymentSettings settings, bool generateForLocalDeployment)
		{
			new JavaFileGenerator(project).GenerateJavaFiles();
			new RunFilesGenerator(project).GenerateRunFiles(settings);
			new TranslationBundleGenerator(project).GenerateTranslationBundle();
			MetadataFileGenerator.GenerateMetadataFile(project);

			// The config file and certificate files are produced only for local deployment.
			if (generateForLocalDeployment)
			{
				ConfigFileGenerator.GenerateConfigFile(project);
				new CertificateFilesGenerator(project).GenerateCertificateFiles();
			}
		}

		public bool ProjectJarUpToDate(IProject project, IEnumerable<string> changedFiles)
		{
			// The jar counts as current only when it exists and no relevant Java or user library
			// file is among the changes.
			return ProjectBundleIsPresent(project) && !JavaFilesChanged(project, changedFiles);
		}

		private bool ProjectBundleIsPresent(IProject project)
		{
			return File.Exists(Locations.GetProjectBundlePath(project, "project.jar"));
		}

		private bool JavaFilesChanged(IProject project, IEnumerable<string> changedFiles)
		{
			string javaSourceDir = Locations.GetJavaSourceDirectory(project, false);
			// These two files under the Java source directory are excluded from the change check,
			// so edits to them alone leave ProjectJarUpToDate true when the jar exists.
			string[] ignoredFiles = 
			{
				Path.Combine(javaSourceDir, "com", "zenranix", "core", "Core.java"),
				Path.Combine(javaSourceDir, "system", "UserActionsRegistrar.java")
			};
			
			// A change counts when its path starts with the Java source or user library directory;
			// matching is by plain string prefix and equality.
			IEnumerable<string> javaFilesChanged = changedFiles
				.Where(f => f.StartsWith(javaSourceDir) || f.StartsWith(Locations.GetUserLibDirectory(project, false)))
				.Except(ignoredFiles);
			return javaFilesChanged.Any();
		}

		public Result CompileJava(IProject project, DeploymentSettings settings, bool cleanClassFiles)
		{
			var buildFilePath = new AntBuildGenerator(project, settings.Config).BuildFilePath;

			if (cleanClassFiles)
			{
				// The result of the class-file cleanup is ignored; compilation runs regardless.
				AntUtil.RunAnt(buildFilePath, "clean-custom-classes", project.DeploymentDir, settings.JavaHomeDir,
					settings.JavaExePath);
			}

			// The Ant target is compile-legacy when the legacy runtime library is selected and
			// compile otherwise; failures are returned, not thrown.
			Result antResult = AntUtil.RunAnt(buildFilePath, settings.UseLegacyRuntimeLib ? "compile-legacy" : "compile",
				project.DeploymentDir, settings.JavaHomeDir, settings.JavaExePath);
			return antResult;
		}

		public void BuildDeploymentPackage(IProject project, string mdaFilePath, IProgressInfo info)
		{
			info.ReportMessage("Creating deployment package...");

		    try {
				Directory.CreateDirectory(Path.GetDirectoryName(mdaFilePath) ?? "");
				using (ZipFile zipFile = new ZipFile()) {
				    // Every top-level subdirectory except data, run and log is added under its own
				    // name; files lying directly in the deployment directory are not packed.
				    var directories = Directory.GetDirectories(project.DeploymentDir)
				        .Select(Path.GetFileName)
				        .Where(dir => dir != "data" && dir != "run" && dir != "log");
					foreach (string directoryToPack in directories)	{
						zipFile.AddDirectory(Path.Combine(project.DeploymentDir, directoryToPack), directoryToPack);
					}

					zipFile.Save(mdaFilePath);
				}
			} catch (Exception e) {
				throw DeploymentException.PhaseException("creating the deployment package", e.ToString());
			}
		}
	}
}
