/*
 * Extension helpers on IProject that gather documents, texts, Java files and problems across its
 * modules, plus paths under the project directory. Module-wide queries choose ModuleCategory.User
 * or SystemAndUser from a bool, so system modules are left out when it is false.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Constants;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Dependencies;
using Zenranix.Modeler.Texts;
using Zenranix.Modeler.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenranix.Modeler.Projects
{
	public static class ProjectUtil
	{
		public static IEnumerable<T> GetDocuments<T>(this IProject project) where T : NamedDocument {
			// By default, system modules and excluded documents are both included.
			return GetDocuments<T>(project, true, true);
		}

		public static IEnumerable<T> GetDocuments<T>(this IProject project, bool includeSystem, bool includeExcludedDocuments) where T : NamedDocument {
			ModuleCategory cat = includeSystem ? ModuleCategory.SystemAndUser : ModuleCategory.User;
			return project.GetModules(cat).SelectMany(m => m.GetDocuments<T>(includeExcludedDocuments));
		}

		public static void PostprocessProject(this IProject project) {
			// The resolve cache is on only for the postprocess run, and the finally turns it off
			// even if postprocessing throws.
			ResolveCache.Instance.Enable(null);
			try {
				Postprocessor.Postprocess(project);
			} finally {
				ResolveCache.Instance.Disable();
			}
		}

		public static TextOccurrences CollectTexts(this IProject project, bool includeSystemModule) {
			TextOccurrences textOccurrences = new TextOccurrences();
			foreach (IProjectLevelTextContainer container in GetTextContainers(project, includeSystemModule)) {
				container.CollectTexts(textOccurrences);
			}
			return textOccurrences;
		}

		public static IEnumerable<IProjectLevelTextContainer> GetTextContainers(this IProject project, bool includeSystemModule) {
			// Project documents come first, limited to types with user interface texts, and the
			// system flag only affects the modules that follow. Enumeration is lazy, so nothing is
			// read until it is iterated.
			foreach (ProjectDocument document in project.ProjectDocuments.Where(d => d.Type.HasUserInterfaceTexts)) {
				yield return document;
			}
			ModuleCategory moduleCategory = includeSystemModule ? ModuleCategory.SystemAndUser : ModuleCategory.User;
			foreach (IModule module in project.GetModules(moduleCategory)) {
				yield return module;
			}
		}

		public static Problems Check(this IProject project) {
			return Problems.Check(project);
		}

		public static bool HasErrors(this IProject project) {
			// This runs a full check on each call and does not keep the problem list.
			Problems problems = Check(project);
			return problems.ErrorCount > 0;
		}

		internal static ReadOnlyList<JavaFile> CollectJavaFiles(this IProject project) {
			JavaFiles files = new JavaFiles();
			// Only user modules are included, never system modules.
			foreach (IModule module in project.GetModules(ModuleCategory.User)) {
				module.CollectJavaFiles(files, true);
			}
			return files.Files;
		}

		/// <summary>
		/// Example: a project dir of C:\app gives C:\app\.zenranix-cache.
		/// </summary>
		internal static string GetZenranixCachePath(this IProject project) {
			return System.IO.Path.Combine(project.ProjectDir, ".zenranix-cache");
		}

		/// <summary>
		/// A project dir of C:\app gives C:\app\releases.
		/// </summary>
		internal static string GetReleasesPath(this IProject project) {
			return System.IO.Path.Combine(project.ProjectDir, "releases");
		}
	}
}
