/*
 * Find query that lists every specialization of an entity the user picks. CollectControls binds an
 * entity selector to the Entity property, and ValidateSearch fails while Entity is null.
 * PerformQuery reads Entity and reports each specialization with its name as the single column.
 * Entity must therefore be set before PerformQuery runs.
 */
using System.ComponentModel.Composition;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Common
{
    [Export(typeof(IFindQuery))]
    public class FindSpecializations : FindQueryBase
    {
        public IEntity Entity { get; set; }

        #region IFindQuery Members

        public override string Name
        {
            get { return "specializations"; }
        }

        public override string Info
        {
            get { return "Searches for all specializations of the selected entity."; }
        }

        public override string SearchText
        {
            get { return "specializations of " + Description.TypeAndName(Entity, true, true); }
        }

        public override void CollectControls(FormSpec form)
        {
            // The selector offers entities from the project held by ModelerCore.Instance, not from
            // the project later passed to PerformQuery.
            form.AddSelector("Entity",
                             e => CommonSelectors.SelectEntity(
                                     ModelerCore.Instance.Project,
                                     e, false)
                             )
                .Get(() => Entity)
                .Set(v => Entity = v);
        }

        public override Result ValidateSearch()
        {
            return Entity == null ? Result.Failure("Please select a valid entity.") : Result.Success();
        }

        public override FindResultSet PerformQuery(Core.IProject project)
        {
            var resultSet = new FindResultSet("Specialization");
            var entity = Entity;
            // The collection includes the entity itself, so it is removed to leave only
            // specializations. An entity with no specializations gives an empty result set.
            var entities = entity.SpecializationsIncludingSelf();
            entities.Remove(entity);
            foreach (IEntity e in entities)
            {
                resultSet.Add(e.GetDocument(), e, e.Name);
            }
            return resultSet;
        }

        #endregion //IFindQuery Members
    }
}
