/*
 * Keeps an editable, undo-aware list of sort rules for a retrieve action, with the entity taken
 * from the owning container. Checking and usage collection pass through to each rule. A grid
 * exposes the list: the user picks an attribute from the entity's member tree to add a rule, or
 * deletes or reorders the selected rules in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.DomainModels.Paths;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Grids;
using Zenranix.Modeler.Utility.Trees;
using Zenranix.Modeler.Utility.UIFramework.Specs.GridSpecs;

namespace Zenranix.Modeler.MicroFlows.Actions.Object.Retrieve
{
	[ModelClass("Microflows", "SortingsList")]
	public class SortingsList : DocumentObject<ISortingsListContainer>
	{
		private readonly UndoAwareList<RetrieveSorting> sortings;

		public SortingsList(ISortingsListContainer container) : base(container)
		{
			// The list is given this object as its owner when it is built.
			sortings = new UndoAwareList<RetrieveSorting>(this);
		}

		[ModelProperty("Sortings", RetentionType.Contains)]
		public UndoAwareList<RetrieveSorting> Sortings {
			get { return sortings; }
		}

		public Identifier<IEntity> EntityId
		{
			get { return Container.EntityId; }
		}

		public IEntity Entity
		{
			// Resolved on every read and not cached, so it follows any change to the container's
			// entity id.
			get { return IdentifierUtil.ApplyResolve(EntityId, this); }
		}

		public void CollectUsages(Usages usages)
		{
			foreach (var sorting in Sortings)
				sorting.CollectUsages(usages);
		}

		public void Check(Problems problems)
		{
			foreach (RetrieveSorting sorting in Sortings)
			{
				Result validResult = sorting.IsValid();
				// Each failing rule adds its own error, located at this list rather than at the
				// rule, so two bad rules give two errors on the same object.
				if (validResult.Failed)
				{
					problems.AddError(validResult).At(this);
				}
			}
		}

		#region Controls

		public GridSpec<RetrieveSorting> CollectControls(IGroup grp)
		{
			return grp.AddGrid("Sorting", () => Sortings, InitSortingGrid, 128)
				.ShowLabel(false);
		}

		private void InitSortingGrid(GridConfig<RetrieveSorting> config)
		{
			// The attribute column has no setter and is display-only; only the sort order can be
			// edited in the grid.
			config.AddTextColumn("Attribute", 50, r => r.AttributeAsString);
			config.AddDropDownEnumColumn<SortOrderEnum>("Sort order", 50, r => r.SortOrder)
				.Set((retrieveSorting, sortOrder) => retrieveSorting.SortOrder = sortOrder);

			config.AddToolNewButton(CreateSortingRule);
			config.AddToolDeleteManyButton(DeleteSortingRules);
			config.AddToolSeparator();
			// Reordering delegates straight to the list.
			config.AddToolMoveUpButton(Sortings.MoveUp);
			config.AddToolMoveDownButton(Sortings.MoveDown);
		}

		private RetrieveSorting CreateSortingRule()
		{
			RetrieveSorting newSorting = null;

			var selectedEntityId = this.EntityId;
			// Both guards show an error and return null without adding a rule: first when no
			// entity is chosen, then when the id no longer resolves.
			if (selectedEntityId == null)
			{
				Dialogs.Error("Please select an entity.");
				return null;
			}

			IEntity selectedEntity = selectedEntityId.Resolve(this);
			if (selectedEntity == null)
			{
				Dialogs.Error("The selected entity does not exist anymore. Please select an existing entity.");
				return null;
			}

			MemberTreeConfig memberTreeConfig = Container.MemberTreeConfig;
			// The selector tree has a single root, the chosen entity, shaped by the container's
			// member tree settings.
			var rootNodes = new List<Node> { selectedEntity.GetMemberTree(null, memberTreeConfig) };

			var selectionResult = GeneralSelector.OldSelect<AttributePath>(
				"Select Attribute To Sort On",
				rootNodes,
				false,
				null,
				false,
				null,
				null,
				true,
				null
			);

			// A cancelled selection returns null; a chosen path becomes a new ascending rule
			// appended at the end.
			if (selectionResult.Successful)
			{
				newSorting = new RetrieveSorting(this, selectionResult.Value, SortOrderEnum.Ascending);
				Sortings.Add(newSorting);
			}
			return newSorting;
		}

		private void DeleteSortingRules(List<RetrieveSorting> selectedSortings)
		{
			// Every rule found in the selection is removed.
			Sortings.RemoveAll(selectedSortings.Contains);
		}

		#endregion
	}
}
