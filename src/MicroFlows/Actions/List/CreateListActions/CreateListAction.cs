/*
 * Models the "Create list" microflow action, which holds an output variable name and the entity
 * whose objects the new list holds. Both values live in undo-aware fields and change only through
 * UndoManager.PropDo, so each edit is one undoable step. The entity is stored as an identifier and
 * resolved to the live entity when needed. Editing opens CreateListActionForm inside a
 * transaction, and dropping an entity on the activity sets it. Check reports a missing name or an
 * entity that does not resolve.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Common.Tasks;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Trees;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.MicroFlows.Actions.List.CreateListActions
{
  [UIName("Create List")]
  [ModelClass("Microflows", "CreateListAction")]
  public class CreateListAction : MicroflowAction, IContextMenu, IVariableSource
  {
    private readonly UndoAware<string> _variableName;
    private readonly UndoAware<EntityIdentifier> _entityId;

    public CreateListAction(ActionActivity container) : base(container)
    {
      _variableName = new UndoAware<string>(this, "");
      _entityId = new UndoAware<EntityIdentifier>(this, null);
    }

    [ModelProperty("VariableName", RetentionType.UserData)]
    public string VariableName
    {
      get { return _variableName.Value; }
      set { UndoManager.PropDo(this, "variable name", () => _variableName.Value = value); }
    }

    private IEntity Entity
    {
      // Resolves EntityId on every read; the setter stores the entity's identifier, with null as
      // the fallback when no entity is given.
      get { return IdentifierUtil.ApplyResolve<IEntity>(EntityId, this); }
      set { EntityId = ObjectUtil.Apply<IEntity, EntityIdentifier>(value, v => v.Identifier, null); }
    }

    [ModelProperty("Entity", RetentionType.UserData)]
    public EntityIdentifier EntityId
    {
      get { return _entityId.Value; }
      set { UndoManager.PropDo(this, "entity", () => _entityId.Value = value); }
    }

    public override void Edit()
    {
      FormSpecUtil.ShowDialogInTransaction(new CreateListActionForm(this), this, "edit create list action");
    }

    public List<ToolStripItem> GetExtraContextMenuItems(TabbedEditorControl editor, Point location)
    {
      return new List<ToolStripItem> { GetGoToEntityItem(Entity) };
    }

    protected override bool? HasRuntimeSideEffect
    {
      get { return false; }
    }

    public override string GetCaption()
    {
      var caption = "Create list";
      // Example: with an entity named Customer the caption is "Create list of Customer"; without
      // one it stays "Create list".
      if (EntityId != null)
      {
        caption += " of " + EntityId.Name;
      }
      return caption;
    }

    public override string GetHelpPageName()
    {
      return "Create+List";
    }

    public override Result Accepts(object obj)
    {
      if (obj is IEntity == false)
      {
        return Result.Failure("Only entities can be dropped on a create list activity");
      }
      return Result.Success();
    }

    public override void Drop(object obj, Point location)
    {
      // Casts without a check, so it relies on Accepts having approved the object; any non-entity
      // would throw an InvalidCastException here.
      Entity = (IEntity)obj;
    }

    public override void CollectUsages(Usages usages)
    {
      usages.AddUsage(this, EntityId, "entity");
    }

    public override void Check(Problems problems)
    {
      if (VariableName == "")
        problems.AddError("No variable name specified.").At(this);

      // VariableDataType is Unknown whenever Entity yields nothing, which includes the case where
      // no entity is set.
      if (VariableDataType.IsUnknown)
        problems.AddError("Create list action must define a data type.").At(this);
    }

    public override List<Node> GetConnectorNodes()
    {
      return Projects.Trees.Entities(this, true, false);
    }

    public DataType VariableDataType
    {
      // A list of the resolved entity's type, or Unknown when no entity resolves.
      get { return ObjectUtil.Apply(Entity, DataType.List, DataType.Unknown); }
    }
  }
}
