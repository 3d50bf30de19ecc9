/*
 * Imports a module from a package archive into an open project. ImportModule runs two progress
 * processes in turn. ReadModulePackage opens the zip, reads the module package, checks its file
 * paths and loads the packaged project to find the module. Next the target name and any module to
 * replace are chosen, either by dialog or from the handler info. DoImportModule then clears old
 * Java files, extracts files, renames the module, adds or replaces it and synchronizes. Every step
 * shares one ImportModuleState, and the zip stays open across both processes until ImportModule's
 * finally block disposes it.
 */
using System;
using System.IO;
using System.Linq;
using Ionic.Zip;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Main.FileSystems;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Projects.ProjectExplorers;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility.Progress;
using Zenranix.Modeler.WindowsShell;
using Zenranix.Modeler.Deployment;
using Process = Zenranix.Modeler.Utility.Progress.Process;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.Utility;


namespace Zenranix.Modeler.Packages
{
	public static class ModulePackageImporter
	{
		/// <summary>
		/// A null path from the dialog ends the import. Otherwise SkipConfirm false makes
		/// ImportModule show the confirmation and overwrite forms.
		/// </summary>
		public static void SelectAndImportModule(IProject project)
		{
			var packageFilePath = Dialogs.OpenFile("Import Module From Package", String.Format("Zenranix Packages (*.{0})|*.{0}", Package.PACKAGE_EXTENSION), null);
			if (packageFilePath == null)
			{
				return;
			}

			var info = new HandlerInfo();
			info.FilePath = packageFilePath;
			info.SkipConfirm = false;

			ImportModule(project, info);
		}

		/// <summary>
		/// Returns true only when reading, naming, the file check and the import steps all succeed;
		/// any false result stops before the later stages.
		/// </summary>
		internal static bool ImportModule(IProject project, HandlerInfo info)
		{
			var state = new ImportModuleState(project, info.FilePath);

			try
			{
				if (!ReadModulePackage(state))
				{
					return false;
				}

				// When confirming, the form supplies both the new name and the module to replace,
				// and a null module to replace means the module is added.
				if (!info.SkipConfirm)
				{
					var form = new ImportModuleForm(project, state.Package.ModuleName);
					if (!form.ShowDialog())
					{
						return false;
					}

					state.NewModuleName = form.NewModuleName;
					state.ModuleToReplace = form.ModuleToReplace;
				}
				else if (info.NewModule)
				{
					state.NewModuleName = state.Package.ModuleName;
				}
				else
				{
					// An unattended replace defaults to the user module with the packaged name and
					// takes that module's name. For example, package module A replacing user
					// module B gives NewModuleName B, and with it a rename step.
					if (string.IsNullOrEmpty(info.ModuleToReplaceName))
					{
						info.ModuleToReplaceName = state.Package.ModuleName;
					}
					state.ModuleToReplace = project.UserModules.FirstOrDefault(m => m.Name == info.ModuleToReplaceName);
					if (state.ModuleToReplace == null)
					{
						return false; // do not ask for user input, ignore this module
					}
					state.NewModuleName = state.ModuleToReplace.Apply(m => m.Name);
				}

				// Only confirmed imports may show the overwrite form; unattended ones skip it and
				// go on.
				if (!CheckExistingFiles(state, !info.SkipConfirm))
				{
					return false;
				}

				if (!DoImportModule(state))
				{
					return false;
				}
				// The module copied in is postprocessed as a load does (its microflows' scopes).
				project.PostprocessProject();

				// PackageModule is by now the copy inside the target project, so the store fields
				// land on the imported module and are saved again.
				if (!string.IsNullOrEmpty(info.AppId))
				{
					((IFromAppstore)state.PackageModule).FromAppStore = true;
					((IFromAppstore)state.PackageModule).AppStoreGuid = info.AppId;
					((IFromAppstore)state.PackageModule).AppStoreVersionGuid = info.VersionId;
					((IFromAppstore)state.PackageModule).AppStoreVersion = info.Version;

					StorageUI.Save(state.PackageModule);
				}

				project.RaiseStructureChanged();
				return true;
			}
			finally
			{
				// ZipFile is set in the first read step, so it is still null if the archive could
				// not be opened.
				if (state.ZipFile != null)
				{
					state.ZipFile.Dispose();
				}
			}
		}

		/// <summary>
		/// The order matters. Old Java files go first so extracted files are not mixed with the
		/// replaced module's old ones. Renaming comes before add or replace, so the copy carries
		/// the new name. Synchronizing and the version-status refresh run last.
		/// </summary>
		static bool DoImportModule(ImportModuleState state)
		{
			var process = new Process("Import Module " + state.Package.ModuleName, false);
			AddRemoveOldFilesStep(state, process);
			AddExtractFilesStep(process, state);
			if (state.Package.ModuleName != state.NewModuleName)
			{
				AddRenameModuleStep(process, state);
			}
			if (state.ModuleToReplace == null)
			{
				AddAddModuleStep(process, state);
			}
			else
			{
				AddReplaceModuleStep(process, state);
			}
			FileSystemPluginRegistry.Instance.AddSynchronizeStep(process, () => state.Project, false);

			if (state.Project.IsVersioned)
			{
				state.Project.RevStatusCache.AddRefreshStep(process);
			}

			return ProgressUtil.Run(process);
		}

		/// <summary>
		/// Only a replace needs this: the old module's Java directory is deleted and created again,
		/// empty.
		/// </summary>
		static void AddRemoveOldFilesStep(ImportModuleState state, Process process)
		{
			if (state.ModuleToReplace == null)
			{
				return;
			}
			process.AddStep("Removing old files", false, info =>
				{
					var javaDir = Locations.GetModuleJavaDirectory(state.ModuleToReplace, false);
					FileSystemUtil.DeleteFileSystemInfo(new DirectoryInfo(javaDir));
					Directory.CreateDirectory(javaDir);
				});
		}

		static void AddAddModuleStep(Process process, ImportModuleState state)
		{
			process.AddStep("Add module to project", true, info =>
				{
					// From here on state.PackageModule is the copy in the target project, and both
					// the later step code and ImportModule's store marking use it.
					state.PackageModule = Replicator.MakeCopy(state.PackageModule, state.Project);
	
					info.ReportMessage("Adding module to project...");
					state.Project.UnsafeAddModule(state.PackageModule);
					try
					{
						Database.Do(ModelerGui.Instance.Project.FilePath, true, db => db.Save(state.PackageModule, info));
					}
					catch (StorageException e)
					{
						// Undoes the in-memory add so the module is not left in the project
						// unsaved, then cancels the step.
						state.Project.UnsafeRemoveModule(state.PackageModule);
						Dialogs.Info("An error occurred while adding the module to the project.", e.ToString());
						info.Cancelled = true;
					}
				});
		}

		static void AddReplaceModuleStep(Process process, ImportModuleState state)
		{
			process.AddStep("Replace module", true, info =>
				{
					state.PackageModule = Replicator.MakeCopy(state.PackageModule, state.Project);

					info.ReportMessage("Replacing module...");
					IModule oldModule = state.ModuleToReplace;
					IModule newModule = state.PackageModule;
					// Must run before the insert and save so the saved replacement already carries
					// the old Guids of its matching elements.
					CopyDomainModelGuids(oldModule, newModule);
					// Inserting at the old module's index keeps module order. The old module is
					// removed only after the database delete and save succeed.
					state.Project.UnsafeInsertModule(state.Project.UserModules.IndexOf(state.ModuleToReplace), state.PackageModule);
					try
					{
						Database.Do(ModelerGui.Instance.Project.FilePath, true, db =>
							{
								db.Delete(oldModule);
								db.Save(state.PackageModule, info);
							});
					}
					catch (StorageException e)
					{
						// On failure only the inserted copy is taken out, and the old module stays
						// in the project.
						state.Project.UnsafeRemoveModule(state.PackageModule);
						Dialogs.Info("An error occurred while replacing the module.", e.ToString());
						info.Cancelled = true;
						return;
					}
					state.Project.UnsafeRemoveModule(state.ModuleToReplace);
				});
		}

		/// <summary>
		/// Runs on the module inside the packaged project, before it is copied. It collects usages
		/// within that module alone and applies the identifier rename to them, then renames the
		/// module itself.
		/// </summary>
		static void AddRenameModuleStep(Process process, ImportModuleState state)
		{
			process.AddStep("Rename module", false, info =>
				{
					info.ReportMessage("Renaming module...");

					var rename = new IdentifierRename(state.PackageModule.Identifier, new ModuleIdentifier(state.NewModuleName));
					Postprocessor.Postprocess(state.PackageModule);
					var usages = Usages.CollectUsages(state.PackageModule);
					Refactoring.ApplyRenames(rename.Singleton(), usages.GetAllUsages());
					state.PackageModule.UnsafeRename(state.NewModuleName);
				});
		}

		static void AddExtractFilesStep(Process process, ImportModuleState state)
		{
			process.AddStep("Extract files", false, info =>
				{
					info.ReportMessage("Extracting files...");
					// Each packaged path goes through GetFinalFilePath, so the javasource folder
					// follows the new module name.
					PackageExtracter.Extract(state.ZipFile, state.Package.FilePaths, state.Project.ProjectDir, fp => GetFinalFilePath(state.Project, fp, state.Package.ModuleName, state.NewModuleName));
					});
		}

		/// <summary>
		/// Entities match by name and then take the old Guid. Attributes match by name among the
		/// attributes the old entity returns from GetAttributes(true, true, true).
		/// </summary>
		static void CopyDomainModelGuids(IModule oldModule, IModule newModule)
		{
			foreach (var newEntity in newModule.DomainModel.Entities)
			{
				var entity = oldModule.DomainModel.Entities.FirstOrDefault(e => e.Name.Equals(newEntity.Name));
				if (entity == null)
				{
					continue;
				}

				newEntity.Guid = entity.Guid;
				foreach (var newAttribute in newEntity.Attributes)
				{
					var attribute = entity.GetAttributes(true, true, true).FirstOrDefault(attr => ((INamedObject)attr).Name.Equals(((INamedObject)newAttribute).Name));
					if (attribute != null)
					{
						newAttribute.Guid = attribute.Guid;
					}
				}
			}
			// Parent and child Guids are compared after the entity Guids above were copied, so
			// associations between matched entities can match.
			foreach (var newAssociation in newModule.DomainModel.Associations)
			{
				var association = oldModule.DomainModel.AssociationsByName(((INamedObject)newAssociation).Name).FirstOrDefault();
				if (association != null && association.Parent.Guid == newAssociation.Parent.Guid && association.ChildEntity.Guid == newAssociation.ChildEntity.Guid)
				{
					newAssociation.Guid = association.Guid;
				}
			}
			foreach (var newCrossAssociation in newModule.DomainModel.CrossAssociations)
			{
				var association = oldModule.DomainModel.AssociationsByName(((INamedObject)newCrossAssociation).Name).FirstOrDefault();
				if (association != null && association.Parent.Guid == newCrossAssociation.Parent.Guid)
				{
					var oldchild = association.ChildEntity;
					var newchild = newCrossAssociation.ChildEntity;
					// A cross association needs the same parent; a missing child on either side
					// still counts as a match.
					if (oldchild == null || newchild == null || oldchild.Guid == newchild.Guid)
					{
						newCrossAssociation.Guid = association.Guid;
					}
				}
			}
		}

		/// <summary>
		/// Each step cancels on failure, and the method returns the run's result.
		/// </summary>
		static bool ReadModulePackage(ImportModuleState state)
		{
			var process = new Process("Progress", true);

			process.AddStep("Check package", false, info =>
			{
				info.ReportMessage("Checking package...");

				ZipFile zipFile;
				if (!PackageImporter.ReadZipFile(state.PackageFilePath, out zipFile))
				{
					info.Cancelled = true;
					return;
				}
				// Stored before the package checks so ImportModule's finally disposes the zip even
				// when a later check fails.
				state.ZipFile = zipFile;

				var package = ModelerPackageImporter.ReadPackage(zipFile, PackageType.Module);
				if (package == null)
				{
					info.Cancelled = true;
					return;
				}
				// Rejects the whole package if any path would resolve outside the project
				// directory, for example through ".." segments.
				if (package.FilePaths.Any(fp => !IsInsideDirectory(state.Project.ProjectDir, Path.Combine(state.Project.ProjectDir, fp))))
				{
					Dialogs.Error("The package contains a file path outside the project directory.");
					info.Cancelled = true;
					return;
				}
				state.Package = package;
			});

			process.AddStep("Load module", true, info =>
			{
				info.ReportMessage("Loading module...");

				var project = ModelerPackageImporter.LoadProject(state.ZipFile, state.Package.ProjectFilePath, info);
				if (project == null)
				{
					info.Cancelled = true;
					return;
				}
				state.PackageProject = project;

				if (!ExtractModule(state))
				{
					info.Cancelled = true;
					return;
				}
			});

			return ProgressUtil.Run(process);
		}

		static bool ExtractModule(ImportModuleState state)
		{
			var modules = state.PackageProject.ModulesByName(state.Package.ModuleName);
			// No module, or several modules, with the packaged name both count as not found.
			if (modules.Count != 1)
			{
				Dialogs.Error("Module '" + state.Package.ModuleName + "' not found in package.");
				return false;
			}
			state.PackageModule = modules[0];
			return true;
		}

		/// <summary>
		/// Lists packaged files whose final path already exists. Files under the replaced module's
		/// Java directory are skipped, since that directory is emptied before extraction.
		/// </summary>
		static bool CheckExistingFiles(ImportModuleState state, bool showForm)
		{
			var moduleJavaDirectory = state.ModuleToReplace == null ? null : Path.GetFullPath(Locations.GetModuleJavaDirectory(state.ModuleToReplace, false));

			var filesToKeep = state.Package.FilePaths
				.Select(fp => GetFinalFilePath(state.Project, fp, state.Package.ModuleName, state.NewModuleName))
				.Where(fp => moduleJavaDirectory == null || !fp.StartsWith(moduleJavaDirectory))
				.Where(File.Exists)
				.ToList();

			// With nothing to overwrite, or no form allowed, the import goes on; otherwise the
			// form's answer decides.
			if (filesToKeep.Count == 0 || !showForm)
			{
				return true;
			}
			else
			{
				return OverwriteFilesForm.Show(filesToKeep);
			}
		}

		/// <summary>
		/// A path javasource/&lt;old module&gt;/..., with the module name matched ignoring case, is
		/// rewritten to the lowercased new name. For example javasource/MyMod/a.java with new name
		/// Other becomes javasource\other\a.java on Windows. The method throws if the combined path
		/// leaves the project directory.
		/// </summary>
		static string GetFinalFilePath(IProject project, string relativeFilePath, string oldModuleName, string newModuleName)
		{
			var projectDir = project.ProjectDir;

			var parts = relativeFilePath.Split(new[] { '/', '\\' });
			if (parts.Length > 1 && parts[0] == "javasource" && string.Equals(parts[1], oldModuleName, StringComparison.OrdinalIgnoreCase))
			{
				parts[1] = newModuleName.ToLowerInvariant();
				relativeFilePath = string.Join(Path.DirectorySeparatorChar.ToString(), parts);
			}

			var finalFilePath = Path.Combine(projectDir, relativeFilePath);
			if (!IsInsideDirectory(projectDir, finalFilePath))
			{
				throw new InvalidOperationException("File path '" + relativeFilePath + "' is outside the project directory.");
			}
			return finalFilePath;
		}

		/// <summary>
		/// Compares full, normalized paths ignoring case, and an empty base stands for the current
		/// directory.
		/// </summary>
		static bool IsInsideDirectory(string baseDir, string path)
		{
			var fullBase = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
			// The trailing separator stops a sibling such as proj2 from passing as inside proj.
			if (!fullBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				fullBase += Path.DirectorySeparatorChar;
			}
			var fullPath = Path.GetFullPath(path);
			return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Mutable state shared by the steps of both processes. PackageModule starts as the module
		/// in the packaged project and is replaced by its copy during add or replace.
		/// </summary>
		class ImportModuleState
		{
			public ImportModuleState(IProject project, string packageFilePath)
			{
				Project = project;
				PackageFilePath = packageFilePath;
			}

			public IProject Project { get; private set; }

			public string PackageFilePath { get; private set; }

			public ZipFile ZipFile { get; set; }

			public ModelerPackage Package { get; set; }

			[CanBeNull]
			public IModule ModuleToReplace { get; set; }

			public string NewModuleName { get; set; }

			public IProject PackageProject { get; set; }

			public IModule PackageModule { get; set; }
		}
	}
}
