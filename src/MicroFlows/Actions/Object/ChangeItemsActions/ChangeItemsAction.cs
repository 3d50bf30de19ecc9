/*
 * Base for microflow actions that carry an ordered list of change items against an entity, plus
 * undo-aware Commit and RefreshInClient settings. Subclasses supply Entity, and can widen
 * GetEventTypes and Check. Validation, usage collection, variable renaming and used-variable
 * lookup are all passed on to each item in turn. The Commit value decides which event handlers
 * apply and which markers Draw paints, and RefreshInClient alone decides HasClientSideEffect.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.MicroFlows.Actions.Object.Change;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.ChangeItemsActions {
	[ModelClass("Microflows", "ChangeItemsAction")]
	public abstract class ChangeItemsAction : MicroflowAction, IContextMenu, IUseVariable {
		/// <summary>
		/// Used as the starting value of _refreshInClient, and ChangeItemsActionForm uses it as the
		/// radio buttons' default.
		/// </summary>
		public const bool DEFAULT_REFRESH_IN_CLIENT = false;

		/// <summary>
		/// Each field is created with this action as its owner, and the property setters change
		/// them through UndoManager.PropDo.
		/// </summary>
		private readonly UndoAware<CommitEnum> _commit;
		private readonly UndoAware<bool> _refreshInClient;

		private readonly UndoAwareList<ChangeActionItem> changeItems;

		protected ChangeItemsAction(ActionActivity container) : base(container) {
			changeItems = new UndoAwareList<ChangeActionItem>(this);
			_commit = new UndoAware<CommitEnum>(this, CommitEnum.No);
			_refreshInClient = new UndoAware<bool>(this, DEFAULT_REFRESH_IN_CLIENT);
		}

		[ModelProperty("RefreshInClient", RetentionType.IfNotDefault)]
		public bool RefreshInClient {
			get { return _refreshInClient.Value; }
			set { UndoManager.PropDo(this, "refresh in client", () => _refreshInClient.Value = value); }
		}

		[ModelProperty("Commit", RetentionType.IfNotDefault)]
		public CommitEnum Commit {
			get { return _commit.Value; }
			set { UndoManager.PropDo(this, "commit", () => _commit.Value = value); }
		}

		[ModelProperty("Items", RetentionType.IfNotDefault)]
		protected UndoAwareList<ChangeActionItem> DbItems {
			get { return changeItems; }
		}

		public IList<ChangeActionItem> Items {
			// A new WrapWithDo wrapper is returned on every read, so editors go through it rather
			// than touching the list directly.
			get { return changeItems.WrapWithDo(); }
		}

		/// <summary>
		/// The menu holds a go-to-entity item for Entity, followed by whatever entries
		/// AddGoToEventMenu adds for the applicable handlers.
		/// </summary>
		public List<ToolStripItem> GetExtraContextMenuItems(TabbedEditorControl editor, Point location) {
			var result = new List<ToolStripItem>();
			result.Add(GetGoToEntityItem(Entity));
			MicroflowActionUtil.AddGoToEventMenu(result, ApplicableEventHandlers);
			return result;
		}

		/// <summary>
		/// Only the items are checked here; subclasses run their own checks and then call this.
		/// </summary>
		public override void Check(Problems problems) {
			foreach (var item in Items) {
				item.Check(problems);
			}
		}

		public override void CollectUsages(Usages usages) {
			foreach (var item in Items) {
				item.CollectUsages(usages);
			}
		}

		/// <summary>
		/// For an entity Customer with items Name and Age this gives "Create Customer(Name, Age)",
		/// with no space before the parenthesis; with no entity it is just "Create".
		/// </summary>
		public override string GetCaption() {
			var caption = "Create";
			if (Entity == null) return caption;
			caption += string.Format(" {0}", Entity.Name);
			if (Items.Any()) {
				caption += string.Format("({0})", string.Join(", ", Items.Select(GetMemberName)));
			}
			return caption;
		}

		public abstract IEntity Entity { get; } 

		/// <summary>
		/// Event types come from GetEventTypes, so overriding it in a subclass changes which
		/// handlers show here.
		/// </summary>
		protected override IEnumerable<EntityEvent> ComputeApplicableEventHandlers() {
			return MicroflowActionUtil.ComputeApplicableEventHandlers(GetEventTypes().ToList(), Entity);
		}

		private static string GetMemberName(ChangeActionItem item) {
			// The attribute name wins when an attribute is set; otherwise the association's name
			// is used.
			if (item.AttributeId != null)
				return item.AttributeId.Name;
			return item.AssociationId.Name;
		}

		public virtual void RenameVariable(string oldName, string newName) {
			foreach (var item in Items) {
				item.RenameVariable(oldName, newName);
			}
		}

		public IList<string> GetUsedVariables() {
			// The variables of all items are joined in item order, and duplicates are kept.
			return Items.SelectMany(item => item.GetUsedVariables()).ToList();
		}

		public override bool HasClientSideEffect {
			get { return RefreshInClient; }
		}

		/// <summary>
		/// When the step commits with events, commit event handlers are listed as applicable;
		/// otherwise none are.
		/// </summary>
		protected virtual IEnumerable<EventType> GetEventTypes() {
			// Both No and YesWithoutEvents give an empty list, so only Yes makes commit handlers
			// applicable.
			if (Commit != CommitEnum.Yes) {
				return Enumerable.Empty<EventType>();
			}
			return ObjectUtil.Singleton(EventType.Commit);
		}

		internal override void Draw(Graphics graphics, Rectangle rect) {
			base.Draw(graphics, rect);
			// The first flag is true for Yes and YesWithoutEvents, and the second only for
			// YesWithoutEvents; with YesWithoutEvents in this base class both are set, and no
			// commit handlers are listed.
			MicroflowActionUtil.DrawImages(graphics, rect, Commit != CommitEnum.No, Commit == CommitEnum.YesWithoutEvents, ApplicableEventHandlers, RefreshInClient);
		}
	}
}
