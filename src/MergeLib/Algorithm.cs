using Zenranix.Modeler.MergeLib.UnitsAlgorithm;
using Zenranix.Modeler.Storage.Mpr;

namespace Zenranix.Modeler.MergeLib
{
    /// <summary>
    /// Merges the model changes of a conflicted project file.
    /// </summary>
    public static class Algorithm
    {
        /// <summary>
        /// Takes the changes the head file made relative to the base file into the mine file (the
        /// project file itself), unit by unit and within units object by object. Returns true when
        /// everything merged; false when conflicts were marked on units, which the Changes dock
        /// shows and the user resolves. isUpdate tells an update (head is the repository's newer
        /// revision) from a merge (head is the end of the merged range); the merge rules are the
        /// same for both.
        /// </summary>
        public static bool MergeMprs(string baseFilePath, string headFilePath, string mineFilePath, bool isUpdate)
        {
            var merger = new UnitsMerger(
                new MprInfo(MprLoader.ReadAll(baseFilePath, true)),
                new MprInfo(MprLoader.ReadAll(headFilePath, true)),
                new MprInfo(MprLoader.ReadAll(mineFilePath, true)));
            merger.Run();

            using (var connection = MprFile.Open(mineFilePath, false))
            using (var transaction = connection.BeginTransaction())
            {
                foreach (var unitID in merger.Deleted)
                    MprFile.DeleteUnit(connection, transaction, unitID);
                foreach (var unit in merger.Written)
                    MprFile.WriteUnit(connection, transaction, unit);
                transaction.Commit();
            }
            return !merger.HasConflicts;
        }
    }
}
