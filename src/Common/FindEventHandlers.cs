/*
 * Lists every event handler of every entity in each user module's domain model. Each event becomes
 * one row showing the entity name, the moment and event captions, and the microflow name.
 */
using System.ComponentModel.Composition;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
	[Export(typeof (IFindQuery))]
	public class FindEventHandlers : FindQueryBase
	{
		public override string Name
		{
			get { return "event handlers"; }
		}

		public override string Info
		{
			get { return "Searches for all events handlers of all entities."; }
		}

		public override FindResultSet PerformQuery(IProject project)
		{
			FindResultSet result = new FindResultSet("Entity", "Moment", "Event", "Microflow");

			foreach (IModule module in project.UserModules)
			{
				IDomainModel domainModel = module.DomainModel;

				foreach (IEntity entity in domainModel.Entities)
				{
					foreach (EntityEvent ev in entity.Events)
					{
						// The row is tied to the domain model and the event; an event with no
						// microflow gets an empty string.
						result.Add(domainModel, ev, entity.Name, ev.Moment.GetCaption(), ev.Type.GetCaption(), ev.MicroflowId == null ? "" : ev.MicroflowId.Name);
					}
				}
			}

			return result;
		}
	}
}
