/*
 * Walks every object in the root's tree, including the root, and fails with a message naming each
 * pair of objects that share an ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Storage
{
    public static partial class StorageUtil
    {
        /// <summary>
        /// Fails when two objects in the root's tree have the same ID; the message names them.
        /// </summary>
        public static Result CheckForDuplicateGuids(IStorageObject root)
        {
            // Keeps the first object seen with each ID, so every later object with that ID is
            // reported against that first one.
            var seen = new Dictionary<Guid, IStorageObject>();
            var duplicates = new List<string>();
            ForEachStorageObjectDo<IStorageObject>(root, obj =>
            {
                IStorageObject other;
                if (seen.TryGetValue(obj.ID, out other))
                    duplicates.Add(string.Format("{0} and {1} share the ID {2}", other.DebuggerDisplay, obj.DebuggerDisplay, obj.ID));
                else
                    seen.Add(obj.ID, obj);
            });
            if (duplicates.Count == 0)
                return Result.Success();
            // Only the first five pairs are named; with six or more pairs the list ends in ";
            // ...".
            return Result.Failure("Duplicate IDs: " + string.Join("; ", duplicates.Take(5)) + (duplicates.Count > 5 ? "; ..." : "") + ".");
        }
    }
}
