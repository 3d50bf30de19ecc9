using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Grids;

namespace Zenranix.Modeler.DomainModels.GUI
{
    /// <summary>
    /// The attributes tab of the entity dialog: the entity's own attributes in their order, with
    /// New, Edit, Delete and Move buttons and the name editable in place. A read-only entity only
    /// lets its attributes be viewed.
    /// </summary>
    public class AttributesControl : UserControl
    {
        private readonly Utility.Grids.Grid grid;
        private IEntity entity;

        public AttributesControl()
        {
            grid = new Utility.Grids.Grid { Dock = DockStyle.Fill };
            Controls.Add(grid);
        }

        public void Init(IEntity entity)
        {
            this.entity = entity;
            grid.Init(() => entity.Attributes.OfType<Attr>(), InitGrid);
        }

        /// <summary>
        /// Ends a name that is still being typed, so it is renamed before the dialog commits.
        /// </summary>
        public void CommitEditOperation()
        {
            grid.CommitEdit();
        }

        private void InitGrid(GridConfig<Attr> config)
        {
            if (entity.Editable)
            {
                config.AddToolNewButton(NewAttribute);
                config.AddToolEditButton(attr => attr.Edit(false));
                config.AddToolDeleteManyButton(DeleteAttributes);
                config.AddToolMoveUpButton(entity.MoveAttributeUp);
                config.AddToolMoveDownButton(entity.MoveAttributeDown);
            }
            else
            {
                config.AddToolEditButton(attr => attr.Edit(false), "View");
            }

            config.AddTextColumn("Name", 30, attr => attr.Name)
                .Set((attr, name) => attr.Rename(ActionMode.CheckAndDo, name))
                .Editable(attr => entity.Editable);
            config.AddTextColumn("Type", 30, attr => attr.GridType)
                .Editable(attr => false);
            // Calculated attributes have no default value.
            config.AddTextColumn("Default value", 40, attr => (attr.Value as StoredValue).Apply(v => v.DefaultValue, ""))
                .Editable(attr => false);
        }

        /// <summary>
        /// The new attribute is added only when its dialog returns OK; null otherwise.
        /// </summary>
        private Attr NewAttribute()
        {
            var attribute = new Attr(entity, entity.UniqueAttributeName(), AttributeType.String);
            if (!attribute.Edit(true))
                return null;
            entity.AddAttribute(attribute);
            return attribute;
        }

        /// <summary>
        /// Deletes after the usages have been confirmed, all in one undo step.
        /// </summary>
        private void DeleteAttributes(List<Attr> attributes)
        {
            if (!new Deleter(entity).ConfirmDelete(attributes.Cast<IIdentifiable>()))
                return;
            UndoManager.Do(entity, "delete attributes", () => attributes.ForEach(attr => attr.Delete()));
        }
    }
}
