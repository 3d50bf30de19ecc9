/*
 * Imports one document from a .mpk package into a target folder. The user picks a file; the zip is
 * opened and read as a Document package, and its project is loaded under a progress dialog. The
 * single non-image document in the named module is then copied toward the target, and a name clash
 * is settled through a rename dialog. Internal usages are updated and the copy is added to the
 * folder. A Java action also gets its source.java entry written to disk. A failure or a
 * cancellation at any step ends the import early.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Images;
using Zenranix.Modeler.JavaActions;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Progress;
using Ionic.Zip;

namespace Zenranix.Modeler.Packages
{
	public class DocumentPackageImporter
	{
		/// <summary>
		/// The destination of the copy; its module is also the scope for the name-clash checks.
		/// </summary>
		private readonly IFolder target;

		public DocumentPackageImporter(IFolder target)
		{
			this.target = target;
		}

		public void SelectAndImportDocument()
		{
			// Ask for package & filename
			string filter = string.Format("Zenranix Packages (*.{0})|*.{0}", "mpk");
			string packageFilePath = Dialogs.OpenFile("Import Document From Package", filter);

			// A null path ends the import without any action.
			if (packageFilePath == null)
			{
				return;
			}
			ImportDocument(packageFilePath);
		}

		private void ImportDocument(string packageFilePath)
		{
			// Open zip file
			ZipFile zipFile;
			if (!PackageImporter.ReadZipFile(packageFilePath, out zipFile))
			{
				return;
			}
			// The zip stays open until HandleJavaAction has read from it.
			using (zipFile)
			{
				// Read package
				ModelerPackage package = ModelerPackageImporter.ReadPackage(zipFile, PackageType.Document);
				if (package == null)
				{
					return;
				}

				IProject packageProject = null;

				// The lambda assigns packageProject, which stays null if loading yields nothing.
				Dialogs.ProgressDo(true, true, info =>
				{
					info.ReportMessage("Importing document...");

					// Load document project
					packageProject = ModelerPackageImporter.LoadProject(zipFile, package.ProjectFilePath, info);
				});

				if (packageProject == null)
				{
					return;
				}

				// Copy document
				Result<INamedDocument> extractedDocument = ExtractDocument(package.ModuleName, packageProject);
				// A true result from ShowErrorDialog stops the import.
				if (ResultUtil.ShowErrorDialog(extractedDocument))
				{
					return;
				}
				INamedDocument doc = extractedDocument.Value;
				// Taken before any rename so UpdateInternalDocumentUsages has the copy's
				// identifier from that point.
				Identifier oldId = doc.Identifier;

				if (!EnsureValidDocumentName(doc))
				{
					return;
				}

				Refactoring.UpdateInternalDocumentUsages(doc, oldId);

				// Add document
				target.AddDocument(doc, true, true);

				HandleJavaAction(doc, zipFile);
			}
		}

		private static void HandleJavaAction(INamedDocument packageDocument, ZipFile zipFile)
		{
			var javaAction = packageDocument as JavaAction;
			if (javaAction == null)
			{
				return;
			}

			// Without a source.java entry, the Java action is imported with no source file
			// written.
			var entry = zipFile["source.java"];
			if (entry == null)
			{
				return;
			}

			string sourceFile = javaAction.GetAbsoluteFilePath();
			// If the file exists and the user declines, it is kept and nothing is written.
			if (File.Exists(sourceFile) && !Dialogs.AskQuestion(string.Format("The file '{0}' already exists. Do you want to overwrite it?", sourceFile)))
			{
				return;
			}

			string dirPath = Path.GetDirectoryName(sourceFile);
			if (dirPath == null)
			{
				// Thrown when the source path has no directory part, such as a root path.
				throw new System.InvalidOperationException();
			}
			// Create truncates, so overwriting a longer existing file leaves none of its
			// trailing bytes in place.
			Directory.CreateDirectory(dirPath);

			using (var stream = File.Create(sourceFile))
			{
				entry.Extract(stream);
			}
		}

		private Result<INamedDocument> ExtractDocument(string packageModuleName, IProject packageProject)
		{
			// Exactly one module with the package's name is required; none or several give a
			// failure result.
			IList<IModule> modules = packageProject.ModulesByName(packageModuleName);
			if (modules.Count != 1)
			{
				return Result.Failure<INamedDocument>("Module '{0}' not found in package.", packageModuleName);
			}

			var docs = modules.First().GetDocuments().ToList();
			// Image collections are left out before counting, so a module with one document plus
			// an image collection still qualifies.
			var filteredDocs = docs.Where(d => !(d is MxImageCollection)).ToList();

			if (filteredDocs.Count() != 1)
			{
				return Result.Failure<INamedDocument>("Module '{0}' does not contain exactly one document.", packageModuleName);
			}

			INamedDocument packageDocument = filteredDocs.First();
			// The copy is made with the target folder as its container.
			return Result.Success(Replicator.MakeCopy(packageDocument, target));
		}

		private bool EnsureValidDocumentName(INamedDocument packageDocument)
		{
			// Compares names with the target module's documents, ignoring case.
			if (!target.GetModule().GetDocuments(d => d.Name.EqualsIgnoreCase(packageDocument.Name)).Any())
			{
				return true;
			}

			// There is a name conflict; ask whether to rename the imported document
			string documentType = Description.Type(packageDocument, true);
			var question = string.Format("The {0} already contains a document named '{1}'. Do you want to rename the {2} you are importing?", Description.TypeAndName(target.GetModule(), true, true), packageDocument.Name, documentType);
			if (Dialogs.AskWarning(question, new[] {"Rename", "Cancel"}, cancelOption: "Cancel") == "Cancel")
			{
				return false;
			}

			// Show rename form
			INamedDocumentType type = packageDocument.DocumentType;
			// Suggests a name that is unique for this document type in the module.
			string initialName = target.GetModule().GetUniqueDocumentName(type, packageDocument.Name);
			var form = new NameEditorForm(string.Format("Rename {0}", Description.Type(packageDocument, false)), initialName);
			IEnumerable<string> names = target.GetModule().GetNamesInScope(packageDocument.DocumentType);
			// Each name typed is checked against the names already in scope for this document
			// type.
			form.CheckName((newName) => NameUtil.CheckNewName(NamedDocument.NameConfig, names, newName));
			using (form)
			{
				if (form.ShowDialog() != System.Windows.Forms.DialogResult.OK)
				{
					return false;
				}
				packageDocument.UnsafeRename(form.SelectedName);
			}
			return true;
		}
	}
}
