/*
 * Collects the user's choice for importing a module into a project: add it as a new module or
 * replace an existing one, and under what name. The constructor preselects Replace when a user
 * module already has the imported name, and it precomputes a non-clashing name for Add.
 * CollectControls builds the dialog controls from the current action, so the rename box and the
 * replacement combo each depend on which action is set. After ShowDialog returns true, callers
 * read NewModuleName and ModuleToReplace, and both depend on the final action.
 */
using System;
using System.Linq;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework;

namespace Zenranix.Modeler.Packages
{
  public class ImportModuleForm : FormObject
  {
    /// <summary>
    /// Placeholder shown first in the replacement combo box and used as the default when no module
    /// matches. Validation raises a blocking error while it is selected.
    /// </summary>
    private static readonly Module NO_MODULE = new Module(null, "(Select a module to replace)");

    private readonly IProject project;

    private readonly string nameOfModuleToImport;

    private ImportModuleAction action;
    private string newModuleName;

    private IModule moduleToReplace;

    public ImportModuleForm(IProject project, string nameOfModuleToImport)
    {
      this.project = project;
      this.nameOfModuleToImport = nameOfModuleToImport;

      IModule existingModule = project.UserModules.FirstOrDefault(m => m.Name == nameOfModuleToImport);
      // Replace is preselected when a user module already carries the imported name; otherwise the
      // action is Add.
      action = existingModule == null ? ImportModuleAction.Add : ImportModuleAction.Replace; 
      newModuleName = GetNewModuleName(project, nameOfModuleToImport);
      moduleToReplace = existingModule ?? NO_MODULE;
    }


    public string NewModuleName
    {
      // Under Replace the result is the replaced module's name, so whatever is in newModuleName is
      // ignored.
      get { return action == ImportModuleAction.Replace ? moduleToReplace.Name : newModuleName; }
    }

    public IModule ModuleToReplace
    {
      get
      {
        // Null under Add means nothing is to be replaced.
        return action == ImportModuleAction.Replace ? moduleToReplace : null;
      }

    }

    /// <summary>
    /// Appends _2, _3 and so on until no user module has the name. For example, "Orders" with
    /// "Orders" and "Orders_2" taken yields "Orders_3", and a free name is returned unchanged.
    /// </summary>
    private static string GetNewModuleName(IProject project, string oldModuleName)
    {
      string candidate = oldModuleName;
      int index = 2;
      while (project.UserModules.Any(m => m.Name == candidate))
      {
        candidate = oldModuleName + "_" + index++;
      }
      return candidate;
    }

    public bool ShowDialog()
    {
      using (var formsForm = new FormsForm("Import Module", this, new PropertiesFormConfig { OKCaption = "Import" }) { Width = 512 })
      {
        return formsForm.ShowDialog() == System.Windows.Forms.DialogResult.OK;
      }
    }

    public override void CollectControls(FormSpec form)
    {
      form.AddGroupBox("Module")
        .AddTextBox("Name")
        .Get(() => nameOfModuleToImport);

      var where = form.AddGroupBox("Where");

      where
        .AddLabel("IMPORTANT: If you replace a module with a new version, existing user data will " +
                 "be retained based on the names of entities, attributes and associations. If you " +
                 "delete a module and then add a newer version of it, all user data will be lost.");

      where.AddRadioButtonsEnum<ImportModuleAction>("Action")
                   .Get(() => action)
                   .Set(v => action = v);

      // The rename box is added only when Add would clash with an existing user module name.
      if (action == ImportModuleAction.Add && project.UserModules.Any(m => m.Name == nameOfModuleToImport))
      {
        where.AddLabel("A module with this name already exists in the project. Please enter a new name for the module.");

        where.AddTextBox("New name")
          .Get(() => newModuleName)
          .Set(v => newModuleName = v);
      }

      if (action == ImportModuleAction.Replace)
      {
        // The placeholder is put ahead of all user modules so an unchosen state can be shown and
        // rejected.
        var possibilities = new[] { NO_MODULE }.Concat(project.UserModules);

        where.AddComboBox("Module to replace", possibilities, m => m.Name)
          .Get(() => moduleToReplace)
          .Set(v => moduleToReplace = v)
          .Validate(() => moduleToReplace == NO_MODULE ? Validation.BlockingError("Please select a module to replace.") : null);
      }
    }

    /// <summary>
    /// Returns the result of checking newModuleName against the project's current module names
    /// under the module naming rules.
    /// </summary>
    public override bool BeforeCommit()
    {
      return Common.NameUtil.CheckNewName(Module.NameConfig, project.GetModuleNames(), newModuleName, null);
    }

  }
}
