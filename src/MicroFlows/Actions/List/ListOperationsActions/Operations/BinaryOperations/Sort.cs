/*
 * Sorts the first list by a set of sortings. The operation owns a SortingsList and serves as its
 * container, supplying the list's entity id so the sortings refer to the right entity, and it adds
 * the sortings' problems and usages to its own. The result has the first list's type, and the form
 * shows the list selector followed by the sortings controls.
 */
using System.Collections.Generic;
using System.Collections;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.MicroFlows.Actions.List.ListOperationsActions.Operations.BinaryOperations
{
	[ModelClass("Microflows", "Sort")]
	internal class Sort : ListOperation, ISortingsListContainer
	{
		private SortingsList sortingsContainer;

		public Sort(ListOperationsAction container)
			: base(container)
		{
			sortingsContainer = new SortingsList(this);
		}

		[ModelProperty("Sortings", RetentionType.Default)]
		public SortingsList Sortings
		{
			get { return sortingsContainer; }
			set { sortingsContainer = value; }
		}

		/// <summary>
		/// Read from the current list variable each time, so choosing a different list changes the
		/// entity the sortings refer to.
		/// </summary>
		EntityIdentifier IEntityContainer.EntityId
		{
			get { return this.GetListType().EntityId; }
		}

		public override void Check(Problems problems)
		{
			base.Check(problems);
			// The list checks run first, then the sortings add their problems to the same
			// collection.
			sortingsContainer.Check(problems);
		}

		public override Common.DataType ResultDataType
		{
			get { return GetListType(); }
		}


		public override void CollectUsages(Usages usages)
		{
			base.CollectUsages(usages);
			sortingsContainer.CollectUsages(usages);
		}

		public override IFormPart GetFormPart(List<Variable> scopeVariables)
		{
			return new FormPart(this, scopeVariables);
		}

		public MemberTreeConfig MemberTreeConfig 
		{ 
			get
			{
				// A new config is built on every read.
				return new MemberTreeConfig
				{
					IncludeAttributes = true,
					AllowedAssociationTypes = 0
				};
			} 
		}

		public bool AllowVirtualAttribute { get { return true; } }

		private class FormPart : ListOperationFormPart
		{
			private readonly Sort sortOperation;

			public FormPart(Sort sortOperation, IList<Variable> scopeVariables)
				: base(sortOperation, scopeVariables)
			{
				this.sortOperation = sortOperation;
			}

			public override void CollectControls(IGroup grp)
			{
				base.CollectControls(grp);

				// The sortings controls are collected after the list selector and shown with their
				// label.
				sortOperation.sortingsContainer.CollectControls(grp).ShowLabel(true);
			}
		}
	}
}
