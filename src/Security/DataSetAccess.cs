/*
 * Keeps one access record per module role for a data set and keeps that list matched to the
 * module's current roles. UpdateModel walks the module's roles in order. It reuses the record
 * whose role identifier matches, or creates a new one, and lets each record update itself. It
 * replaces the stored list only when the sequence of role identifiers has changed. CollectUsages
 * passes the call on to every stored record.
 */
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.DataSets;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Common;

namespace Zenranix.Modeler.Security
{
    [ModelClass("DataSets", "DataSetAccess")]
    public class DataSetAccess : DocumentObject<DataSet>
    {
        private readonly UndoAwareList<DataSetModuleRoleAccess> moduleRoleAccessList;

        public DataSetAccess(DataSet container) : base(container)
        {
            moduleRoleAccessList = new UndoAwareList<DataSetModuleRoleAccess>(this);
        }

        [ModelProperty("ModuleRoleAccessList", RetentionType.Eager)]
        public UndoAwareList<DataSetModuleRoleAccess> ModuleRoleAccessList
        {
            get { return moduleRoleAccessList; }
        }

        /// <summary>
        /// Linear search by role identifier; a null result tells UpdateModel to create a fresh
        /// record for that role.
        /// </summary>
        internal DataSetModuleRoleAccess FindModuleRoleAccess(ModuleRole role)
        {
            foreach (var mra in moduleRoleAccessList)
                if (mra.ModuleRoleId.Equals(role.Identifier))
                    return mra;
            return null;
        }

        internal bool UpdateModel()
        {
            bool modified = false;
            List<DataSetModuleRoleAccess> newModel = new List<DataSetModuleRoleAccess>();
            DataSetModuleRoleAccess dsmra;
            foreach (ModuleRole role in GetModule().ModuleSecurity.ModuleRoles)
            {
                dsmra = FindModuleRoleAccess(role);
                if (dsmra == null)
                    dsmra = new DataSetModuleRoleAccess(this, role.Identifier);
                // When two roles carry equal identifiers, FindModuleRoleAccess returns the same
                // record for both, so this keeps it from being updated or added twice.
                if (!newModel.Contains(dsmra))
                {
                    modified |= dsmra.UpdateModel();
                    newModel.Add(dsmra);
                }
            }
            // Compares ordered role identifiers, so an added, removed or reordered role triggers
            // replacement. For example, stored [A, B] against current roles [B, A] replaces the
            // list, and records for roles that no longer exist are dropped.
            bool replace = !newModel.Select(access => access.ModuleRoleId).SequenceEqual(moduleRoleAccessList.Select(access => access.ModuleRoleId));
            if (replace)
            {
                moduleRoleAccessList.Clear();
                moduleRoleAccessList.AddRange(newModel);
            }
            // True when the list was replaced or when any record reported its own change, even if
            // the role order was unchanged.
            return replace || modified;
        }

        public void CollectUsages(Usages usages)
        {
            foreach (DataSetModuleRoleAccess dsmra in moduleRoleAccessList)
                dsmra.CollectUsages(usages);
        }
    }
}
