/*
 * Collects directives that map source files to paths inside a zip archive, then on Export writes
 * the package. Export saves the project object to a temporary project file and serializes
 * package.xml into a second temporary file. It then adds directives for both files, zips every
 * directive whose source exists into the .mpk file, and deletes the temporary files. Directives
 * must be added before Export, because the XML file list is read from them before the two
 * temporary files are appended.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Ionic.Zip;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.Packages.Xml;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Path = System.IO.Path;

namespace Zenranix.Modeler.Packages
{
    public class Packager
    {
        private IProject Project { get; set; }
        private string PackageFile { get; set; }
        private string ProjectDir { get; set; }
        private string ProjectFileName { get; set; }
        public string ModuleName { get; set; }
        public string DocumentName { get; set; }

        /// <summary>
        /// These are temporary files created by Export; they hold the saved project and package.xml
        /// until they are zipped, and Cleanup removes them.
        /// </summary>
        private string MprTempPath { get; set; }
        private string XmlTempPath { get; set; }

        /// <summary>
        /// Each entry pairs a source directory and file name with an archive directory and file
        /// name, and the order of addition is the order of the XML entries and zip entries.
        /// </summary>
        private List<PackageDirective> PackageDirectives { get; set; }

        public Packager(IProject project, string packageFile, string projectFileName, string projectDir)
        {
            Project = project;
            // The extension is appended only when the name does not already end with it, so
            // "project" becomes "project.mpr" while "Shop.mpk" stays as it is.
            PackageFile = EnsureExtension(packageFile, "mpk");
            ProjectDir = projectDir;
            ProjectFileName = EnsureExtension(projectFileName, "mpr");
            ModuleName = null;
            DocumentName = null;
            
            PackageDirectives = new List<PackageDirective>();
        }

        private string EnsureExtension(string fileName, string extension)
        {
            string newFileName = fileName;
            if (!fileName.EndsWith(extension))
            {
                newFileName = string.Format("{0}.{1}", fileName, extension);
            }
            return newFileName;
        }

        /// <summary>
        /// Splits a path into (directory, file name), so "data\db.script" gives ("data",
        /// "db.script") and a bare file name gives an empty directory.
        /// </summary>
        private Tuple<string, string> SeparatePath(string path)
        {
            string fileName = Path.GetFileName(path);
            string dir = Path.GetDirectoryName(path);
            return new Tuple<string, string>(dir, fileName);
        }

        private void AddPackageDirectiveRelative(string sourcePathRelativeToProjectDir)
        {
            // The same relative path is used twice: it is joined to ProjectDir to locate the
            // source, and used as is to place the file at the same relative location inside the
            // archive.
            Tuple<string, string> source = SeparatePath(Path.Combine(ProjectDir, sourcePathRelativeToProjectDir));
            Tuple<string, string> archive = SeparatePath(sourcePathRelativeToProjectDir);
            PackageDirectives.Add(new PackageDirective(source.Item1, source.Item2, archive.Item1, archive.Item2));
        }

        public void AddPackageDirectiveRelative(string sourcePathRelativeToProjectDir, string archiveFileName)
        {
            Tuple<string, string> source = SeparatePath(Path.Combine(ProjectDir, sourcePathRelativeToProjectDir));
            // Unlike the private overload, this places the file at the archive root under the
            // given name, whatever its directory in the project.
            PackageDirectives.Add(new PackageDirective(source.Item1, source.Item2, "", archiveFileName));
        }

        public void AddPackageDirective(string sourceBasePath, string sourceFileName, string archiveBasePath, string archiveFileName)
        {
            PackageDirectives.Add(new PackageDirective(sourceBasePath, sourceFileName, archiveBasePath, archiveFileName));
        }

        /// <summary>
        /// Add package directives. Each path is relative to the project dir.
        /// </summary>
        /// <param name="filePaths"></param>
        public void AddFilePaths(IEnumerable<string> filePaths)
        {
            foreach(string filePath in filePaths)
                AddPackageDirectiveRelative(filePath);
        }

        public void Export(string saveTitle)
        {
            // GetTempFileName creates both empty files right away, which is why Cleanup runs even
            // when saving fails.
            MprTempPath = Path.GetTempFileName();
            XmlTempPath = Path.GetTempFileName();

            if (Saver.SaveProject(Project, MprTempPath, saveTitle))
            {
                // The XML is built first so that its file list contains only the caller's
                // directives, not the project file or package.xml itself.
                CreateXmlFile();

                // The temporary files carry random names, so they are given fixed archive names at
                // the root: the project file name and package.xml.
                AddPackageDirective(Path.GetDirectoryName(MprTempPath), Path.GetFileName(MprTempPath), "", ProjectFileName);
                AddPackageDirective(Path.GetDirectoryName(XmlTempPath), Path.GetFileName(XmlTempPath), "", "package.xml");

                CreateZipFile();
            }

            Cleanup();
        }

        private void CreateXmlFile()
        {
            ModelerProjectXml modelerProjectXml;
            // A null or empty DocumentName gives the project or module form with a full file list;
            // otherwise the document form is used, with an empty file list.
            if (string.IsNullOrEmpty(DocumentName))
            {
                List<FileXml> allFiles = PackageDirectives.Select(pd => new FileXml {Path = pd.GetArchiveAbsolutePath()}).ToList();
                modelerProjectXml = new ModelerProjectXml
                {
                    ProjectFile = new FileXml {Path = ProjectFileName},
                    Files = new FilesXml() {Files = allFiles.ToArray()},
                };
                if (ModuleName != null)
                {
                    modelerProjectXml.Module = new ModelerModuleXml()
                    {
                        Name = ModuleName
                    };
                }
                else
                {
                    modelerProjectXml.Project = new ModelerProjectProjectXml();
                }
            }
            else
            {
                modelerProjectXml = new ModelerProjectXml
                {
                    Document = new ModelerDocumentXml
                    {
                        ModuleName = ModuleName,
                    },
                    ProjectFile = new FileXml { Path = ProjectFileName },
                    Files = new FilesXml()
                };
            }

            var packageXml = new PackageXml { ModelerProject = modelerProjectXml };

            var sb = new StringBuilder();
            using (var sw = new StringWriterWithEncoding(sb, Encoding.UTF8))
            {
                var serializer = new XmlSerializer(typeof(PackageXml));
                serializer.Serialize(sw, packageXml);
                string str = sw.ToString();
                using (var outfile = File.CreateText(XmlTempPath))
                    outfile.Write(str);
            }
        }

        private void CreateZipFile()
        {
            Dialogs.ProgressDo("Creating package...", () =>
            {
                using (var zip = new ZipFile())
                {
                    foreach (PackageDirective pd in PackageDirectives)
                    {
                        string sourceFile = pd.GetSourceAbsolutePath();
                        if (File.Exists(sourceFile))
                        {
                            ZipEntry zipEntry = zip.AddFile(pd.GetSourceAbsolutePath(), pd.GetArchiveAbsolutePath());
                            // AddFile's second argument is a directory in the archive, so setting
                            // FileName afterwards renames the entry to the full archive path and
                            // the temporary files get their intended names.
                            zipEntry.FileName = pd.GetArchiveAbsolutePath();
                        }
                    }
                    zip.Save(PackageFile);
                }
            });
        }

        void Cleanup()
        {
            if (File.Exists(MprTempPath))
                File.Delete(MprTempPath);
            if (File.Exists(XmlTempPath))
            File.Delete(XmlTempPath);
        }
    }
}
