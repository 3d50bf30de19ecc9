/*
 * Compares a base and a new version of a model unit and builds a flat list of document status
 * items: added, deleted, moved, and modified with per-property rows. The constructor indexes the
 * base objects by ID and records each base object's container. Run diffs the two units, groups the
 * diff items by object ID, then walks the new tree for adds, changes, moves and list reorderings,
 * and then the base tree for deletions. Both walks share a container stack, innermost first, which
 * GetFocusObject uses to find the nearest focus-object ancestor and the property path leading to
 * it. Changes below one focus object collect into a single Modified item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.MergeLib.ContentsAlgorithm.Diff;
using Zenranix.Modeler.Storage.Mpr;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage.Caches;
using Zenranix.Modeler.Utility;
using Wintellect.PowerCollections;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Texts;

namespace Zenranix.Modeler.VersionControl.Status
{
    public class StatusDiffer
    {
        private MprUnit baseUnit;
        private MprUnit newUnit;
        private Dictionary<Guid, MprObject> baseDict;
        /// <summary>
        /// Maps every base object ID to its container's ID; the root maps to its own ID.
        /// </summary>
        private Dictionary<Guid, Guid> baseContainment;
        private List<DocumentStatusItem> items;
        /// <summary>
        /// Filled by Run, so the Handle methods only work after Run has set it.
        /// </summary>
        private MultiDictionary<Guid, DiffItem> diffDict;

        public StatusDiffer(MprUnit baseUnit, MprUnit newUnit)
        {
            this.baseUnit = baseUnit;
            this.newUnit = newUnit;

            baseDict = baseUnit.Contents.CreateDictionary();
            baseContainment = CreateContainmentDictionary(baseUnit.Contents);
        }

        public List<DocumentStatusItem> Run()
        {
            items = new List<DocumentStatusItem>();

            List<DiffItem> diff = new Differ(this.baseUnit.Contents,
                this.newUnit.Contents).Diff();

            diffDict = diff.ToMultiDictionary(d => d.ID);

            // The root is passed its own ID as container so that it matches its entry in
            // baseContainment and is not reported as moved. The new tree is walked first so that
            // added rows already exist when HandleDelete looks for a row at the same path.
            HandleObjectInNew(newUnit.Contents, newUnit.Contents.ID, new List<MprObject>(), false);
            HandleObjectInBase(baseUnit.Contents, new List<MprObject>());

            return items;
        }

        private void HandleObjectInNew(MprObject newObj, Guid newContainerID, List<MprObject> containers, bool adding)
        {
            Guid objectID = newObj.ID;

            List<DiffItem> itemsForObject = diffDict[objectID].ToList();
            // An object whose only diff item is a CreateItem is new. Once an added object is
            // reported, adding stays true for its subtree so that created descendants are not
            // reported again. Existing objects moved under it still take the else branch.
            if (itemsForObject.Count == 1 && itemsForObject.First() is CreateItem)
            {
                if (!adding)
                {
                    HandleAdd(newObj, containers);
                    adding = true;
                }
            }
            else
            {
                if (baseContainment[objectID] != newContainerID)
                {
                    items.Add(new DocumentStatusItem(newObj, DocumentStatusKind.Moved, null));
                }

                MprObject baseObj = baseDict[objectID];
                if (itemsForObject.Any(d => d is ChangePrimitiveValueItem || d is ChangePrimitiveListItem))
                {
                    HandleChange(baseObj, newObj, containers);
                }

                // Runs for every existing object, whether or not its own primitive values changed.
                AddMovesForObjectListReordering(baseObj, newObj);
            }

            // containers acts as a stack with the direct parent at index 0, so it must be popped
            // again after the children are visited.
            containers.Insert(0, newObj);
            foreach (MprObject containee in newObj.GetContainedObjects())
            {
                HandleObjectInNew(containee, objectID, containers, adding);
            }
            containers.RemoveAt(0);
        }

        private void HandleObjectInBase(MprObject baseObj, List<MprObject> containers)
        {
            List<DiffItem> itemsForObject = diffDict[baseObj.ID].ToList();

            // A deleted object is reported once and its subtree is not visited, so deleted
            // descendants give no extra rows.
            if (itemsForObject.Count == 1 && itemsForObject.First() is DeleteItem)
            {
                HandleDelete(baseObj, containers);
            }
            else
            {
                containers.Insert(0, baseObj);
                foreach (MprObject containee in baseObj.GetContainedObjects())
                {
                    HandleObjectInBase(containee, containers);
                }
                containers.RemoveAt(0);
            }
        }

        private void HandleAdd(MprObject newObj, List<MprObject> containers)
        {
            List<string> path;
            MprObject focusObj = GetFocusObject(newObj, containers, out path);
            // A focus object that is itself new is reported as an added document. Anything below a
            // focus object becomes a row in that focus object's Modified item.
            if (newObj == focusObj)
            {
                items.Add(new DocumentStatusItem(newObj, DocumentStatusKind.Added, null));
            }
            else
            {
                string addedValue = newObj.GetSummary(false);
                if (newObj.Type == "Texts$Translation")
                {
                    addedValue = (string)newObj.GetValue("Text");
                }

                if(newObj.Type == "CustomWidgets$WidgetProperty")
                {
                    return;
                }

                DocumentStatusItem item = FindOrCreateModifiedItem(focusObj);

                // An added custom widget type shows as one fixed Version row instead of its
                // summary.
                if(newObj.Type == "CustomWidgets$CustomWidgetType")
                {
                    AddCustomWidgetTypeObjectStatusItem(item);
                    return;
                }

                item.ObjectStatusItems.Add(new ObjectStatusItem
                {
                    BaseValue = "<not present>",
                    NewValue = addedValue,
                    PropertyName = RenderPath(path)
                });
            }
        }

        private static void AddCustomWidgetTypeObjectStatusItem(DocumentStatusItem item)
        {
            item.ObjectStatusItems.Add(new ObjectStatusItem { PropertyName = "Version", BaseValue = "Previous", NewValue = "Updated" });
        }

        private void HandleChange(MprObject baseObj, MprObject newObj, List<MprObject> containers)
        {
            List<string> path;
            MprObject focusObj = GetFocusObject(newObj, containers, out path);
            DocumentStatusItem item = FindOrCreateModifiedItem(focusObj);

            // CreateObjectStatusItems is lazy and is evaluated here by AddRange.
            item.ObjectStatusItems.AddRange(CreateObjectStatusItems(baseObj, newObj, path));
        }

        private void HandleDelete(MprObject baseObj, List<MprObject> containers)
        {
            List<string> path;
            MprObject focusObj = GetFocusObject(baseObj, containers, out path);
            if (baseObj == focusObj)
            {
                items.Add(new DocumentStatusItem(baseObj, DocumentStatusKind.Deleted, null));
            }
            else {
                string deletedValue = baseObj.GetSummary(false);
                if (baseObj.Type == "Texts$Translation")
                {
                    deletedValue = (string)baseObj.GetValue("Text");
                }

                if(baseObj.Type == "CustomWidgets$WidgetProperty")
                {
                    return;
                }

                if(baseObj.Type == "CustomWidgets$CustomWidgetType")
                {
                    //do not show the deleted CustomWidgetType
                    //status item, since it will be replaced later by
                    //an updated version, which is shown.
                    return;
                }

                DocumentStatusItem item = FindOrCreateModifiedItem(focusObj);

                string propertyName = RenderPath(path);

                // An add at the same path was recorded during the earlier new-tree walk. Filling
                // in its BaseValue turns that add and this delete into one before-and-after row,
                // for example a replaced reference.
                ObjectStatusItem change = item.ObjectStatusItems.Find(i => i.PropertyName == propertyName);
                if (change == null)
                {
                    item.ObjectStatusItems.Add(new ObjectStatusItem
                    {
                        BaseValue = deletedValue,
                        NewValue = "<not present>",
                        PropertyName = propertyName
                    });
                }
                else {
                    change.BaseValue = deletedValue;
                }
            }
        }

        /// <summary>
        /// Keeps at most one Modified item per focus object ID, however many changes fall under it.
        /// </summary>
        private DocumentStatusItem FindOrCreateModifiedItem(MprObject focusObj)
        {
            DocumentStatusItem item = items.Find(i => i.Object.ID == focusObj.ID && i.NewStatus == DocumentStatusKind.Modified);
            if (item == null)
            {
                item = new DocumentStatusItem(focusObj, DocumentStatusKind.Modified, null);
                items.Add(item);
            }
            return item;
        }

        /// <summary>
        /// The path is built from the innermost step outward. If no ancestor is a focus object, the
        /// path is cleared and obj itself is returned, so callers then treat obj as the document.
        /// Registered plugins take precedence over the generic search.
        /// </summary>
        static public MprObject GetFocusObject(MprObject obj, List<MprObject> containers, out List<string> path)
        {
            path = new List<string>();
            if (IsFocusObject(obj))
            {
                return obj;
            }

            //Get status in another way if a plugins can handle this
            foreach (IStatusDifferPlugin plugin in PluginBase<StatusDifferPluginRegistry>.Instance.Plugins)
            {
                if (plugin.CanGetFocusObject(obj))
                {
                    return plugin.GetFocusObject(obj, containers, path);
                }
            }

            int i = 0;

            MprObject lowestObj = obj;
            string localizationPostfix = "";
            // A translation is named by the property of its parent that holds the text. The search
            // therefore starts one level up, at containers[0], and the language description is
            // appended only to that first segment, for example "Caption (<language description>)".
            if (obj.Type == "Texts$Translation")
            {
                string code = (string)obj.GetProperty("LanguageCode").Value;
                localizationPostfix = " (" + Language.FromCode(code).Description + ")";
                lowestObj = containers[0];
                i = 1;
            }

            for (; i < containers.Count; i++)
            {
                MprObject higherObj = containers[i];

                string higherProp = GetContainmentName(higherObj, lowestObj);
                if (higherProp != null)
                {
                    path.Add(higherProp + localizationPostfix);
                }

                localizationPostfix = "";

                if (IsFocusObject(higherObj))
                {
                    return higherObj;
                }

                lowestObj = higherObj;
            }
            path = new List<string>();
            return obj;
        }

        /// <summary>
        /// Reverses the inner-to-outer path so the outermost step comes first. For example,
        /// ["Caption", "Label1"] renders as "Label1 &gt; Caption".
        /// </summary>
        public static string RenderPath(IEnumerable<string> path)
        {
            return EnumerableUtil.Separated(path.Reverse(), " > ");
        }

        /// <summary>
        /// An item in an object list is named by its own summary. A widget object in a list is
        /// named by the list property and its 1-based position, so index 2 of Objects gives
        /// "Objects #3". A single reference is named by the de-camel-cased property name. Returns
        /// null when the container does not hold the containee, and the caller then adds no path
        /// segment.
        /// </summary>
        private static string GetContainmentName(MprObject container, MprObject containee)
        {
            foreach (MprProperty prop in container.Properties)
            {
                if (prop.IsList && !prop.IsPrimitive)
                {
                    IList<MprObject> listValue = prop.Value as IList<MprObject>;
                    int index = listValue.IndexOf(containee);
                    if (index >= 0)
                    {
                        return containee.Type == "CustomWidgets$WidgetObject" ? prop.Name + " #" + (index + 1) : containee.GetSummary(false);
                    }
                }
                else if (prop.Value == containee)
                {
                    return containee.Type == "CustomWidgets$WidgetObject" ? prop.Name : StringUtil.DeCamelCase(prop.Name, false);
                }
            }
            return null;
        }

        private static bool IsFocusObject(MprObject obj)
        {
            CachedType cachedType = Storage.Database.TypeCache.GetCachedType(obj.Type);
            return cachedType.CustomAttributes.Any(a => a is FocusObjectAttribute);
        }

        /// <summary>
        /// Filters both ID lists down to the IDs they share and then compares them position by
        /// position. For example, base [A,B,C] and new [B,A,D] reduce to new [B,A] and base [A,B].
        /// Both positions differ, so both B and A are reported as moved. An object removed from the
        /// middle therefore shifts nothing.
        /// </summary>
        private void AddMovesForObjectListReordering(MprObject baseObj, MprObject newObj)
        {
            foreach (MprProperty prop in newObj.Properties.Where(p => p.IsList && !p.IsPrimitive))
            {
                List<MprObject> listObj = (List<MprObject>)prop.Value;

                List<Guid> newIDs = listObj.ConvertAll(o => o.ID);
                List<Guid> baseIDs = baseObj.GetObjects(prop.Name).ConvertAll(o => o.ID);

                newIDs.RemoveAll(mi => !baseIDs.Exists(bi => bi == mi));
                baseIDs.RemoveAll(bi => !newIDs.Exists(mi => mi == bi));

                for (int i = 0; i < newIDs.Count; i++)
                {
                    if (newIDs[i] != baseIDs[i])
                    {
                        items.Add(new DocumentStatusItem(listObj.Find(o => o.ID == newIDs[i]), DocumentStatusKind.Moved, null));
                    }
                }
            }
        }

        private static IEnumerable<ObjectStatusItem> CreateObjectStatusItems(MprObject baseObj, MprObject newObj, IEnumerable<string> path)
        {
            MprObject propObj = baseObj ?? newObj;
            // Uses the base object's property set, or the new object's when there is no base
            // object. Only primitive properties count, and a row is kept only when the displayed
            // strings differ.
            IEnumerable<ObjectStatusItem> statusItems = propObj.Properties
                .Where(p => p.IsPrimitive)
                .Where(p => IncludeProperty(propObj, p))
                .Select(p => CreateObjectStatusItem(p, baseObj, newObj, path))
                .Where(r => r.BaseValue != r.NewValue);

            return statusItems;
        }

        public static bool IncludeProperty(MprObject obj, MprProperty property)
        {
            // The type pointer of these custom-widget objects is left out of the property rows.
            if (obj.Type == "CustomWidgets$WidgetObject" || obj.Type == "CustomWidgets$WidgetProperty" ||
                obj.Type == "CustomWidgets$WidgetValue")
            {
                if (property.Name == "TypePointer")
                {
                    return false;
                }
            }
            return true;
        }

        private static ObjectStatusItem CreateObjectStatusItem(MprProperty property, MprObject baseObj, MprObject newObj, IEnumerable<string> path)
        {
            string propertyName = property.Name;
            IEnumerable<string> localPath = GetLocalPath(path, baseObj, propertyName);

            return new ObjectStatusItem
            {
                PropertyName = RenderPath(localPath),
                BaseValue = ShowPropertyValue(baseObj, propertyName),
                NewValue = ShowPropertyValue(newObj, propertyName)
            };
        }

        /// <summary>
        /// Adds the property name as the innermost step, except for widget values and a
        /// translation's Text. For those, the path from GetFocusObject already names the value. The
        /// check uses the base object's type.
        /// </summary>
        public static IEnumerable<string> GetLocalPath(IEnumerable<string> path, MprObject obj, string propertyName)
        {
            List<string> list = path.ToList();
            if (obj.Type == "CustomWidgets$WidgetValue")
            {
                return list;
            }
            if (obj.Type == "Texts$Translation" && propertyName == "Text")
            {
                return list;
            }
            list.Insert(0, StringUtil.DeCamelCase(propertyName, false));
            return list;
        }

        private static string ShowPropertyValue(MprObject obj, string propertyName)
        {
            MprProperty prop = obj.GetProperty(propertyName);
            object value = prop.Value;
            if (!prop.IsList)
            {
                // A null value (an unset reference) shows as empty.
                return Convert.ToString(value);
            }
            // A list value is shown as its elements' strings, comma-separated.
            return EnumerableUtil.CommaSeparated(((List<object>)value).Select(v => v.ToString()));
        }

        private static Dictionary<Guid, Guid> CreateContainmentDictionary(MprObject obj)
        {
            Dictionary<Guid, Guid> dictionary = new Dictionary<Guid, Guid>();
            DoCreateContainmentDictionary(obj, obj.ID, dictionary);
            return dictionary;
        }

        private static void DoCreateContainmentDictionary(MprObject obj, Guid containerID, Dictionary<Guid, Guid> dictionary)
        {
            // Dictionary.Add throws if the same ID appears twice in the tree.
            dictionary.Add(obj.ID, containerID);
            foreach (MprObject containee in obj.GetContainedObjects())
            {
                DoCreateContainmentDictionary(containee, obj.ID, dictionary);
            }
        }
    }
}
