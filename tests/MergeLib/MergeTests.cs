/*
 * Checks three-way merges of a base, a head and a mine version, first on object trees with
 * ContentsMerger and then on sets of units with UnitsMerger. Obj builds an object with a Name and
 * a list of Items, and Names reads the names of those items. Unit and Info wrap units into an
 * MprInfo keyed by unit ID. The Guids are static, so one object carries the same ID in all three
 * versions, and conflicts are reported by that ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Zenranix.Modeler.MergeLib.ContentsAlgorithm;
using Zenranix.Modeler.MergeLib.UnitsAlgorithm;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Storage.Mpr;

namespace Zenranix.Modeler.Tests.MergeLib
{
    public class MergeTests
    {
        private static readonly Guid Root = Guid.NewGuid(), A = Guid.NewGuid(), B = Guid.NewGuid(), C = Guid.NewGuid();

        private static MprObject Obj(Guid id, string name, params MprObject[] items)
        {
            var obj = new MprObject(id, "Test$Object");
            obj.Properties.Add(new MprProperty("Name", name, false, true));
            obj.Properties.Add(new MprProperty("Items", items.Cast<object>().ToList(), true, items.Length == 0));
            return obj;
        }

        private static List<string> Names(MprObject obj)
        {
            return obj.GetObjects("Items").Select(o => (string)o.GetValue("Name")).ToList();
        }

        [Fact]
        public void ChangesOfBothSidesAreCombined()
        {
            // Base is r[a, b]. Head renames a to a2 and adds c, and mine renames the root to r2
            // and deletes a. The merged tree is r2[b, c] with one conflict on A, Modified in head
            // and Deleted in mine.
            var baseTree = Obj(Root, "r", Obj(A, "a"), Obj(B, "b"));
            var headTree = Obj(Root, "r", Obj(A, "a2"), Obj(B, "b"), Obj(C, "c"));
            var mineTree = Obj(Root, "r2", Obj(B, "b"));

            var merger = new ContentsMerger(baseTree, headTree, mineTree);
            var merged = merger.Run();

            // Mine deleted a, which head renamed: the deletion stays and is a conflict.
            Assert.Equal("r2", merged.GetValue("Name"));
            Assert.Equal(new[] { "b", "c" }, Names(merged));
            var conflict = Assert.Single(merger.Conflicts);
            Assert.Equal(A, conflict.ID);
            Assert.Equal(ModificationType.Modified, conflict.HeadModification);
            Assert.Equal(ModificationType.Deleted, conflict.MineModification);
        }

        [Fact]
        public void SameValueChangedDifferentlyKeepsMineAsConflict()
        {
            // Both sides rename a, to different values, so mine's value "mine" is kept and A is
            // reported as a conflict.
            var merger = new ContentsMerger(Obj(Root, "r", Obj(A, "a")), Obj(Root, "r", Obj(A, "head")), Obj(Root, "r", Obj(A, "mine")));

            var merged = merger.Run();

            Assert.Equal(new[] { "mine" }, Names(merged));
            Assert.Equal(A, Assert.Single(merger.Conflicts).ID);
        }

        private static MprUnit Unit(Guid id, Guid container, string hash, MprObject contents = null)
        {
            // All test units sit in "Documents" with no tree conflict, and their contents are null
            // unless given.
            return new MprUnit(id, container, "Documents", hash, contents, TreeConflictType.None, null);
        }

        private static MprInfo Info(params MprUnit[] units)
        {
            // ToDictionary throws if two units share an ID.
            return new MprInfo(units.ToDictionary(u => u.UnitID));
        }

        [Fact]
        public void DeletionsTakeOverOnlyUnchangedUnits()
        {
            // Head drops A and B and adds C. In mine, A keeps base's hash "a", while B's hash
            // changes to "b2". Only A is deleted; B is written with a locally-changed-but-deleted
            // tree conflict, and C is written without one.
            var baseMpr = Info(Unit(Root, Root, "p"), Unit(A, Root, "a"), Unit(B, Root, "b"));
            var headMpr = Info(Unit(Root, Root, "p"), Unit(C, Root, "c", Obj(C, "c")));
            var mineMpr = Info(Unit(Root, Root, "p"), Unit(A, Root, "a"), Unit(B, Root, "b2", Obj(B, "b2")));

            var merger = new UnitsMerger(baseMpr, headMpr, mineMpr);
            merger.Run();

            Assert.Equal(new[] { A }, merger.Deleted);
            var written = merger.Written.ToDictionary(u => u.UnitID);
            Assert.Equal(TreeConflictType.None, written[C].TreeConflict);
            Assert.Equal(TreeConflictType.LocallyChangedInRepositoryDeleted, written[B].TreeConflict);
            Assert.True(merger.HasConflicts);
        }
    }
}
