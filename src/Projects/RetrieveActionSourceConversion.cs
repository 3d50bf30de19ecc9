/*
 * One-time conversion that replaces each retrieve action's old flat fields with a RetrieveSource
 * object. Association retrievals become an AssociationRetrieveSource holding the old association
 * ID and start variable name. Every other retrieval type becomes a DatabaseRetrieveSource holding
 * the old entity ID, XPath constraint and sortings, plus a ConstantRange that carries the old
 * single-object flag. FixIDs then runs on the action.
 */
using Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve;
using Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve.Limits;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Projects
{
    public class RetrieveActionSourceConversion : Conversions.OneTimeConversionBase
    {
		public override string Name
		{
			get { return "ConvertRetrieveActionSource"; }
		}

        public override void Convert(Core.IProject project)
        {
            foreach (var retrieveAction in project.GetAllStorageObjects<RetrieveAction>())
            {
                // Only RetrievalTypeEnum.Association takes this branch; every other value gets the
                // database source.
                if (retrieveAction.OldRetrievalType == RetrievalTypeEnum.Association)
                {
                    var assocSource = new AssociationRetrieveSource(retrieveAction);
                    assocSource.AssociationId = retrieveAction.OldAssociationId;
                    assocSource.StartVariableName = retrieveAction.OldStartVariableName;
                    retrieveAction.RetrieveSource = assocSource;
                }
                else
                {
                    var dbSource = new DatabaseRetrieveSource(retrieveAction);
                    dbSource.EntityId = retrieveAction.OldDatabaseSourceEntityId;
                    dbSource.XPathConstraint = retrieveAction.OldXPathConstraint;

                    // The range is created with the database source as its owner, and its
                    // SingleObject is set from the action's old flag.
                    var dbRange = new ConstantRange(dbSource);
                    dbSource.Range = dbRange;
                    dbRange.SingleObject = retrieveAction.OldSingleObject;

                    // The old sortings are copied as they are into the source's OldSortings list.
                    dbSource.OldSortings.AddRange(retrieveAction.OldSortings);
                    retrieveAction.RetrieveSource = dbSource;
                }
				// Runs for both kinds of source.
				FixIDs(retrieveAction);
            }
        }
    }
}
