/*
 * Defines list operations that take a second operand besides the first list. It stores the second
 * variable's name with undo support, renames it along with the list, reports it as a used variable
 * and validates it against the first list. BinaryListOperation gives a result of the first list's
 * type. The form parts build the editor: ListOperationFormPart adds a selector of list variables
 * bound to ListName, and BinaryOperationFormPart adds a second selector of list and object
 * variables bound to SecondListOrObjectName through getter and setter pointers.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Storage;
using System.Linq;
using Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Specs;
using Zenranix.Modeler.Utility.UIFramework.Specs.GridSpecs;

namespace Zenranix.Modeler.MicroFlows.Actions.List.ListOperationsActions.Operations.BinaryOperations
{
	[ModelClass("Microflows", "BinaryOperation")]
	internal abstract class BinaryOperation : ListOperation
	{
		/// <summary>
		/// Name of the second operand; it starts empty, which Check reports as nothing selected and
		/// GetUsedVariables skips.
		/// </summary>
		private readonly UndoAware<string> _secondListOrObjectName;

		protected BinaryOperation(ListOperationsAction container)
			: base(container)
		{
			_secondListOrObjectName = new UndoAware<string>(this, "");
		}

		[ModelProperty("SecondListOrObjectName", RetentionType.Default)]
		public string SecondListOrObjectName
		{
			get
			{
				return _secondListOrObjectName.Value;
			}

			set
			{
				_secondListOrObjectName.Value = value;
			}
		}

		public override void RenameVariable(string oldName, string newName)
		{
			base.RenameVariable(oldName, newName);

			// Only an exact match is replaced, so renaming a to b leaves a second operand named ab
			// unchanged; the base call has already handled ListName, so when both operands name
			// the same variable both are renamed.
			if (SecondListOrObjectName == oldName)
				SecondListOrObjectName = newName;
		}

		/// <summary>
		/// Get the (initial) names of all variables that used in this activity
		/// </summary>
		/// <returns>A list of initial variable names</returns>
		public override IEnumerable<string> GetUsedVariables()
		{
			foreach (string s in base.GetUsedVariables())
				yield return s;
			if (SecondListOrObjectName != "")
				yield return SecondListOrObjectName;
		}

		public override void Check(Problems problems)
		{
			base.Check(problems);

			var leftVariableType = this.GetListType();
			// Both types are read before any test, but only the first branch that applies adds an
			// error, so an empty name hides the type checks.
			var rightVariableType = Container.GetVariableType(this.SecondListOrObjectName);

			//check if the variable is set
			if(this.SecondListOrObjectName == "")
			{
				problems.AddError("No list or object variable selected.").At(this);
			}
			//check if the right variable is the right type
			else if(!rightVariableType.IsObjectOrList)
			{
				problems.AddError("Selected variable '{0}' must be of type Object or List.", this.SecondListOrObjectName).At(this);
			}
			//check if the right variable entity is compatable with the left entity list
			else if(leftVariableType.EntityId != null && !rightVariableType.Entity.IsSpecializationOf(leftVariableType.Entity))
			{
				problems.AddError("The type of the second variable '{0}' ({1}) is not (a specialization of) the type of the first variable '{2}' ({3}).", 
						this.SecondListOrObjectName, rightVariableType,
						this.ListName, leftVariableType).At(this);
			}

		}

		public override IFormPart GetFormPart(List<Variable> scopeVariables)
		{
			return new BinaryOperationFormPart(this, scopeVariables);
		}
	}


	[ModelClass("Microflows", "BinaryListOperation")]
	internal class BinaryListOperation : BinaryOperation
	{
		protected BinaryListOperation(ListOperationsAction container)
			: base(container)
		{
		} 
		
		/// <summary>
		/// The result takes the first list's data type, whatever the second operand is.
		/// </summary>
		public override Common.DataType ResultDataType
		{
			get { return GetListType(); }
		}
	}

	/// <summary>
	/// Base form part for all list operations
	/// </summary>
	internal class ListOperationFormPart : IFormPart
	{
		private readonly InputVariableFormPart variable1FormPart;

		protected ListOperationFormPart(ListOperation listOperation, IList<Variable> scopeVariables)
		{
			// Offers only variables whose data type is a list, and reads and writes ListName
			// through the pointer, so a choice goes straight into the operation.
			variable1FormPart = new InputVariableFormPart(scopeVariables, scopeVariables.Where(v => v.DataType.IsList), 
																			PointerUtil.New<string>(() => listOperation.ListName,
																			v => listOperation.ListName = v));
		}

		public virtual void CollectControls(IGroup grp)
		{
			variable1FormPart.CollectControls(grp, "List");
		}

		/// <summary>
		/// Always allows the commit; a subclass can override this to adjust state first.
		/// </summary>
		public virtual bool BeforeCommit()
		{
			return true;
		}
	}

	/// <summary>
	/// partial UI for all binary operations: including 2 variables
	/// </summary>
	internal class BinaryOperationFormPart : ListOperationFormPart
	{
		private readonly InputVariableFormPart inputVariableFormPart;

		public BinaryOperationFormPart(BinaryOperation binaryOperation, IList<Variable> scopeVariables) : base(binaryOperation, scopeVariables)
		{
			// Offers list variables followed by object variables, the same two kinds that Check
			// accepts as the second operand.
			inputVariableFormPart = new InputVariableFormPart(scopeVariables,
																scopeVariables.Where(v => v.DataType.IsList)
																	.Concat(scopeVariables.Where(v => v.DataType.IsObject)),
																PointerUtil.New<string>(() => binaryOperation.SecondListOrObjectName,
																v => binaryOperation.SecondListOrObjectName = v));
		}

		public override void CollectControls(IGroup grp)
		{
			base.CollectControls(grp);

			// Added after the base selector, so the second operand's control comes after the List
			// control.
			inputVariableFormPart.CollectControls(grp, "List/object");
		}

		public override bool BeforeCommit()
		{
			return true;
		}
	}
}
