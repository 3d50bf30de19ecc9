/*
 * Reads the package descriptor from an opened zip archive and turns it into a ModelerPackage, and
 * loads the project file inside such an archive as a project. ReadPackage classifies the package,
 * checks it against the type the caller expects and collects the file paths to extract.
 * LoadProject extracts the project file to a temporary file, runs CheckVersion against it through
 * Database.Do, and only then hands the file to the loader. Failures are shown in a dialog and
 * reported to the caller as null; a cancelled load returns null without a dialog.
 */
using System;
using System.IO;
using Ionic.Zip;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.Packages.Xml;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Progress;

namespace Zenranix.Modeler.Packages
{
    /// <summary>
    /// Helper class for reading Modeler Packages.
    /// </summary>
    public static class ModelerPackageImporter
    {
        public static ModelerPackage ReadPackage(ZipFile zipFile, PackageType expectedType)
        {
            PackageXml packageXml;
            // A descriptor that cannot be read is reported with its message and the full exception
            // text, and the caller gets null.
            try
            {
                packageXml = PackageImporter.ReadPackageXml(zipFile);
            }
            catch (PackageException e)
            {
                Dialogs.Error(e.Message, e.ToString());
                return null;
            }

            // Placeholder so package is never null; it is replaced below for document, module and
            // project packages, while a client-module-only package keeps it.
            var package = new ModelerPackage("dummy", "dummy", "dummy");

            ModelerProjectXml projectXml = packageXml.ModelerProject;
            // The checks run in order and later ones overwrite earlier ones: an archive with both
            // a client module and a project section holding a document, module or project is
            // classified by the project section.
            PackageType packageType = PackageType.Unknown;
            if (packageXml.ClientModule != null)
            {
                packageType = PackageType.CustomWidget;
            }
            if (packageXml.ModelerProject != null)
            {
                if (projectXml.Document != null)
                {
                    packageType = PackageType.Document;
                    package = new ModelerPackage(zipFile.Name, projectXml.Document.ModuleName, projectXml.ProjectFile.Path);
                }
                else if (projectXml.Module != null)
                {
                    packageType = PackageType.Module;
                    package = new ModelerPackage(zipFile.Name, projectXml.Module.Name, projectXml.ProjectFile.Path);
                }
                else if (projectXml.Project != null)
                {
                    // A project package has no single module, so the module name is empty.
                    packageType = PackageType.Project;
                    package = new ModelerPackage(zipFile.Name, "", projectXml.ProjectFile.Path);
                }
            }

            if (packageType == PackageType.Unknown)
            {
                Dialogs.Error("Package '" + zipFile.Name + "' is of an unknown type.");
                return null;
            }

            // For instance, a request for a Project package that reads a Module package fails
            // here, with a message naming both types by their lower-cased captions.
            if (expectedType != packageType)
            {
                Dialogs.Error("Package '" + zipFile.Name + "' is not a " + expectedType.GetCaption().ToLower() + " package, but a " + packageType.GetCaption().ToLower() + " package.");
                return null;
            }

            // Only the paths listed in the descriptor are recorded; they are not compared with the
            // archive's actual entries here.
            if (projectXml.Files.Files != null)
            {
                foreach (FileXml fileEntry in projectXml.Files.Files)
                {
                    package.AddFilePath(fileEntry.Path);
                }
            }

            return package;
        }

        public static IProject LoadProject(ZipFile zipFile, string projectFilePath, IProgressInfo info)
        {
            // The indexer looks the entry up by its path inside the archive and yields null when
            // there is none.
            ZipEntry mpr = zipFile[projectFilePath];
            if (mpr == null)
            {
                Dialogs.Error("Package '" + zipFile.Name + "' does not contain Modeler project file '" + projectFilePath + "'.");
                return null;
            }

            // GetTempFileName creates an empty file, so OpenWrite starts at offset zero and the
            // extracted bytes form the whole content.
            var tempFile = Path.GetTempFileName();
            using (FileStream fs = File.OpenWrite(tempFile))
            {
                mpr.Extract(fs);
            }

            // The version check runs before the loader reads the file, so an incompatible project
            // file is rejected first; a failed result is shown and ends the load.
            var result = Database.Do(tempFile, false, CheckVersion);
            if (ResultUtil.ShowErrorDialog(result))
            {
                return null;
            }

            LoadResult loadResult = Loader30.DoLoad(info, tempFile);
            // A cancelled load returns null without an error dialog.
            if (loadResult.Status == LoadResultStatus.Cancelled)
            {
                return null;
            }
            else if (loadResult.Status == LoadResultStatus.Error)
            {
                Dialogs.Error("Reading the package failed.", loadResult.ErrorMessage);
                return null;
            }

            return loadResult.Project;
        }

        /// <summary>
        /// Callback for Database.Do: it reads the stored metadata and accepts the file only if its
        /// product version passes the project version check. A storage error is turned into a
        /// failure result.
        /// </summary>
        private static Result CheckVersion(Database db)
        {
            Metadata metadata;
            try
            {
                metadata = db.RetrieveMetadata();
            }
            catch (StorageException)
            {
                return Result.Failure("Unable to retrieve version information from package.");
            }

            var result = ModelerVersion.CheckProjectVersion(metadata.ProductVersion);
            if (!result.Successful)
            {
                return Result.Failure("The package could not be imported, because " + result.ErrorMessage);
            }

            return Result.Success();
        }
    }
}
