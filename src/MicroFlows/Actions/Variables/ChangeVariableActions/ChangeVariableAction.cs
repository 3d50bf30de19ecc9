/*
 * A microflow action that assigns the result of an expression to an existing variable, with the
 * target name and the expression held in undo-aware fields. Edit opens ChangeVariableActionForm.
 * Postprocess and the expression-context methods give the expression the target's data type as its
 * expected type. Check reports a missing target, a target that fails IsValid, or a missing
 * expression. RenameVariable and GetUsedVariables keep both the target name and the names used in
 * the expression in view.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using System.Windows.Forms;

namespace Zenranix.Modeler.MicroFlows.Actions.Variables.ChangeVariableActions
{
	[ModelClass("Microflows", "ChangeVariableAction")]
	public class ChangeVariableAction : MicroflowAction, IContextMenu, IUseVariable
	{
		#region Undo aware state

		/// <summary>
		/// Wrapped in UndoAware so the property setters below can record each change with the
		/// UndoManager.
		/// </summary>
		private readonly UndoAware<MicroFlowExpression> _changeExpression;
		private readonly UndoAware<string> _changeVariable;


		#endregion

		#region Properties

		[ModelProperty("ChangeVariableName")]
		public string ChangeVariableName
		{
			get { return _changeVariable.Value; }
			set { UndoManager.Do(this, "set change variable", () => _changeVariable.Value = value); }
		}

		[ModelProperty("Value")]
		internal MicroFlowExpression Value {
			get {
				return _changeExpression.Value;
			}
			set {
				UndoManager.PropDo(this, "change expression", () => _changeExpression.Value = value);
			}
		}

		#endregion

		public ChangeVariableAction(ActionActivity container)
			: base(container)
		{
			_changeExpression = new UndoAware<MicroFlowExpression>(this, null);
			// An empty string, not null, means no target is chosen; GetCaption, Check and
			// GetUsedVariables all test for "".
			_changeVariable = new UndoAware<string>(this, "");
		}

		public MicroFlowExpressionContext GetMicroFlowExpressionContext()
		{
			// Finds the target by name among the scope variables; if none matches, the variable is
			// null and the context has no expected type.
			Variable variable = ScopeVariables.FirstOrDefault(v => v.Name == ChangeVariableName);
			return GetMicroFlowExpressionContext(variable);
		}

		/// <summary>
		/// The expected-type array holds the target's type only when the target exists and its type
		/// is known; otherwise it is empty.
		/// </summary>
		public MicroFlowExpressionContext GetMicroFlowExpressionContext(Variable changeVar)
		{
			var l = new List<DataType>();
			if (changeVar != null)
			{
				if (changeVar.DataType.IsKnown)
				{
					l.Add(changeVar.DataType);
				}
			}

			return new MicroFlowExpressionContext(this, true, Container.ScopeVariables, l.ToArray());
		}

		public override void Edit()
		{
			using (var frm = new ChangeVariableActionForm(this, Container.ScopeVariables))
			{
				frm.ShowDialog();
			}
		}

		public List<ToolStripItem> GetExtraContextMenuItems(TabbedEditorControl editor, Point location)
		{
			var ret = new List<ToolStripItem>();
			return ret;
		}

		protected override bool? HasRuntimeSideEffect
		{
			get
			{
				return false;
			}
		}

		public override string GetCaption()
		{
			string ret = "Change variable";
			
			// Example: a target named Counter gives "Change variable Counter".
			if (ChangeVariableName != "")
			{
				ret += " " + ChangeVariableName;
			}
			
			return ret;
		}

		public override void Postprocess()
		{
			base.Postprocess();
			
			Variable v = Container.FindScopeVariable(ChangeVariableName);

		    // If the target is not found, DataType.Unknown is used so that the expression is still
		    // post-processed.
		    DataType dataType = v != null ? v.DataType : DataType.Unknown;

			if (Value != null)
			    Value.PostProcess(new MicroFlowExpressionContext(this, true, Container.ScopeVariables, new[] { dataType }));
		}
		
		public override void CollectUsages(Usages usages)
		{
			if (Value != null)
				Value.CollectUsages(this, usages, "");
		}
		
		public override void Check(Problems problems)
		{
			if (ChangeVariableName == "") problems.AddError("No change variable selected.").At(this);
			else problems.AddError(IsValid(GetMicroflow().FindVariable(ChangeVariableName))).At(this);

			if (Value != null)
			{
				Value.Check(Container, problems, "");
			}
			else
			{
				problems.AddError("No change expression specified.").At(this);
			}
		}

		/// <summary>
		/// Checks run in order (input parameter, AllowChanges, primitive type) and the first
		/// failure is returned. The form uses the same test to fill its variable list.
		/// </summary>
		public Result IsValid(Variable variable)
		{
			if (GetMicroflow().IsInputVariable(variable.Name))
			{
				return Result.Failure("Parameter '{0}' cannot be changed.", variable.Name);
			}
			if (!variable.AllowChanges)
			{
				return Result.Failure("Predefined variable '{0}' cannot be changed.", variable.Name);
			}
			if (!variable.DataType.IsPrimitive)
			{
				return Result.Failure("Variable '{0}' does not have a primitive type.", variable.Name); 
			}
			return Result.Success();
		}

		public void RenameVariable(string oldName, string newName) {
			if (ChangeVariableName == oldName)
				ChangeVariableName = newName;
			if (Value != null)
			{
				// The renamed expression is assigned back through the undoable setter instead of
				// being changed in place.
				Value = Value.RenameVariable(oldName, newName);
			}
		}


		public IList<string> GetUsedVariables()
		{
			// The target name comes first, followed by the expression's referred variables;
			// duplicates are kept.
			List<string> ret = new List<string>();
			if (ChangeVariableName != "")
				ret = new List<string>(new[] { this.ChangeVariableName } );

			if (Value != null) ret.AddRange(Value.GetReferredVariables());
			return ret;
		}

		public override string GetHelpPageName()
		{
			return "Change+Variable";
		}
	}
}
