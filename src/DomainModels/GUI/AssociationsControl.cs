using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Grids;

namespace Zenranix.Modeler.DomainModels.GUI
{
    /// <summary>
    /// The associations tab of the entity dialog: the associations the entity takes part in, as
    /// parent or child, with New, Edit and Delete buttons and the name editable in place. A
    /// read-only entity only lets its associations be viewed.
    /// </summary>
    public class AssociationsControl : UserControl
    {
        private readonly Utility.Grids.Grid grid;
        private IEntity entity;

        public AssociationsControl()
        {
            grid = new Utility.Grids.Grid { Dock = DockStyle.Fill };
            Controls.Add(grid);
        }

        public void Init(IEntity entity)
        {
            this.entity = entity;
            grid.Init(GetAssociations, InitGrid);
        }

        /// <summary>
        /// Ends a name that is still being typed, so it is renamed before the dialog commits.
        /// </summary>
        public void CommitEditOperation()
        {
            grid.CommitEdit();
        }

        private IEnumerable<AbstractAssociation> GetAssociations()
        {
            return entity.GetAssociations(false, AssociationDirection.Both, AssociationType.Reference | AssociationType.ReferenceSet)
                .OfType<AbstractAssociation>();
        }

        private void InitGrid(GridConfig<AbstractAssociation> config)
        {
            if (entity.Editable)
            {
                config.AddToolNewButton(NewAssociation);
                config.AddToolEditButton(assoc => assoc.Edit());
                config.AddToolDeleteManyButton(DeleteAssociations);
            }
            else
            {
                config.AddToolEditButton(assoc => assoc.Edit(), "View");
            }

            config.AddTextColumn("Name", 30, assoc => assoc.Name)
                .Set((assoc, name) => assoc.Rename(ActionMode.CheckAndDo, name))
                .Editable(assoc => entity.Editable);
            config.AddTextColumn("Parent", 20, assoc => assoc.Parent.Apply(e => e.Name, ""))
                .Editable(assoc => false);
            config.AddTextColumn("Child", 20, assoc => assoc.ChildEntity.Apply(e => e.Name, ""))
                .Editable(assoc => false);
            config.AddTextColumn("Type", 15, assoc => assoc.Type.GetCaption())
                .Editable(assoc => false);
            config.AddTextColumn("Owner", 15, assoc => assoc.Owner.GetCaption())
                .Editable(assoc => false);
        }

        /// <summary>
        /// A new association goes from this entity to the entity the user selects; null when the
        /// selection is cancelled.
        /// </summary>
        private AbstractAssociation NewAssociation()
        {
            Option<IEntity> child = CommonSelectors.SelectEntity(entity, null);
            if (!child.HasValue)
                return null;
            return entity.AddAssociation(child.Value);
        }

        /// <summary>
        /// Deletes after the usages have been confirmed, all in one undo step.
        /// </summary>
        private void DeleteAssociations(List<AbstractAssociation> associations)
        {
            if (!new Deleter(entity).ConfirmDelete(associations.Cast<IIdentifiable>()))
                return;
            UndoManager.Do(entity, "delete associations", () => associations.ForEach(assoc => assoc.Delete()));
        }
    }
}
