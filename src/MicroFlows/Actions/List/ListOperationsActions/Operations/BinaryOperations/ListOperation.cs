using System;
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Common.Tasks;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.MicroFlows.Actions.List.ListOperationsActions.Operations.BinaryOperations
{
	/// <summary>
	/// Base class for all list operations
	/// </summary>
	[ModelClass("Microflows", "ListOperation")]
	public abstract class ListOperation : DocumentObject<ListOperationsAction>
	{
		private readonly UndoAware<string> _listName;

		protected ListOperation(ListOperationsAction container)
			: base(container)
		{
			// Empty string, not null, means no list is selected; Check, GetUsedVariables and the
			// form rely on comparing against "".
			_listName = new UndoAware<string>(this, "");
		}

		[ModelProperty("ListName", RetentionType.Default)]
		public string ListName
		{
			get
			{
				return _listName.Value;
			}

			set
			{
				_listName.Value = value;
			}
		}

		public void RegisterTasks(TaskRegistry registry)
		{
			Variable variable = Container.GetMicroflow().FindVariable(ListName);
			// Apply guards a missing variable; only object or list types carry an entity,
			// otherwise no entity link is offered.
			EntityIdentifier entityIdentifier = variable.Apply(
				(Variable _) =>
				{
					Common.DataType dataType = variable.DataType;
					return dataType.IsObjectOrList ? variable.DataType.EntityId : null;
				});
			TaskUtil.AddGotoEntity(registry, entityIdentifier, this);
		}

		public abstract Common.DataType ResultDataType { get; }

		public static ListOperation CreateFromType(Type type, ListOperationsAction action)
		{
			// Every concrete operation has exactly one public constructor taking the containing
			// action; a second constructor could make index 0 pick the wrong one.
			return (ListOperation)type.GetConstructors()[0].Invoke(new object[] { action });
		}

		/// <summary>
		/// When a variable is renamed, this method allows to update the usages of that variable in the activity.
		/// </summary>
		public virtual void RenameVariable(string oldName, string newName)
		{
			// Only an exact, case-sensitive name match is renamed.
			if (ListName == oldName)
				ListName = newName;
		}

		/// <summary>
		/// Get the (initial) names of all variables that used in this activity
		/// </summary>
		/// <returns>A list of initial variable names</returns>
		public virtual IEnumerable<string> GetUsedVariables()
		{
			// An unset list yields nothing, so unselected operations report no variable usage.
			if (ListName != "")
				yield return ListName;
		}

		public virtual void CollectUsages(Usages usages)
		{
		}

		public virtual void Check(Problems problems)
		{
			// The type is read before the empty check, so GetVariableType is also called with "".
			var variableType = this.GetListType();

			if (ListName == "")
				problems.AddError("No list variable selected.").At(this);
			else if (!variableType.IsList)
				problems.AddError("Selected variable '{0}' must be of type List.", ListName).At(this);
		}

		/// <summary>
		/// Get the type of the list variable.
		/// </summary>
		protected Common.DataType GetListType()
		{
			return Container.GetVariableType(ListName);
		}

		public abstract IFormPart GetFormPart(List<Variable> scopeVariables);
	}
}
