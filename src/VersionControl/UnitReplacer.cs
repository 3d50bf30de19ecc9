using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Storage.Mpr;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Progress;

namespace Zenranix.Modeler.VersionControl
{
    /// <summary>
    /// A utility class for replacing a unit (mpr file) with a replacement unit from an external mpr file.
    /// </summary>
    internal class UnitReplacer
    {
        private readonly IProject project;
        private readonly IStorageUnit oldUnit;

        /// <summary>
        /// Instantiate a <c>UnitReplacer</c> targeting the unit of objects listed in <paramref name="project"/> identified by
        /// <paramref name="oldUnit"/>.
        /// </summary>
        /// <param name="project"></param>
        /// <param name="oldUnit"></param>
        public UnitReplacer(IProject project, IStorageUnit oldUnit)
        {
            this.project = project;
            this.oldUnit = oldUnit;
        }

        /// <summary>
        /// Load the replacement unit from the external mpr file identified by <paramref name="replacementFilePath"/>.
        /// </summary>
        /// <param name="replacementFilePath"></param>
        /// <returns></returns>
        public MprUnit LoadReplacement([NotNull] string replacementFilePath)
        {
            // The unit is looked up by the old unit's ID, so the external file must hold a unit
            // with that same GUID; a null result means it does not.
            MprUnit newUnit = MprLoader.LoadUnit(replacementFilePath, oldUnit.ID);
            if (newUnit == null)
            {
                throw new InvalidOperationException("Unable to find unit " + oldUnit.ID + " in file " + replacementFilePath + ".");
            }

            return newUnit;
        }

        /// <summary>
        /// Write <paramref name="newUnit"/> to the mpr file of the project, and reload the project file.
        /// </summary>
        /// <param name="newUnit"></param>
        public void ApplyReplacement(MprUnit newUnit)
        {
            // The file on disk is written first, and only then is the project reloaded, so the
            // loaded project reflects the replaced contents.
            MprLoader.UpdateUnitContents(project.FilePath, newUnit);

            RefreshProject();
        }

        /// <summary>
        /// Reload the currently loaded project from its mpr file.
        /// </summary>
        private void RefreshProject()
        {
            bool dummy;

            Dictionary<Guid, IStorageUnit> knownUnits = RevUtil.BuildUnitDictionary(project);
            knownUnits.Remove(oldUnit.ID); // Explicitly don't load the replaced unit, because it would spoil the replacement.

            Database.Do(project.FilePath, false, db => db.Load<Projects.Project>(null, knownUnits, out dummy, true));
        }

        /// <summary>
        /// Meant to run after ApplyReplacement: the reloaded project must hold the new unit under
        /// the old ID, while oldUnit still holds the earlier objects. A missing ID throws
        /// KeyNotFoundException.
        /// </summary>
        public IList<IdentifierRename> DetectRenames()
        {
            // Detect all renames in objects which are in both the old unit (identified by its GUID), and in the new unit.
            IStorageUnit newUnit = RevUtil.BuildUnitDictionary(project)[oldUnit.ID];
            IEnumerable<IIdentifiable> oldObjects = GetIdentifiablesInUnit(oldUnit);
            IEnumerable<IIdentifiable> newObjects = GetIdentifiablesInUnit(newUnit);

            // Yields the new object's identifier carrying its earlier name, e.g. an object renamed
            // from "A" to "B" gives the pair ("A", "B").
            Func<IIdentifiable, string, Identifier> createOldIdentifier = (newObj, oldName) =>
                {
                    Identifier ident = newObj.Identifier;
                    ident.Name = oldName;
                    return ident;
                };

            // Objects are matched by ID. Objects present in only one of the units are ignored, and
            // only a changed name counts as a rename.
            IEnumerable<IdentifierRename> renames =
                from oldObj in oldObjects
                join newObj in newObjects on oldObj.ID equals newObj.ID
                select new { oldObj, newObj } into a
                where a.oldObj.Name != a.newObj.Name
                select new IdentifierRename(createOldIdentifier(a.newObj, a.oldObj.Name), a.newObj.Identifier);

            // Materialized now so the result does not depend on names that later renames change.
            return renames.ToList();
        }

        /// <summary>
        /// Returns all the <c>IIdentifiable</c> recursively contained in <paramref name="unit"/>,
        /// including <paramref name="unit"/> itself.
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        private static IEnumerable<IIdentifiable> GetIdentifiablesInUnit(IStorageUnit unit)
        {
            var result = new List<IIdentifiable>();

            unit.ForEachStorageObjectDo<IIdentifiable>(obj =>
            {
                // A nested unit fails this check and is not added, so it is not counted as part of
                // this unit; the unit itself passes through the reference check.
                if ((obj is IStorageUnit) && !ReferenceEquals(obj, unit))
                {
                    return false;
                }

                result.Add(obj);
                return true;
            });

            return result;
        }

        public void ApplyRenames(IList<IdentifierRename> renames, IProgressInfo info = null)
        {
            // Runs without undo, and the empty callback does nothing.
            new Refactoring(project).RenameWithoutUndo(renames, () => { }, info, true);
        }
    }
}
