/*
 * Builds Apache Ant build-file elements and runs Ant as a separate Java process. The Generate
 * methods each write one self-contained task or fileset element into an XmlWriter that the caller
 * has already positioned, for example inside a target element. RunAnt launches the Ant launcher
 * class with the given build file and target. It gathers stdout and stderr into one buffer, writes
 * that buffer to a per-target log file, and reports success when the exit code is 0.
 */
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Xml;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Deployment
{
	public static class AntUtil
	{
		public static void GenerateDeleteTask(XmlWriter writer, string dir)
		{
			writer.WriteStartElement("delete");
			writer.WriteAttributeString("dir", dir);
			writer.WriteEndElement();
		}

		public static void GenerateUnzipTask(XmlWriter writer, string srcFile, string dstDir)
		{
			writer.WriteStartElement("unzip");
			writer.WriteAttributeString("src", srcFile);
			writer.WriteAttributeString("dest", dstDir);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes a copy element with one nested fileset rooted at srcDir. Each pattern in includes
		/// becomes one include child. With no patterns the fileset has no include elements. The
		/// overwrite attribute is written only when overwrite is true.
		/// </summary>
		public static void GenerateCopyTask(XmlWriter writer, bool overwrite, string srcDir, string dstDir, params string[] includes)
		{
			writer.WriteStartElement("copy");
			writer.WriteAttributeString("todir", dstDir);
			if (overwrite)
				writer.WriteAttributeString("overwrite", "true");
			writer.WriteStartElement("fileset");
			writer.WriteAttributeString("dir", srcDir);
			foreach (string include in includes)
			{
				writer.WriteStartElement("include");
				writer.WriteAttributeString("name", include);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			writer.WriteEndElement();
		}

		public static void GenerateFile(XmlWriter writer, string file)
		{
			writer.WriteStartElement("fileset");
			writer.WriteAttributeString("file", file);
			writer.WriteEndElement();
		}

		public static void GenerateFileSet(XmlWriter writer, string dir, string include)
		{
			writer.WriteStartElement("fileset");
			writer.WriteAttributeString("dir", dir);
			writer.WriteStartElement("include");
			writer.WriteAttributeString("name", include);
			writer.WriteEndElement();
			writer.WriteEndElement();
		}

		public static void GenerateMkdirTask(XmlWriter writer, string dir)
		{
			writer.WriteStartElement("mkdir");
			writer.WriteAttributeString("dir", dir);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes the compressed file next to its source by appending ".gz" to the name, so
		/// "app.tar" becomes "app.tar.gz".
		/// </summary>
		public static void GenerateGZipTask(XmlWriter writer, string srcFile)
		{
			writer.WriteStartElement("gzip");
			writer.WriteAttributeString("src", srcFile);
			writer.WriteAttributeString("destfile", srcFile + ".gz");
			writer.WriteEndElement();
		}

		/// <summary>
		/// The Ant launcher jar is put on the classpath, and ANT_HOME and JAVA_HOME are set only in
		/// this child's environment. UseShellExecute must be false for both the environment changes
		/// and the stream redirection to take effect.
		/// </summary>
		public static Result RunAnt(string buildFilePath, string target, string deploymentDir, string javaHomeDir, string javaExePath)
		{
			StringBuilder outputBuilder = new StringBuilder();

			Process process = new Process();
			process.StartInfo.EnvironmentVariables["ANT_HOME"] = Locations.AntDir;
			process.StartInfo.EnvironmentVariables["JAVA_HOME"] = javaHomeDir;
			process.StartInfo.FileName = javaExePath;
			process.StartInfo.WorkingDirectory = deploymentDir;
			process.StartInfo.Arguments = string.Format("-classpath \"{0}/lib/ant-launcher.jar\" org.apache.tools.ant.launch.Launcher -buildfile \"{1}\" {2}", Locations.AntDir, buildFilePath, target);
			process.StartInfo.CreateNoWindow = true;
			process.StartInfo.UseShellExecute = false;
			process.StartInfo.RedirectStandardOutput = true;
			process.StartInfo.RedirectStandardError = true;
			// Both streams append to the same builder, so stdout and stderr lines end up
			// interleaved in arrival order. At end of stream e.Data is null, and AppendLine then
			// adds only a line break.
			process.OutputDataReceived += (s, e) =>
			{
				try
				{
					outputBuilder.AppendLine(e.Data);
				}
				catch
				{
				}
			};
			process.ErrorDataReceived += (s, e) =>
			{
				try
				{
					outputBuilder.AppendLine(e.Data);
				}
				catch
				{
				}
			};
			process.Start();
			// The asynchronous reads must begin after Start. The parameterless WaitForExit also
			// waits for these redirected streams to drain, so the builder is complete when it
			// returns.
			process.BeginOutputReadLine();
			process.BeginErrorReadLine();
			process.WaitForExit();

			// write log
			string logFileOnly = string.Format("{0}_{1}_log.txt", Path.GetFileNameWithoutExtension(buildFilePath), target);
			// The log name combines the build file name without its extension and the target. For
			// example, "build.xml" with target "deploy" gives log/build_deploy_log.txt. The log
			// folder must already exist, or the write throws.
			string logFile = Path.Combine(deploymentDir, "log", logFileOnly);
			File.WriteAllText(logFile, outputBuilder.ToString());
			return Result.Conditional(process.ExitCode == 0, outputBuilder.ToString());
		}
	}
}
