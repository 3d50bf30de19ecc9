/*
 * Keeps a project-level list of access rules for one system-module entity, which subclasses choose
 * through EntityId, and provides a tab for editing that list. AccessRuleContainerBase stores the
 * rules in an undo-aware list contained in the model, resolves its entity on demand, reports
 * usages, and warns about rules that grant the System.User role. ApplyToSystemModule copies its
 * rules onto the entity. AccessRuleTab shows a grid over the list; add, delete and duplicate each
 * run inside UndoManager.Do on the container, while edit calls AccessRule.Edit directly.
 */
#region Using
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.DomainModels.GUI;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Projects.Security;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Grids;
using Zenranix.Modeler.Utility.UIFramework.Specs.GridSpecs;
#endregion

namespace Zenranix.Modeler.Security
{
	[ModelClass("Security", "AccessRuleContainerBase")]
	public abstract class AccessRuleContainerBase : DocumentObject<ProjectSecurity>, IAccessRuleContainer
	{
		/// <summary>
		/// Created with this container as owner, so that changes to the list are tracked against
		/// it.
		/// </summary>
		private readonly UndoAwareList<AccessRule> accessRules;

		[ModelProperty("AccessRules", RetentionType.Containment, Mergeable = true)]
		public IList<AccessRule> AccessRules
		{
			get { return accessRules; }
		}

		protected AccessRuleContainerBase(ProjectSecurity container) : base(container)
		{
			accessRules = new UndoAwareList<AccessRule>(this);
		}

		/// <summary>
		/// Names the entity the rules apply to; GetEntity resolves it relative to this container on
		/// each call.
		/// </summary>
		protected abstract EntityIdentifier EntityId { get; }

		public IEntity GetEntity()
		{
			return EntityId.ApplyResolve(this);
		}

		#region IAccessRuleContainer Members
		public bool AreAccessRulesEditable { get { return true; } }
		#endregion

		public void CollectUsages(Usages usages)
		{
			foreach (AccessRule a in AccessRules)
				a.CollectUsages(usages);
		}

		public void Check(Problems problems)
		{
			// Warns only when the security level is CheckEverything and at least one rule lists
			// the System.User module role, which is resolved from this container's context. The
			// warning is attached to this container at "File access tab".
			if (Container.SecurityLevel == SecurityLevel.CheckEverything && accessRules.Any((AccessRule a) => a.ModuleRoles.Contains(SystemModule.UserModuleRoleId.Resolve(this))))
				problems.AddWarning("Access rules for {0} exist that define access rights for users with module role 'System.User'. Note that these access rights apply to all users of your application, including anonymous users (if enabled). It is recommended to create a specialized entity for each use case and configure access rules for those entities instead.", Description.TypeAndName(GetEntity(), true, true)).At(this, "File access tab");
		}

		#region Methods
		public void ApplyToSystemModule()
		{
			var entity = GetEntity();
			// Clears the entity's rules before adding copies owned by the entity, so afterwards it
			// holds exactly one copy of each rule here and shares no rule objects with this
			// container.
			entity.AccessRules.Clear();
			entity.AccessRules.AddRange(AccessRules.Select((AccessRule a) => a.MakeCopy(entity)));
		}

		#endregion
	}

	/// <summary>
	/// Builds the access-rule tab for one container and supplies the add, edit, delete and
	/// duplicate handlers for its grid.
	/// </summary>
	internal class AccessRuleTab
	{
		#region Fields
		private readonly AccessRuleContainerBase accessRuleContainer;
		#endregion

		#region Methods
		public AccessRuleTab(AccessRuleContainerBase accessRuleContainer)
		{
			this.accessRuleContainer = accessRuleContainer;
		}

		public void CollectProperties(TabPageSpec tabPage)
		{
			var entityFullName = accessRuleContainer.GetEntity().Identifier.ToString();
			var description = string.Format("Here you can define access rules for {0}.", Description.TypeAndName(accessRuleContainer.GetEntity(), true, true));
			tabPage.AddLabel(description);
			// The grid is keyed by the entity's full name, and its rows are read through a lambda,
			// so they always reflect the current AccessRules list.
			tabPage.AddGrid(entityFullName, () => accessRuleContainer.AccessRules, OnInitGrid, 175);
		}

		private void OnInitGrid(GridConfig<AccessRule> config)
		{
			EntityForm.InitAccessRulesGrid(config, false, AddAccessRule, EditAccessRule, DeleteAccessRules, DuplicateAccessRule, true);
		}

		private AccessRule AddAccessRule()
		{
			// Stays null if the user cancels the edit, and then null is returned instead of a new
			// rule.
			AccessRule newAccessRule = null;

			UndoManager.Do(accessRuleContainer, "new access rule", () =>
			{
				// The rule is created with the container as owner, but it is added to the list
				// only when Edit(true) returns true.
				var accessRule = new AccessRule(accessRuleContainer);

				if (accessRule.Edit(true))
				{
					accessRuleContainer.AccessRules.Add(accessRule);
					newAccessRule = accessRule; // Returns the newly added access rule, so it can be selected
				}
			});

			return newAccessRule;
		}

		private static void EditAccessRule(AccessRule accessRule)
		{
			accessRule.Edit(false);
		}

		private void DeleteAccessRules(List<AccessRule> accessRules)
		{
			// All selected rules are removed inside a single UndoManager.Do call.
			UndoManager.Do(accessRuleContainer, "delete access rule", () => accessRules.ForEach((AccessRule oa) => accessRuleContainer.AccessRules.Remove(oa)));
		}

		private void DuplicateAccessRule(AccessRule accessRule)
		{
			UndoManager.Do(accessRuleContainer, "duplicate access rule", () =>
			{
				// The copy is owned by the same container and is appended to the end of the list.
				var accessRuleCopy = accessRule.MakeCopy(accessRuleContainer);
				accessRuleContainer.AccessRules.Add(accessRuleCopy);
			});
		}

		#endregion
	}
}
