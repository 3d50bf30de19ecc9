/*
 * Identifies a data set document by module identifier and data set name; everything beyond
 * construction comes from the generic named-document base.
 */
using System;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DataSets
{
    [UINameAttribute("Data set")]
    public class DataSetIdentifier : NamedDocumentIdentifier<DataSetIdentifier, DataSet>
    {
        public DataSetIdentifier(ModuleIdentifier moduleIdentifier, String dataSetName) 
            : base(moduleIdentifier, dataSetName)
        {}
    }
}
