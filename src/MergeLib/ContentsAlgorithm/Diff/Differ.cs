using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Storage.Mpr;

namespace Zenranix.Modeler.MergeLib.ContentsAlgorithm.Diff
{
    public enum DiffItemType
    {
        Added,
        Deleted,
        Modified,
        Moved
    }

    /// <summary>
    /// One difference between a base and a newer version: of a unit of a project file, or of an
    /// object inside a unit.
    /// </summary>
    public class DiffItem
    {
        public DiffItem(DiffItemType type, Guid unitID, Guid id)
        {
            Type = type;
            UnitID = unitID;
            ID = id;
        }

        public DiffItemType Type { get; private set; }

        /// <summary>
        /// The unit the difference is in.
        /// </summary>
        public Guid UnitID { get; private set; }

        /// <summary>
        /// The object that differs (for a unit difference, the unit itself).
        /// </summary>
        public Guid ID { get; private set; }

        public override string ToString()
        {
            return Type + " " + ID;
        }
    }

    /// <summary>
    /// The object is new.
    /// </summary>
    public class CreateItem : DiffItem
    {
        public CreateItem(Guid unitID, Guid id)
            : base(DiffItemType.Added, unitID, id)
        {
        }
    }

    /// <summary>
    /// The object is gone.
    /// </summary>
    public class DeleteItem : DiffItem
    {
        public DeleteItem(Guid unitID, Guid id)
            : base(DiffItemType.Deleted, unitID, id)
        {
        }
    }

    /// <summary>
    /// A primitive property of the object has another value.
    /// </summary>
    public class ChangePrimitiveValueItem : DiffItem
    {
        public ChangePrimitiveValueItem(Guid unitID, Guid id, string propertyName)
            : base(DiffItemType.Modified, unitID, id)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; private set; }
    }

    /// <summary>
    /// A list of primitive values of the object has other values or another order.
    /// </summary>
    public class ChangePrimitiveListItem : DiffItem
    {
        public ChangePrimitiveListItem(Guid unitID, Guid id, string propertyName)
            : base(DiffItemType.Modified, unitID, id)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; private set; }
    }

    /// <summary>
    /// Compares two versions: of a whole project file unit by unit (added, deleted, moved to
    /// another container, contents changed), or of one unit object by object.
    /// </summary>
    public class Differ
    {
        private readonly MprInfo baseMpr;
        private readonly MprInfo newMpr;
        private readonly MprObject baseContents;
        private readonly MprObject newContents;

        public Differ(MprInfo baseMpr, MprInfo newMpr)
        {
            this.baseMpr = baseMpr;
            this.newMpr = newMpr;
        }

        public Differ(MprObject baseContents, MprObject newContents)
        {
            this.baseContents = baseContents;
            this.newContents = newContents;
        }

        public List<DiffItem> Diff()
        {
            var result = new List<DiffItem>();
            if (baseMpr != null)
            {
                foreach (var newUnit in newMpr.Units.Values)
                {
                    MprUnit baseUnit;
                    baseMpr.Units.TryGetValue(newUnit.UnitID, out baseUnit);
                    DiffUnit(result, baseUnit, newUnit);
                }
                foreach (var baseUnit in baseMpr.Units.Values.Where(u => !newMpr.Units.ContainsKey(u.UnitID)))
                    result.Add(new DiffItem(DiffItemType.Deleted, baseUnit.UnitID, baseUnit.UnitID));
            }
            else
            {
                DiffContents(result);
            }
            return result;
        }

        /// <summary>
        /// Adds the differences of one unit: added when there is no base unit, else moved when
        /// its container changed and modified when its contents changed.
        /// </summary>
        public static void DiffUnit(List<DiffItem> result, MprUnit baseUnit, MprUnit newUnit)
        {
            if (baseUnit == null)
            {
                result.Add(new DiffItem(DiffItemType.Added, newUnit.UnitID, newUnit.UnitID));
                return;
            }
            if (baseUnit.ContainerID != newUnit.ContainerID || baseUnit.ContainmentName != newUnit.ContainmentName)
                result.Add(new DiffItem(DiffItemType.Moved, newUnit.UnitID, newUnit.UnitID));
            if (baseUnit.ContentsHash != newUnit.ContentsHash)
                result.Add(new DiffItem(DiffItemType.Modified, newUnit.UnitID, newUnit.UnitID));
        }

        private void DiffContents(List<DiffItem> result)
        {
            var unitID = newContents.ID;
            var baseDict = baseContents.CreateDictionary();
            var newDict = newContents.CreateDictionary();
            foreach (var newObj in newDict.Values)
            {
                MprObject baseObj;
                if (!baseDict.TryGetValue(newObj.ID, out baseObj))
                {
                    result.Add(new CreateItem(unitID, newObj.ID));
                    continue;
                }
                var names = baseObj.Properties.Concat(newObj.Properties).Where(p => p.IsPrimitive).Select(p => p.Name).Distinct();
                foreach (var name in names)
                {
                    var baseProperty = baseObj.GetProperty(name);
                    var newProperty = newObj.GetProperty(name);
                    var baseValue = baseProperty == null ? null : baseProperty.Value;
                    var newValue = newProperty == null ? null : newProperty.Value;
                    bool isList = (baseProperty != null && baseProperty.IsList) || (newProperty != null && newProperty.IsList);
                    if (isList)
                    {
                        if (!ListEquals(baseValue as IList, newValue as IList))
                            result.Add(new ChangePrimitiveListItem(unitID, newObj.ID, name));
                    }
                    else if (!Equals(baseValue, newValue))
                    {
                        result.Add(new ChangePrimitiveValueItem(unitID, newObj.ID, name));
                    }
                }
            }
            foreach (var baseObj in baseDict.Values.Where(o => !newDict.ContainsKey(o.ID)))
                result.Add(new DeleteItem(unitID, baseObj.ID));
        }

        private static bool ListEquals(IList a, IList b)
        {
            var left = a == null ? new List<object>() : a.Cast<object>().ToList();
            var right = b == null ? new List<object>() : b.Cast<object>().ToList();
            return left.SequenceEqual(right);
        }
    }
}
