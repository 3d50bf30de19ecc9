/*
 * Security plugin that offers a data set access tab for a module. The tab is shown only at the
 * CheckEverything level and only when the module has at least one data set.
 */
using System.ComponentModel.Composition;
using System.Linq;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.DataSets;
using Zenranix.Modeler.Projects;

namespace Zenranix.Modeler.Security
{
    [Export(typeof(IModuleSecurityPlugin))]
    internal class DataSetAccessPlugin : IModuleSecurityPlugin
    {
        public string Name
        {
            get { return "Data set access"; }
        }

        public float Weight
        {
            get { return 3f; }
        }

        public bool Show(IModule module, Projects.Security.SecurityLevel securityLevel)
        {
            return securityLevel == Projects.Security.SecurityLevel.CheckEverything
                   && module.GetDocuments<DataSet>(false).Any();
        }

        public IModuleSecurityFormTabPage CreateTabPage(ModuleSecurity moduleSecurity, ModuleRolesFormPart moduleRolesFormPart)
        {
            return new DataSetAccessFormPart(moduleSecurity);
        }

        public bool IsConfigured(IModule module, System.Collections.Generic.HashSet<Common.IIdentifier> publicIds)
        {
            // Configured means each data set has at least one module role access entry; a module
            // with no data sets counts as configured, because All is true for an empty sequence.
            return module.GetDocuments<DataSet>(false).All(d => d.DataSetAccess.ModuleRoleAccessList.Count > 0);
        }
    }
}
