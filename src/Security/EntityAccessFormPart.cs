/*
 * This tab page shows the access rules of all entities in the module's domain model in a single
 * grid and keeps their module role references in step. Deleting, renaming or duplicating a module
 * role walks every rule and removes, renames or adds the role id; adding a role changes nothing.
 * The grid's actions come from the shared entity-form setup. Adding a rule lets the user pick
 * entities, then either edits one new rule or opens a bulk dialog for several. Rules are attached
 * to their entities only once the user confirms.
 */
namespace Zenranix.Modeler.Security
{
  #region

  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Windows.Forms;
  using Zenranix.Modeler.Common;
  using Zenranix.Modeler.DomainModels;
  using Zenranix.Modeler.DomainModels.GUI;
  using Zenranix.Modeler.Utility;
  using Zenranix.Modeler.Utility.Forms;
  using Zenranix.Modeler.Utility.Grids;

  #endregion

  public class EntityAccessFormPart : IModuleSecurityFormTabPage
  {
    private readonly ModuleSecurity document;

    public EntityAccessFormPart(ModuleSecurity document)
    {
      this.document = document;
    }

    private IEnumerable<AccessRule> GetAccessRules()
    {
      // Rules from every entity are flattened into one sequence, which is rebuilt on each call.
      return this.document.Container.DomainModel.Entities.SelectMany(entity => entity.AccessRules);
    }

    public void DeleteModuleRole(ModuleRole role)
    {
      foreach (var accessRule in GetAccessRules())
      {
        // Only rules that reference the deleted role are touched.
        if (!accessRule.ModuleRoleIds.Contains(role.Identifier))
        {
          continue;
        }

        accessRule.RemoveModuleRole(role);
      }
    }

    public void AddModuleRole(ModuleRole role)
    {
    }

    public void CollectControls(TabPageSpec tabPage, bool editable)
    {
      tabPage.AddLabel("Note: Changes you make here modify the domain model.");
      // The method group is handed over, not a list, so the grid can query the rules again and
      // pick up changes.
      tabPage.AddGrid("Entity access rules", this.GetAccessRules, config => this.InitGrid(config, editable), 400).Resizable(true);
    }

    public void RenameModuleRole(ModuleRoleIdentifier oldId, ModuleRoleIdentifier newId)
    {
      foreach (var accessRule in this.GetAccessRules())
      {
        accessRule.RenameModuleRole(oldId, newId);
      }
    }

    private void InitGrid(GridConfig<AccessRule> config, bool editable)
    {
      EntityForm.InitAccessRulesGrid(config, true, this.AddAccessRule, EditAccessRule,
        this.DeleteAccessRules, this.DuplicateAccessRule, editable);
    }

    private AccessRule AddAccessRule()
    {
      List<IEntity> entities;
      using (EntitySelector selector = new EntitySelector(this.document.Container))
      {
        if (selector.ShowDialog() != DialogResult.OK)
        {
          // Cancelling entity selection creates no rule and returns null to the grid.
          return null;
        }

        entities = selector.Selection;
      }

      AccessRule result = null;

      List<AccessRule> accessRules = new List<AccessRule>();
      foreach (IEntity entity in entities)
      {
        accessRules.Add(new AccessRule(entity));
      }

      // With several entities, one dialog edits all the new rules together. On OK each rule is
      // added to its own entity and the first one is returned; for example, three selected
      // entities give three rules, and the grid receives the first entity's rule.
      if (accessRules.Count > 1)
      {
        using (NewAccessRulesForm dialog = new NewAccessRulesForm(this.document.Container, accessRules))
        {
          if (dialog.ShowDialog() == DialogResult.OK)
          {
            foreach (AccessRule accessRule in accessRules)
            {
              accessRule.Container.GetEntity().AddAccessRule(accessRule);
            }

            result = accessRules[0];
          }
        }
      }
      else if (accessRules[0].Edit(true))
      {
        // With one entity, the rule's own edit dialog decides, and the rule is added only when
        // that dialog succeeds.
        accessRules[0].Container.GetEntity().AddAccessRule(accessRules[0]);
        result = accessRules[0];
      }

      return result;
    }

    private static void EditAccessRule(AccessRule accessRule)
    {
      accessRule.Edit(false);
    }

    private void DeleteAccessRules(List<AccessRule> accessRules)
    {
      foreach (AccessRule accessRule in accessRules)
      {
        accessRule.Container.GetEntity().RemoveAccessRule(accessRule);
      }
    }

    private void DuplicateAccessRule(AccessRule accessRule)
    {
      // The copy gets the same container as the original, so it is added to the same entity.
      AccessRule copy = Replicator.MakeCopy(accessRule, accessRule.Container);
      copy.Container.GetEntity().AddAccessRule(copy);
    }

    public void DuplicateModuleRole(ModuleRole original, ModuleRole newModuleRole)
    {
      // Every rule that grants the original role also gains the new role's id, giving the
      // duplicate the same entity access.
      foreach (var accessRule in this.GetAccessRules().Where(accessRule => accessRule.ModuleRoleIds.Contains(original.Identifier)))
      {
        accessRule.AddModuleRoleId(newModuleRole.Identifier);
      }
    }

    public void Shown()
    {
    }
  }
}
