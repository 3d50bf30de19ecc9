/*
 * Merges the object trees of one unit three ways into a new tree. Each side is indexed into a
 * Side, which maps every object below the root to itself, to the (parent ID, property name) it
 * sits in, and to a cached serialized form of its subtree. Run first decides for each object of
 * mine or head whether it is kept and where. It then redirects placements whose parent is dropped,
 * groups the placements by parent property, and builds the result top down from mine's root,
 * merging primitive values and list orders per property. Conflicts are collected along the way and
 * read from Conflicts after Run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Storage.Mpr;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MergeLib.ContentsAlgorithm
{
    /// <summary>
    /// Three-way merge of the contents of one unit that both sides changed: starting from mine, the
    /// changes head made relative to base are taken over object by object (primitive values, lists,
    /// contained objects, moves, additions and deletions). Where both sides changed the same thing
    /// differently mine is kept and a contents conflict is recorded for the object.
    /// </summary>
    public class ContentsMerger
    {
        /// <summary>
        /// One version of the unit indexed by object ID; the root gets no entry in Locations, so
        /// its Location is null.
        /// </summary>
        private class Side
        {
            public readonly Dictionary<Guid, MprObject> Objects = new Dictionary<Guid, MprObject>();
            /// <summary>
            /// Parent object ID and property name under which each non-root object sits; moves are
            /// detected, and placements expressed, in these pairs.
            /// </summary>
            public readonly Dictionary<Guid, Tuple<Guid, string>> Locations = new Dictionary<Guid, Tuple<Guid, string>>();
            private readonly Dictionary<Guid, string> serialized = new Dictionary<Guid, string>();

            public Side(MprObject root)
            {
                if (root != null)
                    Add(root, null);
            }

            private void Add(MprObject obj, Tuple<Guid, string> location)
            {
                // Indexing recurses through every property that holds objects, so Objects covers
                // the whole tree; an ID met twice keeps the last object visited.
                Objects[obj.ID] = obj;
                if (location != null)
                    Locations[obj.ID] = location;
                foreach (var property in obj.Properties)
                {
                    foreach (var child in Children(property))
                        Add(child, Tuple.Create(obj.ID, property.Name));
                }
            }

            public MprObject Get(Guid id)
            {
                MprObject obj;
                return Objects.TryGetValue(id, out obj) ? obj : null;
            }

            public Tuple<Guid, string> Location(Guid id)
            {
                Tuple<Guid, string> location;
                return Locations.TryGetValue(id, out location) ? location : null;
            }

            /// <summary>
            /// The object with everything below it as stored, to compare subtrees.
            /// </summary>
            public string Serialized(Guid id)
            {
                string text;
                if (!serialized.TryGetValue(id, out text))
                {
                    // Computed once per ID and cached, because the same subtrees are compared
                    // repeatedly; Objects[id] throws for an ID this side lacks, so callers only
                    // ask for IDs present here.
                    text = MprFile.Serialize(Objects[id]);
                    serialized[id] = text;
                }
                return text;
            }
        }

        private readonly Side baseSide;
        private readonly Side headSide;
        private readonly Side mineSide;
        /// <summary>
        /// Where each kept object goes, keyed by object ID; an object with no entry is left out of
        /// the result.
        /// </summary>
        private readonly Dictionary<Guid, Tuple<Guid, string>> placements = new Dictionary<Guid, Tuple<Guid, string>>();
        /// <summary>
        /// The inverse of placements, filled at the end of Run: the kept objects per (parent ID,
        /// property name), which Build reads to fill each property.
        /// </summary>
        private readonly Dictionary<Tuple<Guid, string>, List<Guid>> placed = new Dictionary<Tuple<Guid, string>, List<Guid>>();
        private readonly List<ContentsConflictItem> conflicts = new List<ContentsConflictItem>();

        /// <summary>
        /// baseContents is null when both sides added the unit.
        /// </summary>
        public ContentsMerger(MprObject baseContents, MprObject headContents, MprObject mineContents)
        {
            baseSide = new Side(baseContents);
            headSide = new Side(headContents);
            mineSide = new Side(mineContents);
            // Mine's root becomes the root of the result, so mineContents must not be null even
            // when base is.
            Root = mineContents.ID;
        }

        private Guid Root { get; set; }

        public List<ContentsConflictItem> Conflicts
        {
            get { return conflicts; }
        }

        public MprObject Run()
        {
            // Objects only base has are not visited: something neither head nor mine has is never
            // placed.
            foreach (var id in mineSide.Objects.Keys.Union(headSide.Objects.Keys))
            {
                if (id != Root)
                    Decide(id);
            }
            // An object whose chosen place is inside a dropped object stays where the other side
            // has it.
            foreach (var id in placements.Keys.ToList())
            {
                // Checks one level only: the parent must have a placement or be the root, not be
                // reachable from the root.
                if (!IsKept(placements[id].Item1))
                {
                    // Mine's location is tried before head's; when neither parent is kept the
                    // placement stays, and Build, which starts at Root and follows placed, never
                    // reaches the object.
                    var other = new[] { mineSide.Location(id), headSide.Location(id) }.FirstOrDefault(l => l != null && IsKept(l.Item1));
                    if (other != null)
                        placements[id] = other;
                }
            }
            foreach (var pair in placements)
                placed.GetOrCreate(pair.Value, () => new List<Guid>()).Add(pair.Key);
            return Build(Root);
        }

        private bool IsKept(Guid id)
        {
            return id == Root || placements.ContainsKey(id);
        }

        /// <summary>
        /// Whether the object is in the result and where: both sides have it, one side added it,
        /// or one side removed it (which holds when the other side left it as it was).
        /// </summary>
        private void Decide(Guid id)
        {
            var b = baseSide.Get(id);
            var h = headSide.Get(id);
            var m = mineSide.Get(id);
            var baseLocation = baseSide.Location(id);
            if (h != null && m != null)
            {
                var headLocation = headSide.Location(id);
                var mineLocation = mineSide.Location(id);
                // Same rule as Choose, applied to locations: base in (P, "a"), head in (Q, "b"),
                // mine in (P, "a") takes head's place; with mine in (R, "c") instead, both moved
                // differently and mine's place wins with a Moved/Moved conflict.
                if (Equals(headLocation, baseLocation) || Equals(headLocation, mineLocation))
                    placements[id] = mineLocation;
                else if (Equals(mineLocation, baseLocation))
                    placements[id] = headLocation;
                else
                {
                    AddConflict(id, ModificationType.Moved, ModificationType.Moved);
                    placements[id] = mineLocation;
                }
            }
            else if (m != null)
            {
                // Without a base copy mine added it; with one, head deleted it, and "left as it
                // was" means the same location and the same serialized subtree.
                if (b == null)
                    placements[id] = mineSide.Location(id);
                else if (!IsUnchanged(mineSide, id))
                {
                    AddConflict(id, ModificationType.Deleted, ChangeOf(mineSide, id));
                    placements[id] = mineSide.Location(id);
                }
            }
            else
            {
                // Unlike the mine-only case, a deletion by mine always holds: a head change to the
                // object records a conflict but the object gets no placement.
                if (b == null)
                    placements[id] = headSide.Location(id);
                else if (!IsUnchanged(headSide, id))
                    AddConflict(id, ChangeOf(headSide, id), ModificationType.Deleted);
            }
        }

        private bool IsUnchanged(Side side, Guid id)
        {
            // Compares the whole serialized subtree, so a change anywhere below the object counts
            // as a change of the object itself.
            return baseSide.Get(id) != null && Equals(side.Location(id), baseSide.Location(id)) && side.Serialized(id) == baseSide.Serialized(id);
        }

        private ModificationType ChangeOf(Side side, Guid id)
        {
            // Only called where the object differs from base: an identical subtree means only its
            // location changed, so Moved is reported.
            return side.Serialized(id) == baseSide.Serialized(id) ? ModificationType.Moved : ModificationType.Modified;
        }

        private void AddConflict(Guid id, ModificationType head, ModificationType mine)
        {
            // Duplicates with the same object and both modification types are skipped, as Build
            // can report the same parent more than once.
            if (!conflicts.Any(c => c.ID == id && c.HeadModification == head && c.MineModification == mine))
                conflicts.Add(new ContentsConflictItem(id, head, mine));
        }

        private MprObject Build(Guid id)
        {
            var b = baseSide.Get(id);
            var h = headSide.Get(id);
            var m = mineSide.Get(id);
            // Mine's type wins when both sides have the object; Build only runs for Root and
            // placed objects, and mine or head has each of them.
            var result = new MprObject(id, (m ?? h).Type);
            // Names come from mine then head, so a property only base has is not carried into the
            // result.
            var names = (m != null ? m.Properties.Select(p => p.Name) : Enumerable.Empty<string>())
                .Concat(h != null ? h.Properties.Select(p => p.Name) : Enumerable.Empty<string>()).Distinct();
            foreach (var name in names)
            {
                var baseProperty = b == null ? null : b.GetProperty(name);
                var headProperty = h == null ? null : h.GetProperty(name);
                var mineProperty = m == null ? null : m.GetProperty(name);
                var properties = new[] { baseProperty, headProperty, mineProperty }.Where(p => p != null).ToList();
                bool isList = properties.Any(p => p.IsList);
                // A property holding no objects on any side and primitive on at least one is
                // merged as a value; an empty object property that is not primitive goes to
                // placement instead.
                if (properties.All(p => Children(p).Count == 0) && properties.Any(p => p.IsPrimitive))
                {
                    object value;
                    // When one side lacks the object the other side added it, so that side's value
                    // stands without a three-way choice.
                    if (h == null || m == null)
                        value = (mineProperty ?? headProperty).Value;
                    else
                        value = Choose(id, ValueOf(baseProperty), ValueOf(headProperty), ValueOf(mineProperty));
                    result.Properties.Add(new MprProperty(name, value, isList, true));
                    continue;
                }
                var here = Tuple.Create(id, name);
                List<Guid> candidates;
                if (!placed.TryGetValue(here, out candidates))
                    candidates = new List<Guid>();
                if (isList)
                {
                    // The three-way order is filtered to objects placed here, which drops items a
                    // side deleted that Order may put back from head's list.
                    var items = Order(Ids(baseProperty), Ids(headProperty), Ids(mineProperty)).Where(candidates.Contains).Distinct().ToList();
                    // Placed objects the order lacks, such as one whose place Run redirected to
                    // the other side's location, go after the ordered items.
                    items.AddRange(candidates.Except(items));
                    var list = items.Select(Build).Cast<object>().ToList();
                    result.Properties.Add(new MprProperty(name, list, true, list.Count == 0));
                }
                else
                {
                    // A single-object property can get several objects placed in it, for example
                    // when head and mine each set a different new child; that is a conflict on the
                    // parent.
                    if (candidates.Count > 1)
                        AddConflict(id, ModificationType.Modified, ModificationType.Modified);
                    var mineChild = Ids(mineProperty).FirstOrDefault(candidates.Contains);
                    // Mine's current child wins if it is placed here; otherwise the first placed
                    // one, or null when none is.
                    var chosen = mineChild != Guid.Empty ? mineChild : candidates.FirstOrDefault();
                    result.Properties.Add(new MprProperty(name, chosen == Guid.Empty ? null : Build(chosen), false, false));
                }
            }
            return result;
        }

        private object Choose(Guid id, object baseValue, object headValue, object mineValue)
        {
            // Three-way rule: base 1, head 2, mine 1 gives 2; base 1, head 1, mine 3 gives 3; base
            // 1, head 2, mine 3 keeps 3 and records a Modified/Modified conflict.
            if (ValueEquals(headValue, baseValue) || ValueEquals(headValue, mineValue))
                return mineValue;
            if (ValueEquals(mineValue, baseValue))
                return headValue;
            AddConflict(id, ModificationType.Modified, ModificationType.Modified);
            return mineValue;
        }

        private static object ValueOf(MprProperty property)
        {
            return property == null ? null : property.Value;
        }

        private static bool ValueEquals(object a, object b)
        {
            var listA = a as IList;
            var listB = b as IList;
            // Lists compare item by item in order, with a null list counting as empty, so null and
            // an empty list are equal.
            if (listA != null || listB != null)
            {
                return (listA == null ? Enumerable.Empty<object>() : listA.Cast<object>())
                    .SequenceEqual(listB == null ? Enumerable.Empty<object>() : listB.Cast<object>());
            }
            return Equals(a, b);
        }

        /// <summary>
        /// The order of a list of objects: the side that changed it, or when both did, mine with
        /// each item head added put after the item head has before it.
        /// </summary>
        private static List<Guid> Order(List<Guid> baseIds, List<Guid> headIds, List<Guid> mineIds)
        {
            if (headIds.SequenceEqual(baseIds))
                return mineIds;
            if (mineIds.SequenceEqual(baseIds))
                return headIds;
            var result = new List<Guid>(mineIds);
            for (int i = 0; i < headIds.Count; i++)
            {
                if (result.Contains(headIds[i]))
                    continue;
                int position = 0;
                for (int j = i - 1; j >= 0; j--)
                {
                    int index = result.IndexOf(headIds[j]);
                    if (index >= 0)
                    {
                        position = index + 1;
                        break;
                    }
                }
                // Each head item missing from the result goes right after the closest earlier head
                // item found there, or at the front: base [A,B], head [A,C,B], mine [B,A] gives
                // [B,A,C].
                result.Insert(position, headIds[i]);
            }
            return result;
        }

        private static List<Guid> Ids(MprProperty property)
        {
            return property == null ? new List<Guid>() : Children(property).Select(o => o.ID).ToList();
        }

        private static List<MprObject> Children(MprProperty property)
        {
            // Either a single object value or the object items of a list; any other value,
            // including a primitive, yields an empty list.
            var single = property.Value as MprObject;
            if (single != null)
                return new List<MprObject> { single };
            var list = property.Value as IList;
            return list == null ? new List<MprObject>() : list.OfType<MprObject>().ToList();
        }
    }
}
