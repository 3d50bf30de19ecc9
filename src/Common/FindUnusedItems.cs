/*
 * Find query that reports model elements whose identifiers occur in no usage relevant to the user.
 * It first gathers every identifier referenced by such usages into a set. It then walks the
 * entities, attributes, associations, cross associations and documents of each user module. Each
 * element missing from the set is added as a result, with its type and name as the only column.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
    [Export(typeof (IFindQuery))]
    public class FindUnusedItems : FindQueryBase
    {
        #region IFindQuery Members

        public override string Name
        {
            get { return "unused items"; }
        }

        public override string Info
        {
            get { return "Searches for items that are not used anywhere within the model. Note that items can still be used from Java actions."; }
        }

        public override FindResultSet PerformQuery(Core.IProject project)
        {
            var resultSet = new FindResultSet("Element");

            // A hash set keeps each membership test cheap and absorbs identifiers that several
            // usages share.
            var allIdentifiers = new HashSet<IIdentifier>();
            // Usages that are not relevant to the user are dropped, so references made only by
            // them do not count as uses.
            foreach (Usage usage in project.CollectUsages().GetAllUsages().Where(u => u.IsRelevantToUser))
            {
                foreach (IIdentifier identifier in usage.Identifiers)
                    allIdentifiers.Add(identifier);
            }

            ProcessAllElements(project, allIdentifiers, resultSet);

            return resultSet;
        }

        #endregion //IFindQuery Members

        private static void ProcessAllElements(Core.IProject project, HashSet<IIdentifier> allIdentifiers, FindResultSet resultSet)
        {
            foreach (Core.IModule module in project.UserModules)
            {
                foreach (IEntity e in module.DomainModel.Entities)
                {
                    // Attributes are checked only when their entity is used. An unused entity is
                    // reported once, without also listing each of its attributes.
                    if (ProcessElement(e, allIdentifiers, resultSet))
                    {
                        foreach (IAttr attr in e.Attributes)
                        {
                            ProcessElement(attr, allIdentifiers, resultSet);
                        }
                    }
                }

                foreach (IAssociation a in module.DomainModel.Associations)
                    ProcessElement(a, allIdentifiers, resultSet);

                foreach (IAssociation a in module.DomainModel.CrossAssociations)
                    ProcessElement(a, allIdentifiers, resultSet);


                // Documents marked as used implicitly are skipped, so they are never reported even
                // when nothing references them.
                foreach (INamedDocument d in module.GetDocuments())
                {
                    if (!d.UsedImplicitly)
                        ProcessElement(d, allIdentifiers, resultSet);
                }
            }
        }

        /// <summary>
        /// Returns true when the element is used. Otherwise it adds the element as a result and
        /// returns false. Callers that ignore the return value only want this reporting step.
        /// </summary>
        private static bool ProcessElement<TElement>(TElement element, HashSet<IIdentifier> allIdentifiers, FindResultSet resultSet) where TElement : IDocumentObject, IIdentifiable
        {
            if (!allIdentifiers.Contains(element.Identifier))
            {
                resultSet.Add(element.GetDocument(), element, Description.TypeAndName(element));
                return false;
            }
            return true;
        }
    }
}
