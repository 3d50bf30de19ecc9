/*
 * Opens a package ZIP and reads its package.xml and other XML entries. ReadZipFile reports a bad
 * file in a dialog and returns false instead of throwing. ReadPackageXml first validates
 * package.xml against three schemas, then deserializes it; GetPackageMetadata turns the result
 * into a metadata value. Read and validation failures surface as PackageException, and a missing
 * entry throws from GetZipEntry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Ionic.Zip;
using Ionic.Crc;
using Zenranix.Modeler.Packages.Xml;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Packages
{
    public static class PackageImporter
    {
        public static bool ReadZipFile(string packageFilePath, out ZipFile zipFile)
        {
            try
            {
                zipFile = ZipFile.Read(packageFilePath);
            }
            catch (Exception ex)
            {
                Dialogs.Error("The file '" + packageFilePath + "' is not a valid ZIP file.\r\n\r\nError message: " + ex.Message);
                zipFile = null;
                return false;
            }
            return true;
        }

        public static PackageXml ReadPackageXml(ZipFile zipFile)
        {
            // Schema errors are gathered and raised together as one PackageException before any
            // deserialization.
            var messages = ValidateXmlFile(zipFile, "package.xml", Resources.package_xsd, Resources.modeler_project_xsd, Resources.client_module_xsd);
            if (messages.Count > 0)
                throw new PackageException("Package XML file 'package.xml' does not conform to the XML schema:" + Environment.NewLine + messages.Separated(Environment.NewLine));

            return ReadXmlFile<PackageXml>(zipFile, "package.xml");
        }

        public static PackageMetadata GetPackageMetadata(PackageXml packageXml)
        {
            var data = packageXml.Metadata;
            // A package without a metadata element yields PackageMetadata.Empty rather than null.
            if (data == null)
                return PackageMetadata.Empty;

            return new PackageMetadata(data.Id, data.Name, data.Version, data.Description);
        }

        public static List<string> ValidateXmlFile(ZipFile zipFile, string pathInZip, params string[] xsds)
        {
            var messages = new List<string>();

            var zipEntry = GetZipEntry(zipFile, pathInZip);
            var xmlSettings = new XmlReaderSettings
                                {
                                    ValidationType = ValidationType.Schema
                                };
            
            foreach (var xsd in xsds)
            {
                xmlSettings.Schemas.Add(XmlSchema.Read(new StringReader(xsd), null));
            }

            // With a handler attached, schema problems become events instead of exceptions; only
            // errors are kept and warnings are dropped. Malformed XML still throws and is wrapped
            // below.
            xmlSettings.ValidationEventHandler += (s, e) =>
            {
                if (e.Severity == XmlSeverityType.Error)
                    messages.Add(e.Message);
            };
            
            try
            {
                using (var reader = XmlReader.Create(zipEntry.OpenReader(), xmlSettings))
                {
                    // Reading to the end is what drives validation over the whole document.
                    while (reader.Read()) {}
                }
            }
            catch (Exception ex)
            {
                throw new PackageException("Could not read XML file '" + pathInZip + "'.", ex);
            }

            return messages;
        }

        public static TRoot ReadXmlFile<TRoot>(ZipFile zipFile, string pathInZip)
        {
            var zipEntry = GetZipEntry(zipFile, pathInZip);
            try
            {
                CrcCalculatorStream crcCalculatorStream = zipEntry.OpenReader();
                var stream = crcCalculatorStream.FilterNewLines();
                var serializer = new XmlSerializer(typeof(TRoot));
                // With DTD processing prohibited, a document containing a DOCTYPE fails to read
                // and is wrapped in PackageException. With no resolver, no external resources are
                // loaded.
                var readerSettings = new XmlReaderSettings
                                {
                                    DtdProcessing = DtdProcessing.Prohibit,
                                    XmlResolver = null
                                };
                using (var xmlReader = XmlReader.Create(stream, readerSettings))
                {
                    return (TRoot)serializer.Deserialize(xmlReader);
                }
            }
            catch (Exception ex)
            {
                throw new PackageException("Could not read XML file '" + pathInZip + "'.", ex);
            }
        }

        private static ZipEntry GetZipEntry(ZipFile zipFile, string pathInZip)
        {
            // A path with no matching entry yields null here, which turns into a PackageException
            // naming the path.
            var zipEntry = zipFile[pathInZip];
            if (zipEntry == null)
                throw new PackageException("File '" + pathInZip + "' not found.");

            return zipEntry;
        }
    }
}
