/*
 * Find query, exported for composition, that lists microflows of user modules whose identifiers
 * appear among the usages that need module roles. It collects the project's usages once. It then
 * walks the microflows of each user module and adds the matching ones to a result set that has no
 * columns.
 */
using System.ComponentModel.Composition;
using System.Linq;
using Zenranix.Modeler.Projects;

namespace Zenranix.Modeler.Common
{
    [Export(typeof (IFindQuery))]
    public class FindExternallyUsedMicroflows : FindQueryBase
    {
        #region IFindQuery Members

        public override string Name
        {
            get { return "externally used microflows"; }
        }

        public override string Info
        {
            get { return "Searches for all microflows that are used from pages or that are published as a web service operation."; }
        }

        public override FindResultSet PerformQuery(Core.IProject project)
        {
            // Collected once per run and reused for every microflow check.
            IUsages usages = project.CollectUsages();

            var resultSet = new FindResultSet();
            foreach (Core.IModule module in project.UserModules)
            {
                foreach (MicroFlows.Microflow microflow in module.GetDocuments<MicroFlows.Microflow>(false))
                {
                    // A matching microflow is added as a bare document, with no element or column
                    // texts.
                    if (usages.IdsThatNeedModuleRoles.Contains(microflow.Identifier))
                        resultSet.Add(microflow);
                }
            }

            return resultSet;
        }

        #endregion //IFindQuery Members
    }
}
