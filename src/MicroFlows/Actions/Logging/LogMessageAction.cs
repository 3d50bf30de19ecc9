/*
 * Models a microflow action that writes a log message, holding a level, an expression that yields
 * the log node name, a message template and a stack trace flag. Level, Node and
 * IncludeLatestStackTrace keep their values in UndoAware wrappers and route their setters through
 * UndoManager.PropDo, so each edit becomes an undoable step; MessageTemplate is a plain property.
 * Checking, usage collection, variable renaming and the used-variable list all skip a null Node
 * and always cover the template.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.MicroFlows.Actions.Logging
{
	[UIName("Log Message")]
	[ModelClass("Microflows", "LogMessageAction")]
	public class LogMessageAction : MicroflowAction, IContextMenu, IUseVariable, ISearchableAction, ITemplateContainer
	{
		[ModelProperty("Level", RetentionType.Normal)]
		public LogLevel Level
		{
			get => this._level.Value;
			// The string passed to PropDo names the change for the undo history.
			set => UndoManager.PropDo(this, "level", delegate
			{
				this._level.Value = value;
			});
		}

		[ModelProperty("Node", RetentionType.Normal)]
		public MicroFlowExpression Node
		{
			get => _node.Value;
			set => UndoManager.PropDo(this, "node", delegate
			{
				this._node.Value = value;
			});
		}

		[ModelProperty("MessageTemplate", RetentionType.Normal)]
		public StringTemplate MessageTemplate { get; set; }

		[ModelProperty("IncludeLatestStackTrace", RetentionType.Normal)]
		public bool IncludeLatestStackTrace
		{
			get => this._includeLatestStackTrace.Value;
			set => UndoManager.PropDo(this, "include latest stack trace", delegate
			{
				this._includeLatestStackTrace.Value = value;
			});
		}

		public LogMessageAction(ActionActivity container) : base(container)
		{
			// Defaults: Info level, no node expression, no stack trace.
			_level = new UndoAware<LogLevel>(this, LogLevel.Info);
			_node = new UndoAware<MicroFlowExpression>(this, null);
			MessageTemplate = new StringTemplate(this);
			_includeLatestStackTrace = new UndoAware<bool>(this, false);
		}

		public override void Edit()
		{
			FormSpecUtil.ShowDialogInTransaction(new LogMessageActionForm(this), this, "edit log action");
		}
		/// <summary>
		/// Declares that this action has no runtime side effect.
		/// </summary>
		protected override Boolean? HasRuntimeSideEffect => false;

		public override string GetCaption()
		{
			// Example: Level Info gives "Log message (info)".
			return "Log message (" + Level.ToString().ToLowerInvariant() + ")";
		}

		public override void Postprocess()
		{
			base.Postprocess();
			if (Node != null)
			{
				Node.PostProcess(GetMicroflowExpressionContext());
			}
		}

		public override void CollectUsages(Usages usages)
		{
			if (Node != null)
			{
				Node.CollectUsages(this, usages, "");
			}

			MessageTemplate.CollectUsages(usages);
		}

		public override void Check(Problems problems)
		{
			// A missing node is reported as an error on this action; when a node is present, its
			// own check runs against the containing activity.
			if (Node == null)
			{
				problems.AddError("Log node not specified.").At((IDocumentObject)this);
			}
			else
			{
				Node.Check(Container, problems, "");
			}

			MessageTemplate.Check(problems);
		}

		public List<ToolStripItem> GetExtraContextMenuItems(TabbedEditorControl editor, Point location)
		{
			return new List<ToolStripItem>();
		}

		public override string GetHelpPageName()
		{
			return "Log+Message";
		}

		public MicroFlowExpressionContext GetMicroflowExpressionContext()
		{
			// Expressions evaluated here see the action's scope variables and are expected to
			// produce a String, the log node name.
			return new MicroFlowExpressionContext(this, true, ScopeVariables, DataType.String);
		}

		public void RenameVariable(String oldName, String newName)
		{
			if (Node != null)
			{
				// Assigned back through the Node setter, so the rename is recorded for undo.
				Node = Node.RenameVariable(oldName, newName);
			}

			MessageTemplate.RenameVariable(oldName, newName);
		}

		/// <summary>
		/// Node variables come first, then template variables; a name used in both places appears
		/// twice.
		/// </summary>
		public IList<String> GetUsedVariables()
		{
			var result = new List<String>();

			if (Node != null)
			{
				result.AddRange(Node.GetReferredVariables());
			}

			result.AddRange(MessageTemplate.GetUsedVariables());

			return result;
		}

		/// <summary>
		/// Only the message template's text is offered as searchable text.
		/// </summary>
		public IEnumerable<string> Texts => MessageTemplate.Text.Singleton();

		private readonly UndoAware<LogLevel> _level;
		private readonly UndoAware<MicroFlowExpression> _node;
		private readonly UndoAware<bool> _includeLatestStackTrace;
	}
}
