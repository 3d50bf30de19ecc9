/*
 * Microflow action that commits the object or list held in a named variable. Two flags choose
 * whether commit event handlers run and whether the client refreshes. The three settings live in
 * undo-aware fields exposed as runtime model properties, and CommitActionForm edits them inside a
 * transaction. Checking, drawing, captions, variable renames and the "Go to entity" task all
 * resolve the variable by this stored name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Common.Tasks;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.Commit
{
	[ModelClass("Microflows", "CommitAction")]
	[UINameAttribute("Commit Object(s)")]
	internal class CommitAction : MicroflowAction, IUseVariable, IHasTasks
	{
		/// <summary>
		/// New actions start with no variable, events on and client refresh off.
		/// </summary>
		private readonly UndoAware<string> _commitVariableName;
		private readonly UndoAware<bool> _withEvents;
		private readonly UndoAware<bool> _refreshInClient;

		public CommitAction(ActionActivity container)
				: base(container)
		{
			_commitVariableName = new UndoAware<string>(this, "");
			_withEvents = new UndoAware<bool>(this, true);
			_refreshInClient = new UndoAware<bool>(this, false);
		}

		[ModelProperty("WithEvents", RetentionType.Runtime)]
		public bool WithEvents
		{
			get { return _withEvents.Value; }
			set { _withEvents.Value = value; }
		}

		[ModelProperty("CommitVariableName", RetentionType.Runtime)]
		public string CommitVariableName
		{
			get { return _commitVariableName.Value; }
			set { _commitVariableName.Value = value; }
		}

		public override void Edit()
		{
			FormSpecUtil.ShowDialogInTransaction(new CommitActionForm(this), this, "edit commit-objects action");
		}

		public override void CollectUsages(Usages usages)
		{
		}

		[ModelProperty("RefreshInClient", RetentionType.Runtime)]
		public bool RefreshInClient
		{
			get { return _refreshInClient.Value; }
			set { _refreshInClient.Value = value; }
		}

		private Variable GetVariable()
		{
			return this.FindVariable(CommitVariableName);
		}

		public override void Check(Problems problems)
		{
			// An empty name is reported as a missing variable; any other name must resolve to an
			// Object or List variable.
			if (CommitVariableName == "")
			{
				problems.AddError("A commit variable is required.").At(this);
				return;
			}

			Variable variable = GetVariable();
			if (!VariableIsValid(variable))
			{
				problems.AddError("Variable '{0}' is of type {1}, but should be of type Object or List.", CommitVariableName, variable.DataType).At(this);
			}
		}

		private IEntity GetEntity()
		{
			return this.FindEntityOfVariableType(CommitVariableName);
		}

		internal override void Draw(Graphics graphics, Rectangle rect)
		{
			// The flag passed is the negation of WithEvents, so it is true when events are turned
			// off.
			MicroflowActionUtil.DrawImages(graphics, rect, true, !WithEvents, ApplicableEventHandlers, RefreshInClient);
		}

		protected override IEnumerable<EntityEvent> ComputeApplicableEventHandlers()
		{
			// With events on, only the entity's Commit handlers apply; with events off, the empty
			// list means none apply.
			return MicroflowActionUtil.ComputeApplicableEventHandlers(WithEvents ? new[] { EventType.Commit }.ToList() : new List<EventType>(), this.FindEntityOfVariableType(CommitVariableName));
		}

		public static bool VariableIsValid(Variable changeVariable)
		{
			DataType dataType = changeVariable.DataType;
			return dataType.Kind == DataTypeKind.Object || changeVariable.DataType.Kind == DataTypeKind.List;
		}

		public override string GetCaption()
		{
			string result = "Commit";
			// For example, variable "Order" gives "Commit 'Order' " with a trailing space, and an
			// empty name gives just "Commit".
			if (CommitVariableName != "")
				result = result + " '" + CommitVariableName + "' ";

			return result;
		}

		public override string GetHelpPageName()
		{
			return "Commit+Object(s)";
		}

		public override bool HasClientSideEffect
		{
			// The action has a client-side effect exactly when client refresh is on.
			get { return RefreshInClient; }
		}

		public void RenameVariable(string oldName, string newName)
		{
			// Renames of other variables leave this action unchanged.
			if (CommitVariableName == oldName)
				CommitVariableName = newName;
		}

		public IList<string> GetUsedVariables()
		{
			if (!string.IsNullOrEmpty(CommitVariableName))
				return ObjectUtil.Singleton(CommitVariableName);

			return new List<string>();
		}

		public void RegisterTasks(TaskRegistry registry, TabbedEditorControl tabbedEditor, Point location)
		{
			var entity = GetEntity();
			// The entity is looked up when tasks are registered, and the task is enabled only when
			// an entity was found.
			registry.RegisterAction("Go to entity", () => DocumentUtil.Edit(entity.GetDocument(), entity), registry.RegisterCategory("Go to entity", 20), Result.Conditional(entity != null, "No entity selected"));
		}
	}
}
