/*
 * Tests Differ at two levels: between the unit tables of two project files, and between two object
 * trees. Small helpers build the units, unit tables and objects, so each test fixes only the ids,
 * containers, hashes and values it compares. The last test saves one project twice, with changes
 * made in between. It loads both unit tables with MprLoader and diffs them. It then passes both
 * revisions of one changed unit to StatusDiffer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.MergeLib.ContentsAlgorithm.Diff;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Storage.Mpr;
using Zenranix.Modeler.Tests.Model;
using Zenranix.Modeler.VersionControl.Status;

namespace Zenranix.Modeler.Tests.Storage
{
    public class DifferTests
    {
        /// <summary>
        /// Static ids are shared by every test in the class. Each name gives the role its unit
        /// plays in the first test. Project is both a unit and the container of the others.
        /// </summary>
        private static readonly Guid Project = Guid.NewGuid(), Kept = Guid.NewGuid(), Moved = Guid.NewGuid(), Changed = Guid.NewGuid(), Gone = Guid.NewGuid(), New = Guid.NewGuid();

        /// <summary>
        /// Only id, container and hash vary; the unit type and the conflict state stay fixed. So
        /// any difference Differ finds comes from place or hash.
        /// </summary>
        private static MprUnit Unit(Guid id, Guid container, string hash)
        {
            return new MprUnit(id, container, "Documents", hash, null, TreeConflictType.None, null);
        }

        private static MprInfo Info(params MprUnit[] units)
        {
            // ToDictionary keys the table by UnitID and throws if two units share an id.
            return new MprInfo(units.ToDictionary(u => u.UnitID));
        }

        [Fact]
        public void UnitsAreComparedByPlaceAndHash()
        {
            // Base and mine differ per unit as follows: Kept matches, Moved goes from Project to
            // Kept, Changed goes from hash "c" to "c2", Gone is dropped and New appears.
            var baseMpr = Info(Unit(Project, Project, "p"), Unit(Kept, Project, "k"), Unit(Moved, Project, "m"), Unit(Changed, Project, "c"), Unit(Gone, Project, "g"));
            var mineMpr = Info(Unit(Project, Project, "p"), Unit(Kept, Project, "k"), Unit(Moved, Kept, "m"), Unit(Changed, Project, "c2"), Unit(New, Project, "n"));

            // Each diff becomes a "Type:UnitID" string, sorted, so the check does not depend on
            // the order Differ returns them in.
            var diffs = new Differ(baseMpr, mineMpr).Diff().Select(d => d.Type + ":" + d.UnitID).OrderBy(s => s).ToList();

            // Project and Kept are identical in both tables, so they are expected to give no
            // entry.
            var expected = new[] { "Added:" + New, "Deleted:" + Gone, "Modified:" + Changed, "Moved:" + Moved }.OrderBy(s => s).ToList();
            Assert.Equal(expected, diffs);
        }

        /// <summary>
        /// Every object gets the same type name, so only ids and property values tell the objects
        /// apart.
        /// </summary>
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
            // Compared with the base tree, renamed changes its Name from "b" to "B" and reorders
            // Tags from x,y to y,x. Removed is replaced by added, and same is left as it is.
            var newTree = Obj(root, new MprProperty("Items", new List<object>
            {
                Obj(same, new MprProperty("Name", "a", false, true)),
                Obj(renamed, new MprProperty("Name", "B", false, true), new MprProperty("Tags", new List<object> { "y", "x" }, true, true)),
                Obj(added)
            }, true, false));

            var diffs = new Differ(baseTree, newTree).Diff();

            // Four items: a value change and a list change for renamed, one create and one delete.
            // So neither the unchanged object nor the root may yield an item, and a reordered list
            // counts as a change.
            Assert.Equal(4, diffs.Count);
            Assert.IsType<ChangePrimitiveValueItem>(diffs.Single(d => d.ID == renamed && d is ChangePrimitiveValueItem));
            Assert.IsType<ChangePrimitiveListItem>(diffs.Single(d => d.ID == renamed && d is ChangePrimitiveListItem));
            Assert.IsType<CreateItem>(diffs.Single(d => d.ID == added));
            Assert.IsType<DeleteItem>(diffs.Single(d => d.ID == removed));
        }
    
        /// <summary>
        /// A project of the program's model classes saved as the base revision, changed and saved
        /// again, compared as version control compares a working copy with its base: the units by
        /// RevStatusCache (Differ over the two files' units), the changed document by StatusDiffer
        /// (Differ over the unit's objects).
        /// </summary>
        [Fact]
        public void ChangesOfASavedProjectAreFoundPerUnitAndPerObject()
        {
            // The fixture is started before any model class is built.
            ModelerCoreFixture.Start();
            // GetTempFileName creates both files empty; the finally block deletes them even when
            // an assertion fails.
            string basePath = Path.GetTempFileName(), minePath = Path.GetTempFileName();
            try
            {
                var project = new Project();
                var module = new Module(project, "Sales");
                project.AddModule(module, false, false);
                var customer = new Entity(module.DomainModel, "Customer");
                module.DomainModel.AddEntity(customer);
                var name = new Attr(customer, "Name", AttributeType.String);
                name.Length = 100;
                customer.AddAttribute(name);
                var unchanged = new Microflow(module, "ACT_Unchanged");
                module.AddDocument(unchanged, false, false);
                // The base revision is written before the changes. Later edits touch the same
                // in-memory objects, so both files share the same ids.
                Database.Create(basePath, project, null);

                // The longer attribute and the new entity both sit in the domain model unit. The
                // new microflow becomes a unit of its own.
                name.Length = 200;
                module.DomainModel.AddEntity(new Entity(module.DomainModel, "Invoice"));
                var added = new Microflow(module, "ACT_New");
                module.AddDocument(added, false, false);
                Database.Create(minePath, project, null);

                var unitDiffs = new Differ(MprLoader.LoadMpr(basePath, null, false), MprLoader.LoadMpr(minePath, null, false)).Diff();
                // With the project and module units filtered out, exactly two units are expected:
                // the domain model, Modified once for both changes, and the new microflow, Added.
                Assert.Equal(new[] { "Added:" + added.ID, "Modified:" + module.DomainModel.ID }.OrderBy(d => d),
                    unitDiffs.Where(d => d.UnitID != project.ID && d.UnitID != module.ID).Select(d => d.Type + ":" + d.UnitID).OrderBy(d => d));
                Assert.DoesNotContain(unitDiffs, d => d.UnitID == unchanged.ID);

                // Both revisions of the domain model unit are loaded by id. Single then requires
                // exactly one Added item (the Invoice entity) and one Modified item (the Name
                // attribute).
                var items = new StatusDiffer(MprLoader.LoadUnit(basePath, module.DomainModel.ID), MprLoader.LoadUnit(minePath, module.DomainModel.ID)).Run();
                var addedEntity = items.Single(i => i.NewStatus == DocumentStatusKind.Added);
                Assert.Equal("Invoice", addedEntity.Object.GetValue("Name"));
                var changedAttribute = items.Single(i => i.NewStatus == DocumentStatusKind.Modified);
                Assert.Equal(name.ID, changedAttribute.Object.ID);
                var change = changedAttribute.ObjectStatusItems.Single();
                Assert.Equal("Length", change.PropertyName);
                // Base and new values come back as text, so the lengths 100 and 200 are compared
                // as "100" and "200".
                Assert.Equal("100", change.BaseValue);
                Assert.Equal("200", change.NewValue);
            }
            finally
            {
                File.Delete(basePath);
                File.Delete(minePath);
            }
        }
    }
}
