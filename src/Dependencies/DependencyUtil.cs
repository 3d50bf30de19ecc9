/*
 * Gathers files that may be packaged, as paths relative to a project directory, either from a
 * module's Java source folder plus the project's resources and userlib folders or from the
 * deployment data folder. Each entry point fills one list through CollectFiles and then filters it
 * with ShouldInclude.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Deployment;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Dependencies
{
    public static class DependencyUtil
    {
        public static List<string> GetDependencyCandidates(string projectDir, IModule module)
        {
            var result = new List<string>();
            // Relative paths of the Java files that ProjectUtil collects for the project open in
            // ModelerGui; any candidate that matches one exactly is dropped.
            var ignoreFiles = ProjectUtil.CollectJavaFiles(ModelerGui.Instance.Project).Select(d => d.RelativeFilePath).ToSet();
            CollectFiles(Locations.GetModuleJavaDirectory(module, false), result, projectDir);
            CollectFiles(Locations.GetResourcesDirectory(module.Container, false), result, projectDir);
            CollectFiles(Locations.GetUserLibDirectory(module.Container, false), result, projectDir);
            return result.FindAll((f) => ShouldInclude(f, ignoreFiles, projectDir));
        }

        public static List<string> GetDeploymentDataFiles(string projectDir)
        {
            var result = new List<string>();
            var dataDir = Path.Combine(projectDir, "deployment", "data");
            CollectFiles(dataDir, result, projectDir);
            return result.FindAll((f) => ShouldInclude(f, new HashSet<string>(), projectDir));
        }

        /// <summary>
        /// A missing directory adds nothing; an existing one is searched recursively and each file
        /// is appended relative to projectDir, so overlapping folders can add the same path twice.
        /// </summary>
        public static void CollectFiles(string directory, List<string> files, string projectDir)
        {
            if (Directory.Exists(directory))
            {
                foreach (var file in Directory.GetFiles(directory, "*", SearchOption.AllDirectories))
                {
                    files.Add(PathUtil.ToRelativePath(file, projectDir));
                }
            }
        }

        public static bool ShouldInclude(string file, HashSet<string> ignoreFiles, string projectPath)
        {
            if (ignoreFiles.Contains(file))
            {
                return false;
            }

            // Any path containing ".svn" anywhere is dropped, e.g. "resources/.svn/entries".
            if (file.Contains(".svn"))
            {
                return false;
            }

            if(Directory.Exists(Path.Combine(projectPath, file)))
            {
                return false;
            }

            return true;
        }
    }
}
