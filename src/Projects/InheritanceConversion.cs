/*
 * One-time conversion that gives every entity in every domain model a GeneralizationBase built
 * from its old inheritance fields. An entity with no old generalization ID gets a
 * NoGeneralization, which carries the four old system-attribute flags. Any other entity gets a
 * Generalization for that old ID. FixIDs runs on each entity after its generalization is set.
 */
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.Projects
{
	internal class InheritanceConversion : Conversions.OneTimeConversionBase
    {
		public override string Name
		{
			get { return "ConvertInheritanceMethod"; }
		}

		public override void Convert(Core.IProject project)
		{
	        foreach (var domainModel in project.GetAllStorageObjects<DomainModel>())
	        foreach (IEntity entity in domainModel.Entities)
	        {
                if (entity.OldGeneralizationId == null)
			    {
				    var generalization = new NoGeneralization(entity);
                    entity.GeneralizationBase = generalization;
				    // These flags are copied only in the no-generalization branch; the
				    // Generalization branch receives just the old ID.
				    generalization.DbHasChangedByAttr = entity.OldHasChangedByAttr;
				    generalization.DbHasChangedDateAttr = entity.OldHasChangedDateAttr;
				    generalization.DbHasCreatedDateAttr = entity.OldHasCreatedDateAttr;
				    generalization.DbHasOwnerAttr = entity.OldHasOwnerAttr;
			    }
			    else
			    {
				    entity.GeneralizationBase = new Generalization(entity, entity.OldGeneralizationId);
			    }
                FixIDs(entity);
	        }
		}
	}
}
