using System;
using Zenranix.Modeler.Storage.Mpr;

namespace Zenranix.Modeler.Storage
{
    /// <summary>
    /// What the _MetaData table of a project file says about the version that wrote it.
    /// </summary>
    public class Metadata
    {
        public Metadata(string productVersion, string buildVersion, bool isSchemaIdentical)
        {
            ProductVersion = productVersion;
            BuildVersion = buildVersion;
            IsSchemaIdentical = isSchemaIdentical;
        }

        public string ProductVersion { get; private set; }

        public string BuildVersion { get; private set; }

        /// <summary>
        /// The file was written with the same model classes and properties as this version has.
        /// </summary>
        public bool IsSchemaIdentical { get; set; }
    }

    /// <summary>
    /// How an object of a model class is summed up in the version control views.
    /// </summary>
    public class SummaryEntry
    {
        public SummaryEntry(Type type, Func<MprObject, string> summary)
        {
            Type = type;
            Summary = summary;
        }

        public Type Type { get; private set; }

        public Func<MprObject, string> Summary { get; private set; }
    }
}
