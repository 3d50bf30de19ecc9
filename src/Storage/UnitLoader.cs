using System;
using System.Linq;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Storage
{
    /// <summary>
    /// Reads single units (with the units below them) from an open project file, as separate
    /// objects next to the ones in memory; references out of the unit point at the objects of
    /// the project in memory.
    /// </summary>
    public class UnitLoader
    {
        private readonly Database db;
        private readonly bool convert;

        public UnitLoader(Database db, bool convert)
        {
            this.db = db;
            this.convert = convert;
        }

        /// <summary>
        /// The unit as the file has it, created in the given container; null when the file has no
        /// unit with that ID.
        /// </summary>
        public IStorageUnit LoadOneUnit(Guid unitID, IStorageUnit container)
        {
            var row = db.ReadUnitRow(unitID, false);
            if (row == null)
                return null;
            var children = db.ReadAllUnitRows().Where(u => u.ContainerID != u.UnitID).ToLookup(u => u.ContainerID);
            var reader = new ObjectReader(Database.TypeCache, db.Log);
            IStorageObject result = null;
            UndoManager.JustDo(null, () =>
            {
                if (container != null)
                    reader.Register(container.GetProject() ?? container, true);
                result = reader.ReadUnitTree(row, container, children, r => db.ReadUnitRow(r.UnitID, true).Contents,
                    new System.Collections.Generic.Dictionary<Guid, IStorageUnit>(), () => true);
                reader.ResolveReferences();
                if (convert)
                {
                    foreach (var obj in Enumerable.Reverse(reader.Created).OfType<StorageObject>())
                        obj.DoConvert();
                }
            });
            return result as IStorageUnit;
        }
    }
}
