/*
 * Stores one module role's access to a data set as a list of per-parameter access entries.
 * UpdateModel aligns that list with the parameters of the data set two containers up.
 * GetAccessLevel folds the entries' levels into one overall level.
 */
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Security
{
    [ModelClass("DataSets", "DataSetModuleRoleAccess")]
    // Access to the data set for a module role through the security settings.
    public class DataSetModuleRoleAccess : DocumentObject<DataSetAccess>
    {
        private ModuleRoleIdentifier moduleRoleId;
        private readonly UndoAwareList<DataSetParameterAccess> parameterAccessList;

        public DataSetModuleRoleAccess(DataSetAccess container, ModuleRoleIdentifier moduleRoleId)
            : base(container)
        {
            this.moduleRoleId = moduleRoleId;
            this.parameterAccessList = new UndoAwareList<DataSetParameterAccess>(this);
        }
        
        /// <summary>
        /// Leaves the module role null until ModuleRoleId is assigned.
        /// </summary>
        [UsedImplicitly]
        private DataSetModuleRoleAccess(DataSetAccess container)
            : this(container, null)
        {            
        }

        /// <summary>
        /// ModuleRoleId of this access entry
        /// </summary>
        [ModelProperty("ModuleRole", RetentionType.Identity)]
        public ModuleRoleIdentifier ModuleRoleId
        {
            get { return this.moduleRoleId; }
            set { this.moduleRoleId = value; }
        }

        /// <summary>
        /// List of all of the userroles that use this modulerole.
        /// </summary>
        [ModelProperty("AllowedUserRoles", RetentionType.Reference)]
        protected List<UserRoleIdentifier> AllowedUserRoleIds
        {
            get
            {
                // Computed from the project on every read rather than stored, using this single
                // module role.
                return UserRole.ComputeAllowedUserRoles(GetProject(), this.ModuleRoleId.Singleton());
            }
        }

        /// <summary>
        /// The ParameterAccess per data set parameter
        /// </summary>
        [ModelProperty("ParameterAccessList", RetentionType.Containment)]
        public UndoAwareList<DataSetParameterAccess> ParameterAccessList
        {
            get { return this.parameterAccessList; }
        }
        
        /// <summary>
        /// Parameters and access entries are matched by name, so parameters of the same name share
        /// one entry, as UpdateModel keeps them. With no parameters this returns Full.
        /// </summary>
        internal AccessLevel GetAccessLevel()
        {
            bool fullAccess = true;
            bool noAccess = true;
            
            var dataSet = Container.Container;
            for (int i = 0; i < dataSet.Parameters.Count; i++)
            {
                var param = dataSet.Parameters[i];
                var pa = FindParameterAccess(param.Name);
                // Any Limited result gives Limited. Mixed levels, such as Full and No, also give
                // Limited; only Full gives Full, and only No gives No. Other values change neither
                // flag.
                switch (pa.GetAccessLevel(param))
                {
                    case AccessLevel.No: fullAccess = false; break;
                    case AccessLevel.Full: noAccess = false; break;
                    case AccessLevel.Limited: noAccess = fullAccess = false; break;
                    default: break;
                }
            }
            if (fullAccess)
                return AccessLevel.Full;
            if (noAccess)
                return AccessLevel.No;
            return AccessLevel.Limited;
        }

        public DataSetParameterAccess FindParameterAccess(string parameterName)
        {
            return parameterAccessList.FirstOrDefault(a => a.ParameterName == parameterName);
        }

        internal bool UpdateModel()
        {            
            bool dirty = false;

            var alreadyMatched = new List<DataSetParameterAccess>();

            foreach (var param in Container.Container.Parameters)
            {
                // Lookup is in the current list only, so a newly created entry is not in the list
                // until the rebuild below.
                var pa = FindParameterAccess(param.Name);

                if (pa == null)
                {
                    pa = new DataSetParameterAccess(this, param.Name);
                }

                // An existing entry found again for a later parameter of the same name is skipped,
                // so it is updated only once.
                if (alreadyMatched.Contains(pa))
                    continue;

                dirty |= pa.UpdateModel(param);
                alreadyMatched.Add(pa);
            }
            // Example: entries [p1, p2] and parameters [p2, p3] give matched [p2, new p3]. The
            // names differ, so the list is replaced by [p2, p3], dropping p1.
            var sequencesEqual = alreadyMatched.Select(dspa => dspa.ParameterName).SequenceEqual(parameterAccessList.Select(dspa => dspa.ParameterName));
            if (!sequencesEqual)
            {
                this.parameterAccessList.Clear();
                this.parameterAccessList.AddRange(alreadyMatched);
            }
            // Returns true when any entry changed or the list was rebuilt.
            if (dirty)
                return dirty;
            return !sequencesEqual;
        }

        internal void CollectUsages(Usages usages)
        {
            // Records that this entry refers to its module role, with empty text, marked as not
            // relevant to the user.
            usages.AddUsage(this, this.moduleRoleId, "").RelevantToUser(false);
        }
    }
}
