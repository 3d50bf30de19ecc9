/*
 * This tab page lists the data set access of each data set found in the module's folder and keeps
 * it in step with module role changes. On construction it asks every access to update itself for
 * model changes, remembers whether anything changed, and tells the user about it when the page is
 * shown. Adding or deleting a role reruns that update. Renaming rewrites the matching role ids,
 * and duplicating copies the original role's access entry under the new id. Each of these changes
 * goes through the undo manager.
 */
namespace Zenranix.Modeler.Security
{
  #region

  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Windows.Forms;
  using Zenranix.Modeler.Common;
  using Zenranix.Modeler.DataSets;
  using Zenranix.Modeler.Projects;
  using Zenranix.Modeler.Projects.Security;
  using Zenranix.Modeler.Utility;
  using Zenranix.Modeler.Utility.Forms;

  #endregion

  public class DataSetAccessFormPart : IModuleSecurityFormTabPage
  {
    private readonly ModuleSecurity document;

    private readonly bool modelWasUpdated;

    public DataSetAccessFormPart(ModuleSecurity document)
    {
      this.document = document;

      this.modelWasUpdated = this.UpdateModel();
    }

    private IEnumerable<DataSetAccess> GetDataSetAccesss()
    {
      // The query is lazy, so each caller enumerates the folder again and sees the data sets
      // present at that moment.
      return FolderUtil.GetDocuments<DataSet>((IFolder)this.document.Container, false).Select(d => d.DataSetAccess);
    }

    public void Shown()
    {
      if (modelWasUpdated)
      {
        Dialogs.Info("Data set access has been updated for changes in the model. Confirm this dialog to store the results of the update.");
      }
    }

    public void CollectControls(TabPageSpec tabPage, bool editable)
    {
      // The group id embeds the comma-separated role names, so it differs whenever the set of
      // roles or their names differ.
      var grpId = "Data Set Access Grid" + EnumerableUtil.CommaSeparated(document.ModuleRoles.Select(r => r.Name));

      tabPage.AddLabel("Note: Changes you make here modify the corresponding data sets.");
      // The getter returns a constant because the editor writes changes straight into the data
      // sets rather than through a form value.
      tabPage.AddFormControl(grpId, new DataSetAccessCollectionEditController(false, this.document, this.GetDataSetAccesss(), 400)).Get(() => false)
        .ShowLabel(false).Resizable(true).Editable(editable);
    }

    public void AddModuleRole(ModuleRole newModuleRole)
    {
      // The "updated" result is discarded here; only the constructor's run feeds the message shown
      // by Shown.
      this.UpdateModel();
    }

    public void DeleteModuleRole(ModuleRole moduleRole)
    {
      this.UpdateModel();
    }

    private bool UpdateModel()
    {
      bool updated = false;
      foreach (var dsa in GetDataSetAccesss())
      {
        // Using |= instead of || makes UpdateModel run on every access, and the flag ends true if
        // at least one access changed.
        UndoManager.Do(dsa, "update model", () => updated |= dsa.UpdateModel());
      }

      return updated;
    }

    public void RenameModuleRole(ModuleRoleIdentifier oldId, ModuleRoleIdentifier newId)
    {
      foreach (var dsa in GetDataSetAccesss())
      {
        foreach (var dsmra in dsa.ModuleRoleAccessList)
        {
          // Every role entry gets its own undo step, including entries whose id does not match and
          // so are left unchanged.
          UndoManager.Do(dsa, "rename module role", () =>
          {
            if (dsmra.ModuleRoleId.Equals(oldId))
            {
              dsmra.ModuleRoleId = newId;
            }
          });
        }
      }
    }

    public void DuplicateModuleRole(ModuleRole original, ModuleRole newModuleRole)
    {
      foreach (var dataSetAccess in GetDataSetAccesss())
      {
        UndoManager.Do(dataSetAccess, "duplicate module role", () =>
        {
      // The original role's entry is copied with the data set access as its owner, re-keyed to the
      // new role, and appended. The new role therefore starts with the same access level.
      var origDataSetAccess = dataSetAccess.FindModuleRoleAccess(original);
      var newDataSetAccess = Replicator.MakeCopy(origDataSetAccess, dataSetAccess);
      newDataSetAccess.ModuleRoleId = newModuleRole.Identifier;
      dataSetAccess.ModuleRoleAccessList.Add(newDataSetAccess);
    });
      }
    }
  }
}
