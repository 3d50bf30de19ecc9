/*
 * Finds which JAR files the project's compiled bundles depend on by running an external Java
 * analyzer over a scratch directory. The constructor creates a new temp directory and copies the
 * project bundles, the user libraries and the legacy runtime libraries into it. Run then starts
 * the analyzer through DoRun, parses its XML output and returns the names of project.jar's
 * dependencies as a set. It deletes the directory only on success, and any exception is rewrapped
 * as an InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Deployment;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Projects.ConversionWizard
{
    public class JarAnalyzer
    {
        private readonly IProject project;
        private readonly string tempDir;
        private readonly string outputFile;
        readonly NLog.Logger logger;

        public JarAnalyzer(IProject project)
        {
            this.project = project;
            tempDir = CreateDirectory();
            outputFile = Path.Combine(tempDir, "output.xml");
            logger = NLog.LogManager.GetCurrentClassLogger();
            PrepareAnalysisDirectory();
        }

        /// <summary>
        /// Picks random names under the system temp path until one is used by neither a file nor a
        /// directory, then creates that directory.
        /// </summary>
        private string CreateDirectory()
        {
            var systemTempDir = Path.GetTempPath();
            string randomDirectory;
            string randomTempDirectory;

            do
            {
                randomDirectory = Path.GetRandomFileName();
                randomTempDirectory = Path.Combine(systemTempDir, randomDirectory);
            } while (Directory.Exists(randomTempDirectory) || File.Exists(randomTempDirectory));
            Directory.CreateDirectory(randomTempDirectory);
            return randomTempDirectory;
        }

        private string JavaAnalyzerDir { get { return Path.Combine(Locations.ZenranixInstallDir, "compatibility", "jarAnalyzer"); } }

        /// <summary>
        /// Everything lands flat in tempDir under its bare file name. Bundles and user libraries
        /// are copied without overwrite, so a name clash among them throws. Runtime libraries are
        /// copied last with overwrite, so they replace any same-named file copied before them. Each
        /// ForEach blocks until it finishes, which keeps this order.
        /// </summary>
        private void PrepareAnalysisDirectory()
        {
            var config = DeploymentConfig.Read();
            var projectBundles = Path.Combine(project.DeploymentDir, config.ProjectBundlesDir);
            System.Threading.Tasks.Parallel.ForEach(Directory.GetFiles(projectBundles), file =>
            {
                var sourceFileName = Path.GetFileName(file);
                // Skips paths that yield no file name part.
                if (String.IsNullOrEmpty(sourceFileName))
                {
                    return;
                }
                var targetFile = Path.Combine(tempDir, sourceFileName);
                File.Copy(file, targetFile);
            });
            var userLibDir = new DirectoryInfo(Locations.GetUserLibDirectory(project, false));
            var userLibFiles = userLibDir.GetFiles("*", SearchOption.AllDirectories);

            System.Threading.Tasks.Parallel.ForEach(userLibFiles, lib =>
            {
                var tempFileName = Path.Combine(tempDir, lib.Name);
                File.Copy(lib.FullName, tempFileName, false);
            });

            var runtimeDir = new DirectoryInfo(Locations.GetLegacyRuntimeLibDirectory());
            var runtimeLibs = runtimeDir.GetFiles("*", SearchOption.AllDirectories);

            System.Threading.Tasks.Parallel.ForEach(runtimeLibs, lib =>
            {
                var tempFileName = Path.Combine(tempDir, lib.Name);
                File.Copy(lib.FullName, tempFileName, true);
            });
        }

        /// <summary>
        /// The order matters: DoRun writes outputFile, FindDependencies reads it, and only then is
        /// the directory removed. ToSet collapses duplicate dependency names.
        /// </summary>
        public IEnumerable<string> Run()
        {
            try
            {
                DoRun();
                var dependencies = FindDependencies().Select(d => d.Name).ToSet();

                Directory.Delete(tempDir, true);

                return dependencies;
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("An error occurred while checking the Java actions for dependencies on runtime libraries.", ex);
            }
        }

       /// <summary>
       /// Only the entry named exactly "project.jar" is used. If it is missing, the result is empty
       /// rather than an error.
       /// </summary>
       private IEnumerable<JarInfo> FindDependencies()
        {
            var infos = JarInfo.ParseInfos(outputFile);
            var projectInfo = infos.FirstOrDefault(info => info.Name == "project.jar");


            if(projectInfo != null)
            {
                return projectInfo.Dependencies;
            }
            return Enumerable.Empty<JarInfo>();
        }

        private void DoRun()
        {
			var outputBuilder = new System.Text.StringBuilder();
			var process = new System.Diagnostics.Process();
            process.StartInfo.EnvironmentVariables["JAVA_HOME"] = Locations.GetJavaHomeDir(ModelerGui.Instance);
            process.StartInfo.FileName = Locations.GetJavaExePath(ModelerGui.Instance); // NOT Locations.JavaExecutable on purpose!
			// The analyzer gets tempDir as its input directory and outputFile as its XML target.
			// With ';' as separator, the classpath reads like
			// "D/lib/bcel-5.2.jar;D/lib/jakarta-regexp-1.3.jar;D/lib;D/jaranalyzer-1.2.jar", where
			// D is the analyzer folder.
			process.StartInfo.WorkingDirectory = tempDir;
            // Entries are joined with the system's path separator (';' on Windows); the analyzer folder
            // gets forward slashes.
            process.StartInfo.Arguments = string.Format("-classpath \"{0}/lib/bcel-5.2.jar{3}{0}/lib/jakarta-regexp-1.3.jar{3}{0}/lib{3}{0}/jaranalyzer-1.2.jar\" com.kirkk.analyzer.textui.XMLUISummary \"{1}\" \"{2}\"", JavaAnalyzerDir.ToUnixStyle(), tempDir, outputFile, Path.PathSeparator);
			process.StartInfo.CreateNoWindow = true;
			// Redirecting the standard streams requires UseShellExecute to be false.
			process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.RedirectStandardError = true;

            // this must be called BEFORE calling BeginOutpurReadLine!
			process.OutputDataReceived += (s, e) => { try { outputBuilder.AppendLine(e.Data); } catch(Exception ex) { logger.ErrorException("Error while appending output.", ex); } };
			// Standard error goes into the same buffer as standard output, so the logged text and
			// the error description mix both streams.
			process.ErrorDataReceived += (s, e) => { try { outputBuilder.AppendLine(e.Data); } catch(Exception ex) { logger.ErrorException("Error while appending output.", ex); } };

			// Start the process, attach output handler
            ProcessUtil.Start(process, () => { try { System.IO.File.Copy(outputFile, System.IO.Path.Combine(project.DeploymentDir, "project_dependencies_output.xml"), true); } catch(Exception ex) { logger.ErrorException("Error while copying JAR analyzer output file.", ex); } });
			// Asynchronous reading starts once the process has been started. The callback passed
			// to ProcessUtil.Start copies the XML into the deployment directory as
			// project_dependencies_output.xml, and it logs a failed copy instead of throwing.
			process.BeginOutputReadLine();
			process.BeginErrorReadLine();

			// wait for it to exit
			process.WaitForExit();

			// Captured output is written to the debug log only when it is not empty.
			var output = outputBuilder.ToString();
			if (output != "")
				logger.Debug(output);

			// and process exit code
			if (process.ExitCode != 0)
			{
				// A non-zero exit code yields a description of the output, the working directory,
				// the executable, the arguments and every environment variable as KEY="value", one
				// per line. Run wraps this in its own exception.
				var info = new System.Collections.Generic.Dictionary<string, string>()
				{
					{ "Output", output },
					{ "WorkingDirectory", process.StartInfo.WorkingDirectory },
					{ "FileName", process.StartInfo.FileName },
					{ "Arguments", process.StartInfo.Arguments },
					{ "EnvironmentVariables", System.String.Join(System.Environment.NewLine, process.StartInfo.EnvironmentVariables.Cast<System.Collections.DictionaryEntry>().Select(pair => System.String.Format("{0}=\"{1}\"", pair.Key, pair.Value)).ToArray()) }
				};

				// Each entry becomes a "Key: Value" line, for example "FileName: <java path>".
				var errorDescription = System.String.Join(System.Environment.NewLine, info.Select(p => System.String.Format("{0}: {1}", p.Key, p.Value)).ToArray());
				throw new System.InvalidOperationException(errorDescription);
			}
        }
    }
}
