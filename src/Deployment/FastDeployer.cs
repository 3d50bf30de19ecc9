/*
 * Decides whether a running application may be updated from changed units rather than redeployed
 * in full. When the runtime starts, it takes a snapshot of unit hashes from the project database,
 * and DoFastDeploy becomes true only if that snapshot was read. A file system watcher on the open
 * project's directory clears the flag on any change outside a fixed set of ignored paths, and
 * stopping the runtime clears it too. CheckOnlyDocumentsThatAllowFastDeploymentChanged compares
 * fresh hashes with the snapshot and keeps the flag only if every changed unit is a document that
 * allows updating a running project. A project must be opened before the runtime starts, because
 * the hash lookup uses the stored project.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.VersionControl;
using Newtonsoft.Json;
using NLog;
using System.IO;

namespace Zenranix.Modeler.Deployment
{
    public class FastDeployer
    {
        
        private IProject project;
        private FileSystemWatcher watcher;
        /// <summary>
        /// Null means no snapshot exists yet or it could not be read; a comparison then always
        /// fails.
        /// </summary>
        private Dictionary<Guid, String> previousUnitHashes = null;
        private readonly IStorageUI storageUI;

        /// <summary>
        /// Holds the changed documents from the last successful comparison; it is null after any
        /// failed one.
        /// </summary>
        public HashSet<IDocument> ChangedUnits { get; private set; }

        public FastDeployer(IModelerGui modelerGui, IRunner runner, IStorageUI storageUI)
        {
            this.storageUI = storageUI;
            runner.RuntimeStarted += OnRuntimeStarted;
            runner.RuntimeStopped += DisallowFastDeploy;
            modelerGui.ProjectOpened += OnProjectOpened;
            modelerGui.ProjectClosed += OnProjectClosed;
        }

        /// <summary>
        /// True only from a successful snapshot at runtime start until a watched change, a runtime
        /// stop or a failed comparison clears it.
        /// </summary>
        public bool DoFastDeploy { get; private set; }

        private void OnRuntimeStarted()
        {
            previousUnitHashes = RetrieveUnitHashes();
            if (previousUnitHashes != null)
                DoFastDeploy = true;
        }

        private Dictionary<Guid, String> RetrieveUnitHashes()
        {
            Dictionary<Guid, String> unitHashes = null;
            try
            {
                // The lambda assigns the captured local, so if the database call throws, the error
                // is logged and null is returned.
                storageUI.DatabaseDoInForeground(project, false, db => unitHashes = db.RetrieveUnitHashes());
            }
            catch (Exception e)
            {
                logger.Value.ErrorException("An error occurred while trying to retrieve the unit hashes.", e);
            }

            return unitHashes;
        }
        

        private void OnProjectOpened(IProject openedProject)
        {
            this.project = openedProject;
            // Watches the whole project tree; OnFileSystemChanged filters out paths that may
            // change without blocking fast deploy.
            this.watcher = new FileSystemWatcher(openedProject.ProjectDir);
            this.watcher.IncludeSubdirectories = true;
            watcher.Changed += OnFileSystemChanged;
            watcher.Created += OnFileSystemChanged;
            watcher.Renamed += OnFileSystemChanged;
            watcher.Deleted += OnFileSystemChanged;
            watcher.EnableRaisingEvents = true;
        }

        private void OnProjectClosed(IProject closedProject, bool isModelerClosing)
        {
            watcher.Dispose();
            project = null;
        }

        private void OnFileSystemChanged(Object sender, FileSystemEventArgs fileSystemEventArgs)
        {
            // Copied into a local because watcher events can arrive on a thread pool thread while
            // OnProjectClosed sets the field to null.
            IProject project = this.project;
            if (project == null)
                return;
            string[] dirsThatFastDeployShouldIgnore = new[] {
                project.FilePath,
                project.DeploymentDir,
                ProjectUtil.GetZenranixCachePath(project),
                ProjectUtil.GetReleasesPath(project),
                Path.Combine(project.ProjectDir, ".svn")
            };
            // This is a plain prefix match, so a file under the deployment directory keeps the
            // flag, while an edit to any other project file clears it.
            if (!dirsThatFastDeployShouldIgnore.Any(fileSystemEventArgs.FullPath.StartsWith))
                DisallowFastDeploy();
        }

        private void DisallowFastDeploy()
        {
            this.DoFastDeploy = false;
        }

        internal void CheckOnlyDocumentsThatAllowFastDeploymentChanged()
        {
            // Compound &= evaluates both sides, so the comparison runs, and the snapshot and
            // ChangedUnits are updated, even when the flag is already false.
            DoFastDeploy &= HaveOnlyDocumentsThatAllowFastDeploymentChanged();
        }

        private bool HaveOnlyDocumentsThatAllowFastDeploymentChanged()
        {
            // Cleared first so that every early false return leaves no stale list of changed
            // units.
            ChangedUnits = null;

            if (previousUnitHashes == null)
                return false;

            Dictionary<Guid, String> unitHashes = RetrieveUnitHashes();
            if (unitHashes == null)
                return false;
            HashSet<IDocument> changedUnits = new HashSet<IDocument>();
            // Equal counts together with the missing-key check below prove that both snapshots
            // hold the same unit ids, so no unit was added or removed.
            if (unitHashes.Count != previousUnitHashes.Count) // If the number of hashes is not equal then there are deleted/added units.
                return false;
            
            Dictionary<Guid, IStorageUnit> units = RevUtil.BuildUnitDictionary(project);

            foreach (KeyValuePair<Guid, String> pair in previousUnitHashes)
            {
                if (!unitHashes.ContainsKey(pair.Key))
                {
                    return false;
                }

                if (unitHashes[pair.Key] != pair.Value)
                {
                    // A changed unit that is not an IDocument, or whose document forbids updating
                    // a running project, blocks fast deploy.
                    var doc = units[pair.Key] as IDocument;
                    if (doc == null)
                        return false;

                    if (!doc.AllowUpdateRunningProject)
                        return false;

                    changedUnits.Add(doc);
                }
            }

            ChangedUnits = changedUnits;

            // The snapshot advances only on success, so after a failure the next check still
            // compares against the older hashes.
            previousUnitHashes = unitHashes;

            return true;
        }

        /// <summary>
        /// Created on first use, when a hash lookup fails.
        /// </summary>
        static readonly Lazy<Logger> logger = new Lazy<Logger>(LogManager.GetCurrentClassLogger);
    }
}
