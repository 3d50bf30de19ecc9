using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Zenranix.Modeler.MergeLib.ContentsAlgorithm.Diff;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Storage.Mpr;

namespace Zenranix.Modeler.Tests.Storage
{
    public class DifferTests
    {
        private static readonly Guid Project = Guid.NewGuid(), Kept = Guid.NewGuid(), Moved = Guid.NewGuid(), Changed = Guid.NewGuid(), Gone = Guid.NewGuid(), New = Guid.NewGuid();

        private static MprUnit Unit(Guid id, Guid container, string hash)
        {
            return new MprUnit(id, container, "Documents", hash, null, TreeConflictType.None, null);
        }

        private static MprInfo Info(params MprUnit[] units)
        {
            return new MprInfo(units.ToDictionary(u => u.UnitID));
        }

        [Fact]
        public void UnitsAreComparedByPlaceAndHash()
        {
            var baseMpr = Info(Unit(Project, Project, "p"), Unit(Kept, Project, "k"), Unit(Moved, Project, "m"), Unit(Changed, Project, "c"), Unit(Gone, Project, "g"));
            var mineMpr = Info(Unit(Project, Project, "p"), Unit(Kept, Project, "k"), Unit(Moved, Kept, "m"), Unit(Changed, Project, "c2"), Unit(New, Project, "n"));

            var diffs = new Differ(baseMpr, mineMpr).Diff().Select(d => d.Type + ":" + d.UnitID).OrderBy(s => s).ToList();

            var expected = new[] { "Added:" + New, "Deleted:" + Gone, "Modified:" + Changed, "Moved:" + Moved }.OrderBy(s => s).ToList();
            Assert.Equal(expected, diffs);
        }

        private static MprObject Obj(Guid id, params MprProperty[] properties)
        {
            var obj = new MprObject(id, "Test$Object");
            foreach (var property in properties)
                obj.Properties.Add(property);
            return obj;
        }

        [Fact]
        public void ObjectsAreComparedByPrimitiveValues()
        {
            Guid root = Guid.NewGuid(), same = Guid.NewGuid(), renamed = Guid.NewGuid(), removed = Guid.NewGuid(), added = Guid.NewGuid();
            var baseTree = Obj(root, new MprProperty("Items", new List<object>
            {
                Obj(same, new MprProperty("Name", "a", false, true)),
                Obj(renamed, new MprProperty("Name", "b", false, true), new MprProperty("Tags", new List<object> { "x", "y" }, true, true)),
                Obj(removed)
            }, true, false));
            var newTree = Obj(root, new MprProperty("Items", new List<object>
            {
                Obj(same, new MprProperty("Name", "a", false, true)),
                Obj(renamed, new MprProperty("Name", "B", false, true), new MprProperty("Tags", new List<object> { "y", "x" }, true, true)),
                Obj(added)
            }, true, false));

            var diffs = new Differ(baseTree, newTree).Diff();

            Assert.Equal(4, diffs.Count);
            Assert.IsType<ChangePrimitiveValueItem>(diffs.Single(d => d.ID == renamed && d is ChangePrimitiveValueItem));
            Assert.IsType<ChangePrimitiveListItem>(diffs.Single(d => d.ID == renamed && d is ChangePrimitiveListItem));
            Assert.IsType<CreateItem>(diffs.Single(d => d.ID == added));
            Assert.IsType<DeleteItem>(diffs.Single(d => d.ID == removed));
        }
    }
}
