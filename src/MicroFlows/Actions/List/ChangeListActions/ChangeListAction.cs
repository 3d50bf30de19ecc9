/*
 * Models a microflow step that changes a list variable by setting it, adding to it, removing from
 * it or clearing it, with an expression giving the objects involved. Every property setter goes
 * through UndoManager.PropDo with a label, so each change becomes a named undoable step. The
 * expression context expects either an object or a list of the changed list's entity, and
 * Postprocess hands that context to the expression. Check requires a variable, and also requires
 * an expression unless the operation is Clear. Renaming and used-variable queries cover both the
 * variable name and the variables the expression refers to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.DomainModels;

namespace Zenranix.Modeler.MicroFlows.Actions.List.ChangeListActions
{
	[ModelClass("Microflows", "ChangeListAction")]
	public class ChangeListAction : MicroflowAction, IContextMenu, IUseVariable {
		#region Model properties
		private readonly UndoAware<string> _changeVariableName;
		private readonly UndoAware<MicroFlowExpression> _value;
		private readonly UndoAware<ChangeListActionOperation> _type;

		public ChangeListAction(ActionActivity container)
			: base(container) {
			_changeVariableName = new UndoAware<string>(this, "");
			_value = new UndoAware<MicroFlowExpression>(this, null);
			// A new action defaults to Add with no expression.
			_type = new UndoAware<ChangeListActionOperation>(this, ChangeListActionOperation.Add);
		}

		[ModelProperty("ChangeVariableName", RetentionType.Model)]
		public string ChangeVariableName {
			get { return _changeVariableName.Value; }
			set { UndoManager.PropDo(this, "change variable", () => _changeVariableName.Value = value); }
		}

		[ModelProperty("Value", RetentionType.Model)]
		public MicroFlowExpression Value {
			get { return _value.Value; }
			set { UndoManager.PropDo(this, "expression", () => _value.Value = value); }
		}

		[ModelProperty("Type", RetentionType.Model)]
		public ChangeListActionOperation Type {
			get { return _type.Value; }
			set { UndoManager.PropDo(this, "type", () => _type.Value = value); }
		}
		#endregion

		public override void Postprocess() {
			base.Postprocess();
			if (Value != null) {
				Value.PostProcess(GetMicroFlowExpressionContext());
			}
		}

		/// <summary>
		/// Derives the expected types from the changed variable's entity: for a list of Customer,
		/// both a Customer object and a list of Customer are accepted. No types are expected when
		/// the name is empty, the variable is not found in scope, or it has no entity id.
		/// </summary>
		public MicroFlowExpressionContext GetMicroFlowExpressionContext() {
			var expected = new List<DataType>();
			if (ChangeVariableName != "") {
				var variable = ScopeVariables.FirstOrDefault(v => v.Name == ChangeVariableName);
				if (variable != null) {
					var variableType = variable.DataType;
					if (variableType.EntityId != null) {
						expected.Add(DataType.Object(variable.DataType.EntityId, this));
						expected.Add(DataType.List(variable.DataType.EntityId, this));
					}
				}
			}

			return new MicroFlowExpressionContext(this, false, Container.ScopeVariables, expected.ToArray());
		}

		/// <summary>
		/// Same expectation, but built from a given entity; a null entity yields no expected types.
		/// </summary>
		public MicroFlowExpressionContext GetMicroFlowExpressionContext(IEntity entity) {
			var expected = new List<DataType>();
			if (entity != null) {
				expected.Add(DataType.Object(entity));
				expected.Add(DataType.List(entity));
			}
			return new MicroFlowExpressionContext(this, false, Container.ScopeVariables, expected.ToArray());
		}

		public override void Edit() {
			// The using block disposes the form once the dialog closes.
			using (ChangeListActionForm form = new ChangeListActionForm(this)) {
				form.ShowDialog();
			}
		}

		public List<ToolStripItem> GetExtraContextMenuItems(TabbedEditorControl editor, Point location)
		{
			var menuItems = new List<ToolStripItem>();

			var variable = GetMicroflow().FindVariable(ChangeVariableName);

		    var entity =
		        variable == null
		            ? null
		            : variable.DataType.IsObjectOrList
		                  ? variable.DataType.Entity
		                  : null;

			menuItems.Add(GetGoToEntityItem(entity));
			return menuItems;
		}


		protected override bool? HasRuntimeSideEffect {
			get { return false; }
		}

		/// <summary>
		/// Example: Remove on Orders gives "Remove from list Orders"; with no variable chosen only
		/// the operation phrase remains.
		/// </summary>
		public override string GetCaption() {
			string caption = "";
			switch (Type) {
				case ChangeListActionOperation.Set:
					caption = "Set list";
					break;
				case ChangeListActionOperation.Add:
					caption = "Add to list";
					break;
				case ChangeListActionOperation.Remove:
					caption = "Remove from list";
					break;
				case ChangeListActionOperation.Clear:
					caption = "Clear list";
					break;
			}

			if (ChangeVariableName != "") {
				caption += " " + ChangeVariableName;
			}
			return caption;
		}

		public override string GetHelpPageName() {
			return "Change+List";
		}

		public override void CollectUsages(Usages usages) {
			if (Value != null)
				Value.CollectUsages(this, usages, "");
		}

		/// <summary>
		/// A missing variable is reported on its own. Otherwise a present expression is checked
		/// against the container, and a missing expression is an error except for Clear.
		/// </summary>
		public override void Check(Problems problems) {
			if (ChangeVariableName == "") {
				problems.AddError("A change variable is required.").At(this);
			} else if (Value != null) {
				Value.Check(Container, problems, "");
			}
			else if (Type != ChangeListActionOperation.Clear) {
				problems.AddError("No expression specified.").At(this);
			}
		}

		#region IUseVariable Members
		/// <summary>
		/// The expression's RenameVariable returns an expression, which is assigned back through
		/// the undoable Value setter.
		/// </summary>
		public void RenameVariable(string oldName, string newName) {
			if (ChangeVariableName == oldName)
				ChangeVariableName = newName;

			if (Value != null)
				Value = Value.RenameVariable(oldName, newName);
		}

		/// <summary>
		/// Starts from the expression's referred variables and then appends the changed variable's
		/// name.
		/// </summary>
		public IList<string> GetUsedVariables() {
			List<string> variables = new List<string>();
			
			if (Value != null)
				variables = Value.GetReferredVariables();
			
			if (ChangeVariableName != "")
				variables.Add(ChangeVariableName);
			
			return variables;
		}

		#endregion
	}
}
