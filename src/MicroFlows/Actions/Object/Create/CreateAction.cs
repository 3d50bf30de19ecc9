/*
 * Defines the deprecated persistent create action of a microflow activity: it names an entity, the
 * variable that will hold the new object, and whether the client is refreshed. Entity, variable
 * name and refresh flag sit in undo-aware fields, and every setter goes through the UndoManager so
 * edits can be undone. Check always reports the deprecation and offers two tasks: finding these
 * actions, or converting every one in the project to a create-change action in a single
 * transaction. The entity is kept as an identifier and resolved on demand for captions, context
 * menus, event handlers, usages and drag-and-drop.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Common.Find;
using Zenranix.Modeler.Common.Find.Queries;
using Zenranix.Modeler.Common.Tasks;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.Create
{
	[ModelClass("Microflows", "CreateAction")]
	public class CreateAction : MicroflowAction, IContextMenu, IVariableSource
	{
		/// <summary>
		/// Backing stores are wrapped in UndoAware so undo and redo can restore them; the
		/// constructor starts them at an empty name, no refresh and no entity.
		/// </summary>
		private readonly UndoAware<string> _variableName;
		private readonly UndoAware<bool> _refreshInClient;
		private readonly UndoAware<EntityIdentifier> _entityId;

		public CreateAction(ActionActivity container) :
			base(container)
		{
			_variableName = new UndoAware<string>(this, "");
			_refreshInClient = new UndoAware<bool>(this, false);
			_entityId = new UndoAware<EntityIdentifier>(this, null);
		}

		/// <summary>
		/// Resolves the stored identifier against this action on each get; setting keeps only the
		/// entity's identifier, so the entity object itself is never held.
		/// </summary>
		public IEntity Entity
		{
			get
			{
				return IdentifierUtil.ApplyResolve(EntityId, this);
			}
			set
			{
				EntityId = ObjectUtil.Apply(value, v => v.Identifier);
			}
		}

		[ModelProperty("Entity", RetentionType.Default)]
		public EntityIdentifier EntityId
		{
			get
			{
				return _entityId.Value;
			}
			set
			{
				UndoManager.PropDo(this, "entity", () => { _entityId.Value = value; });
			}
		}

		[ModelProperty("RefreshInClient", RetentionType.Default)]
		public bool RefreshInClient
		{
			get
			{
				return _refreshInClient.Value;
			}
			set
			{
				UndoManager.PropDo(this, "refresh in client", () =>
				{
					_refreshInClient.Value = value;
				});
			}
		}

		public override void Edit()
		{
			using (CreateActionForm dialog = new CreateActionForm(this))
				dialog.ShowDialog();
		}

		public List<ToolStripItem> GetExtraContextMenuItems(TabbedEditorControl editor, System.Drawing.Point location)
		{
			var result = new List<ToolStripItem>();
			result.Add(GetGoToEntityItem(Entity));
			MicroflowActionUtil.AddGoToEventMenu(result, ApplicableEventHandlers);
			return result;
		}

		/// <summary>
		/// Only Create event handlers of the chosen entity apply to this action.
		/// </summary>
		protected override IEnumerable<EntityEvent> ComputeApplicableEventHandlers()
		{
			return MicroflowActionUtil.ComputeApplicableEventHandlers(new[] { EventType.Create }, Entity);
		}

		public override bool HasClientSideEffect
		{
			get
			{
				return RefreshInClient;
			}
		}

		public override void CollectUsages(Usages usages)
		{
			usages.AddUsage(this, EntityId);
		}

		/// <summary>
		/// The deprecation error is added before any other check, so it appears even on an
		/// otherwise valid action.
		/// </summary>
		public override void Check(Problems problems)
		{
			ObjectUtil.Apply(problems.AddNamedError("PersistentCreateAction", "[Deprecated] The persistent create action has been deprecated. Right-click this message to find all persistent create actions and to fix this error."), problem => problem.AddTasks(
				registry =>
				{
					registry.RegisterAction("Find persistent create actions", Result.Success<System.Action>(() => FindAdvancedDialog.PerformSearch(new FindPersistentCreateActions())));
					registry.RegisterAction("Convert persistent create actions...", Result.Success<System.Action>(AskConvertPersistentCreates));
				}));

			if (VariableName == "")
			{
				problems.AddError("No variable name specified.").At(this);
			}

			// An unknown data type means no entity is set, and the persistable check below needs
			// one, so checking stops here.
			if (VariableDataType.IsUnknown)
			{
				problems.AddError("Create object action must define a data type.").At(this);
				return;
			}
			var entity = VariableDataType.Entity;

			if (!entity.Persistable)
				problems.AddError("The persistent create action cannot create entity '{0}' because it is not persistable.", entity).At(this).At(entity);
		}

		private void AskConvertPersistentCreates()
		{
			var dialogResult = Dialogs.AskConfirmation("This will convert all persistent create actions to the new create actions that do not commit the object to the database. In rare cases - where you inspect the database between the create and the commit and expect the object to already be there - this may change the behavior of your application. Do you want to continue?");
			if (dialogResult)
				ConvertPersistentCreates(GetProject());
		}

		/// <summary>
		/// All replacements run inside one global transaction, so the whole conversion is one step.
		/// Each found action's activity gets a new create-change action, and the entity, variable
		/// name and refresh flag are copied over, so the microflow keeps the same variable. Raising
		/// structure-changed afterwards lets views pick up the replaced actions.
		/// </summary>
		private static void ConvertPersistentCreates(IProject project)
		{
			ModelerCore.GlobalTransactionManager.Do("convert persistent create actions", () =>
			{
				foreach (var microflow in project.GetDocuments<MicroflowBase>(false, true))
				{
					foreach (var create in microflow.GetAll<ActionActivity>().Select(aa => aa.Action).OfType<CreateAction>())
					{
						var activity = create.Container;
						var changeAction = new MicroFlows.Actions.Object.CreateChange.CreateChangeAction(activity);
						activity.Action = changeAction;
						changeAction.EntityId = create.EntityId;
						changeAction.VariableName = create.VariableName;
						changeAction.RefreshInClient = create.RefreshInClient;
					}
				}
				project.RaiseStructureChanged();
			});
		}

		#region IVariableSource Members

		[ModelProperty("VariableName", RetentionType.Default)]
		public string VariableName
		{
			get
			{
				return _variableName.Value;
			}
			set
			{
				UndoManager.PropDo(this, "variable name", () => { _variableName.Value = value; });
			}
		}

		/// <summary>
		/// No entity gives Unknown, which Check treats as an error; otherwise the variable is typed
		/// as an object of that entity.
		/// </summary>
		public DataType VariableDataType
		{
			get
			{
				return EntityId == null ? DataType.Unknown : DataType.Object(EntityId, this);
			}
		}
		#endregion

		/// <summary>
		/// For example, an entity identifier named Order gives "Persistent Create Order"; without
		/// an entity the caption is just "Persistent Create".
		/// </summary>
		public override string GetCaption()
		{
			var result = "Persistent Create";
			if (EntityId != null)
				result += " " + EntityId.Name;
			return result;
		}

		public override string GetHelpPageName()
		{
			return "Persistent+Create+Object";
		}

		#region Dragging and dropping

		public override Result Accepts(object obj)
		{
			if (!(obj is IEntity))
				return Result.Failure("Only entities can be dropped on a create object activity");
			return Result.Success();
		}

		/// <summary>
		/// The cast throws for anything other than an IEntity, so Drop depends on Accepts having
		/// refused other objects first.
		/// </summary>
		public override void Drop(object obj, System.Drawing.Point location)
		{
			Entity = (IEntity)obj;
		}

		public override List<Utility.Trees.Node> GetConnectorNodes()
		{
			return Projects.Trees.Entities(this, true, false);
		}
		#endregion

		/// <summary>
		/// Event-handler markers and the refresh flag are drawn on the activity.
		/// </summary>
		internal override void Draw(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect)
		{
			MicroflowActionUtil.DrawImages(graphics, rect, false, false, ApplicableEventHandlers, RefreshInClient);
		}
	}
}
