/*
 * A module security form builds a tab control. Its first tab edits the module's roles, and each
 * further tab comes from a registered plugin that chooses to show for this module and the
 * project's security level. The roles part acts as coordinator: after it adds, renames, duplicates
 * or deletes a role in the document, it also updates the project's user roles and calls the
 * matching method on every plugin tab page. Plugin tab pages are created once, in the form
 * constructor, and each receives the roles part. Shown is forwarded to every tab page.
 */
namespace Zenranix.Modeler.Security
{
  #region

  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Linq;
  using System.Windows.Forms;
  using Zenranix.Modeler.Common;
  using Zenranix.Modeler.Plugins;
  using Zenranix.Modeler.Projects;
  using Zenranix.Modeler.Projects.Security;
  using Zenranix.Modeler.Utility;
  using Zenranix.Modeler.Utility.Forms;
  using Zenranix.Modeler.Utility.Grids;

  #endregion

  public class ModuleRolesFormPart
  {
    private readonly ModuleSecurity document;

    private readonly ModuleSecurityForm moduleSecurityForm;

    public ModuleRolesFormPart(ModuleSecurity document, ModuleSecurityForm moduleSecurityForm)
    {
      this.document = document;
      this.moduleSecurityForm = moduleSecurityForm;
    }

    public void CollectControls(TabControlSpec tabControl, bool editable)
    {
      var tabPage = tabControl.AddTabPage("Module roles");
      // The grid reads document.ModuleRoles on each refresh and uses the shared grid height of
      // 400.
      tabPage.AddGrid("Module roles", () => document.ModuleRoles, InitModuleRoleGrid, 400).Editable(editable).Resizable(true);
    }

    private void InitModuleRoleGrid(GridConfig<ModuleRole> config)
    {
      config.AddTextColumn("Name", 20, u => u.Name).Sort(true);
      config.AddTextColumn("Documentation", 40, u => u.Description);

      config.AddToolNewButton(this.AddModuleRole);
      config.AddToolEditButton(this.EditModuleRole);
      config.AddToolDeleteButton(this.DeleteModuleRole);
      // Duplicate is enabled only when exactly one role is selected; otherwise the message is
      // shown.
      config.AddToolCustomButton("Duplicate", this.DuplicateModuleRole).Image(Properties.Resources.duplicate)
        .Enabled(rs => Result.Conditional(rs.Count == 1, "Please select a single module role."));
    }

    private void DuplicateModuleRole(List<ModuleRole> moduleRoles)
    {
      // The enable rule above guarantees the list holds exactly one role.
      ModuleRole original = moduleRoles[0];
      // For a role named "Admin" the prefix becomes "Admin_Copy", and GetSuggestedName then makes
      // it unique within the project.
      var suggested = this.GetSuggestedName(original.Name + "_Copy");
      using (var dialog = new NameEditorForm("Module Role Name", suggested)
        .ValidateName(n => NameUtil.ValidateNewName(n, ModuleRole.NameConfig, this.document.ModuleRoles.Select(m => m.Name))))
      {
        // Cancelling leaves everything unchanged, because cloning and adding happen only after
        // confirmation.
        if (dialog.ShowDialog() != DialogResult.OK)
          return;
        suggested = dialog.SelectedName;
      }

      // Tab pages and user roles receive the clone before the document does. The tab pages are
      // called through DuplicateModuleRole, not AddModuleRole.
      var newModuleRole = this.CloneModuleRole(suggested, original);
      this.document.AddModuleRole(newModuleRole);
    }

    private IEnumerable<UserRole> GetUserRoles()
    {
      var project = document.GetProject();
      return project.Security.UserRoles;
    }

    private ModuleRole CloneModuleRole(string name, ModuleRole original)
    {
      // Only the description is copied directly; access elsewhere is copied by the tab pages and
      // user roles below.
      var moduleRole = new ModuleRole(document, name, "") {Description = original.Description};
      foreach (var moduleSecurityFormTabPage in this.moduleSecurityForm.TabPages)
      {
        moduleSecurityFormTabPage.DuplicateModuleRole(original, moduleRole);
      }
      foreach (var userRole in this.GetUserRoles())
      {
        // User roles holding the original role also get the clone, so the duplicate is granted to
        // the same user roles.
        if (userRole.ModuleRoleIds.Contains(original.Identifier))
        {
          userRole.AddModuleRole(moduleRole);
        }
      }

      return moduleRole;
    }

    private ModuleRole AddModuleRole()
    {
      var suggested = this.GetSuggestedName("ModuleRole");
      ModuleRole moduleRole = new ModuleRole(this.document, suggested, "");
      // The role is added to the document and announced to the tab pages only when the dialog is
      // confirmed.
      if (!ModuleRoleForm.Show(moduleRole, true))
      {
        return null;
      }

      document.AddModuleRole(moduleRole);

      foreach (IModuleSecurityFormTabPage formPart in this.moduleSecurityForm.TabPages)
      {
        formPart.AddModuleRole(moduleRole);
      }

      return moduleRole;
    }

    private void EditModuleRole(ModuleRole moduleRole)
    {
      // The identifier is captured before the dialog, which may replace it; it is needed
      // afterwards to find references to the old name.
      var oldName = moduleRole.Identifier.Name;
      var oldModuleRoleIdentifier = moduleRole.Identifier;
      if (!ModuleRoleForm.Show(moduleRole, false))
      {
        return;
      }

      // Changes that keep the name, such as editing the documentation, need no renaming anywhere
      // else.
      if (moduleRole.Identifier.Name == oldName)
      {
        return;
      }

      foreach (UserRole userRole in GetUserRoles())
      {
        UndoAwareList<ModuleRoleIdentifier> dbModuleRoleIds = userRole.DbModuleRoleIds;
        // Ids are rewritten in place, mapping only the old identifier to the new one and keeping
        // the others as they are.
        dbModuleRoleIds.DestructiveSelect(id => id.Equals(oldModuleRoleIdentifier) ? moduleRole.Identifier : id);
      }

      foreach (var formPart in this.moduleSecurityForm.TabPages)
      {
        formPart.RenameModuleRole(oldModuleRoleIdentifier, moduleRole.Identifier);
      }
    }

    private void DeleteModuleRole(ModuleRole moduleRole)
    {
      var deleter = new Deleter(this.document, null, null);
      if (!deleter.ConfirmDelete(moduleRole))
      {
        return;
      }

      // The role is removed from the document first, then from every user role, and finally from
      // each tab page's data.
      this.document.DeleteModuleRole(moduleRole);

      foreach (UserRole userRole in this.GetUserRoles())
      {
        userRole.RemoveModuleRole(moduleRole);
      }

      foreach (IModuleSecurityFormTabPage formPart in this.moduleSecurityForm.TabPages)
      {
        formPart.DeleteModuleRole(moduleRole);
      }
    }

    private string GetSuggestedName(string prefix)
    {
      // Project-wide usages together with this module's role names decide which candidate is free.
      // Candidates are wrapped as role identifiers of this module, so they are checked against
      // existing references too.
      IUsages usages = document.GetProject().CollectUsages();
      var moduleId = document.Container.Identifier;
      Func<string, Identifier> identify = n => new ModuleRoleIdentifier(moduleId, n);
      var suggested = usages.GetUniqueName(prefix, document.ModuleRoles.Select(m => m.Name), identify);
      return suggested;
    }
  }

  public class ModuleSecurityForm : OldDocumentObjectForm<ModuleSecurity>
  {
    public const int GRID_HEIGHT = 400;

    private readonly ModuleSecurity document;

    /// <summary>
    /// Each visible plugin is mapped to the tab page it created. TabPages exposes these values to
    /// the roles part for change propagation.
    /// </summary>
    private readonly IDictionary<IModuleSecurityPlugin, IModuleSecurityFormTabPage> pluginTabPages;

    private readonly ModuleRolesFormPart moduleRolesFormPart;

    public ModuleSecurityForm(ModuleSecurity _document)
      : base(_document)
    {
      this.document = _document;

      // The security level is read once, so plugin visibility is fixed for the life of the form.
      SecurityLevel securityLevel = this.Element.GetProject().Security.SecurityLevel;

      // This must be created before the plugin query, because each plugin's CreateTabPage receives
      // it.
      moduleRolesFormPart = new ModuleRolesFormPart(document, this);

      this.pluginTabPages = (from t in PluginBase<ModuleSecurityPluginRegistry>.Instance.Plugins
                            where t.Show(this.document.Container, securityLevel)
                            select t)
                            .ToDictionary(p => p, p => p.CreateTabPage(this.document, moduleRolesFormPart));
    }

    public IEnumerable<IModuleSecurityFormTabPage> TabPages
    {
      get { return this.pluginTabPages.Values; }
    }

    public void Shown()
    {
      foreach (var modulePart in this.TabPages)
      {
        modulePart.Shown();
      }
    }

    public override void CollectControls(FormSpec form)
    {
      var tabControl = form.AddTabControl();
      
      // The roles tab is added first, and each plugin tab follows with the plugin's Name as its
      // title.
      this.moduleRolesFormPart.CollectControls(tabControl, this.Element.Container.IsEditable);

      foreach (var plugin in this.pluginTabPages)
      {
        plugin.Value.CollectControls(tabControl.AddTabPage(plugin.Key.Name), this.Element.Container.IsEditable);
      }
    }
  }
}
