/*
 * Create-object action: it names an entity by a stored identifier and declares a new variable of
 * that entity's object type. Entity resolves the identifier on every read, and VariableDataType,
 * Check and the caption all follow from that. Dropping an entity on the activity sets the
 * identifier. Create handlers always apply, and commit handlers apply as well when Commit is Yes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.MicroFlows.Actions.Object.ChangeItemsActions;
using Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Trees;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.CreateChange {
	[ModelClass("Microflows", "CreateChangeAction")]
	[UIName("Create Object")]
	class CreateChangeAction : ChangeItemsAction, IVariableSource {
		private readonly UndoAware<string> _variableName;
		private readonly UndoAware<EntityIdentifier> _entityId;

		public CreateChangeAction(ActionActivity container) : base(container) {
			// The name starts empty, which Check reports until one is set.
			_variableName = new UndoAware<string>(this, "");
			_entityId = new UndoAware<EntityIdentifier>(this, null);
		}

		[ModelProperty("Entity", RetentionType.Full)]
		public EntityIdentifier EntityId {
			get { return _entityId.Value; }
			// The setter writes the field directly; Drop wraps its assignment in
			// UndoManager.PropDo.
			set { _entityId.Value = value; }
		}

		public override void Edit() {
			FormSpecUtil.ShowDialogInTransaction(new CreateChangeActionForm(this), this, "edit create-object action");
		}

		public override void CollectUsages(Usages usages) {
			base.CollectUsages(usages);
			// Records the entity reference on top of the usages gathered from the items.
			usages.AddUsage(this, EntityId, "");
		}

		public override IEntity Entity {
			// The identifier is resolved again on each read; a null result is handled by the
			// callers shown here.
			get { return IdentifierUtil.ApplyResolve<IEntity>(EntityId, this); }
		}

		public override void Check(Problems problems) {
			if (VariableName == "") {
				problems.AddError("No variable name specified.").At(this);
			}
			// The type is unknown exactly when Entity is null, so this reports an entity that is
			// unset or does not resolve.
			if (VariableDataType.IsUnknown) {
				problems.AddError("Create object action must define a data type.").At(this);
			}
			base.Check(problems);
		}

		[ModelProperty("VariableName", RetentionType.Full)]
		public string VariableName {
			get {
				return _variableName.Value;
			}
			set {
				UndoManager.PropDo(this, "variable name", () => _variableName.Value = value);
			}
		}

		public DataType VariableDataType {
			get { return Entity != null ? DataType.Object(Entity) : DataType.Unknown; }
		}

		public override string GetCaption() {
			var caption = "Create";
			if (Entity == null) return caption;
			caption += string.Format(" {0}", Entity.Name);
			if (Items.Any()) {
				caption += string.Format("({0})", string.Join(", ", Items.Select(GetMemberName)));
			}
			return caption;
		}

		public override string GetHelpPageName() {
			return "Create+Object";
		}

		public override Result Accepts(object obj) {
			// Only entities are accepted; anything else fails with a message.
			if (!(obj is IEntity)) {
				return Result.Failure("Only entities can be dropped on a create object activity");
			}
			return Result.Success();
		}

		public override void Drop(object obj, Point location) {
			// The cast throws for anything that is not an IEntity, so this expects objects that
			// Accepts let through.
			UndoManager.PropDo(this, "entity", () => EntityId = ((IEntity) obj).Identifier);
		}

		public override List<Node> GetConnectorNodes() {
			return Trees.Entities(this, true, false);
		}

		private static string GetMemberName(Change.ChangeActionItem item) {
			if (item.AttributeId != null)
				return item.AttributeId.Name;
			return item.AssociationId.Name;
		}

		protected override IEnumerable<EventType> GetEventTypes() {
			// With Commit Yes this gives Commit then Create; with No or YesWithoutEvents it gives
			// only Create.
			return base.GetEventTypes().Append(EventType.Create);
		}
	}
}
