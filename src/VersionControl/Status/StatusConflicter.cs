/*
 * Turns the contents conflicts recorded on a merged "mine" unit into status rows for display. It
 * first walks the base tree depth-first, then walks the head tree for objects created on both
 * sides. For each conflicting object it either emits a row for the object itself or attaches
 * property rows to the row of its focus object (as chosen by StatusDiffer). Property rows carry
 * each side's value as text, and only modified sides that differ from base are kept. All lookups
 * across versions go through ID-keyed dictionaries built in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Storage.Mpr;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.VersionControl.Status
{
	public class StatusConflicter
	{
		private readonly MprUnit baseUnit;
		/// <summary>
		/// ID-keyed lookups of every object in each unit, built once so a conflict can find an
		/// object's counterpart in another version.
		/// </summary>
		private readonly Dictionary<Guid, MprObject> baseDict;
		private readonly MprUnit headUnit;
		private readonly Dictionary<Guid, MprObject> headDict;
		private readonly Dictionary<Guid, MprObject> mineDict;
		/// <summary>
		/// Conflicts recorded on mine, matched to objects by ID.
		/// </summary>
		private readonly List<ContentsConflictItem> allConflicts;
		private List<DocumentStatusItem> items;

		public StatusConflicter(MprUnit baseUnit, MprUnit headUnit, MprUnit mineUnit)
		{
			this.baseUnit = baseUnit;
			this.baseDict = baseUnit.Contents.CreateDictionary();
			this.headUnit = headUnit;
			this.headDict = headUnit.Contents.CreateDictionary();
			this.mineDict = mineUnit.Contents.CreateDictionary();
			this.allConflicts = mineUnit.ContentsConflicts;
		}

		public List<DocumentStatusItem> Run()
		{
			// Resetting here makes each Run rebuild the list from scratch. The base walk runs
			// first, so the head walk can reuse rows it created through FindOrCreateItem.
			items = new List<DocumentStatusItem>();
			HandleObjectInBase(baseUnit.Contents, new List<MprObject>());
			HandleCommonCreates(headUnit.Contents, new List<MprObject>());
			return items;
		}

		private void HandleObjectInBase(MprObject baseObj, List<MprObject> containers)
		{
			HandleBaseConflicts(baseObj, containers);
			// containers holds the ancestor chain with the nearest container at index 0. Removing
			// it after the children restores the chain for the next sibling.
			containers.Insert(0, baseObj);
			foreach (MprObject childBaseObj in baseObj.GetContainedObjects())
			{
				HandleObjectInBase(childBaseObj, containers);
			}
			containers.RemoveAt(0);
		}

		private void HandleBaseConflicts(MprObject baseObj, List<MprObject> containers)
		{
			Guid id = baseObj.ID;
			// An object can have several conflict entries, and each one becomes its own row or set
			// of detail rows.
			var conflicts = allConflicts.FindAll(c => c.ID == id);
			if (conflicts.Count == 0)
				return;

			List<string> path;
			MprObject focusObj = StatusDiffer.GetFocusObject(baseObj, containers, out path);
			MprObject headObj = headDict.GetOrDefault(id);
			MprObject mineObj = mineDict.GetOrDefault(id);
			foreach (ContentsConflictItem conflictItem in conflicts)
			{
				// An object that is its own focus gets a row with the conflict's head and mine
				// statuses. Otherwise its property changes are added to the focus object's row.
				if (baseObj == focusObj)
				{
					DocumentStatusItem documentStatusItem = new DocumentStatusItem(
						baseObj,
						GetStatus(conflictItem.HeadModification),
						GetStatus(conflictItem.MineModification),
						CreateObjectStatusItems(conflictItem, baseObj, headObj, mineObj, path));
					items.Add(documentStatusItem);
				}
				else
				{
					MprObject headFocusObj = headDict.GetOrDefault(focusObj.ID);
					MprObject mineFocusObj = mineDict.GetOrDefault(focusObj.ID);
					// The focus row's statuses only record whether the focus object still exists
					// on each side. If it is missing from a side's dictionary that side gets
					// Deleted, and if present it gets Used.
					DocumentStatusItem documentStatusItem = FindOrCreateItem(focusObj, headFocusObj == null, mineFocusObj == null);
					documentStatusItem.ObjectStatusItems.AddRange(CreateObjectStatusItems(conflictItem, baseObj, headObj, mineObj, path));
				}
			}
		}

		private void HandleCommonCreates(MprObject headObj, List<MprObject> containers)
		{
			HandleCommonCreateConflicts(headObj, containers);
			containers.Insert(0, headObj);
			foreach (MprObject childHeadObj in headObj.GetContainedObjects())
			{
				HandleCommonCreates(childHeadObj, containers);
			}
			containers.RemoveAt(0);
		}

		private void HandleCommonCreateConflicts(MprObject headObj, List<MprObject> containers)
		{
			// Objects in base were handled by the base walk. Only objects absent from base but
			// present in both head and mine, that is, created on both sides, are handled here.
			if (baseDict.ContainsKey(headObj.ID))
				return;
			if (!mineDict.ContainsKey(headObj.ID))
				return;

			var conflicts = allConflicts.FindAll(c => c.ID == headObj.ID);
			if (conflicts.Count == 0)
				return;

			List<string> path;
			MprObject focusObj = StatusDiffer.GetFocusObject(headObj, containers, out path);
			MprObject mineObj = mineDict.GetOrDefault(headObj.ID);
			foreach (ContentsConflictItem conflictItem in conflicts)
			{
				if (headObj == focusObj)
				{
					DocumentStatusItem documentStatusItem = new DocumentStatusItem(
						headObj,
						GetStatus(conflictItem.HeadModification),
						GetStatus(conflictItem.MineModification),
						CreateObjectStatusItems(conflictItem, null, headObj, mineObj, path));

					items.Add(documentStatusItem);
				}
				else
				{
					MprObject headFocusObj = headDict.GetOrDefault(focusObj.ID);
					MprObject mineFocusObj = mineDict.GetOrDefault(focusObj.ID);
					DocumentStatusItem documentStatusItem = FindOrCreateItem(focusObj, headFocusObj == null, mineFocusObj == null);
					documentStatusItem.ObjectStatusItems.AddRange(CreateObjectStatusItems(conflictItem, null, headObj, mineObj, path));
				}
			}
		}

		private DocumentStatusItem FindOrCreateItem(MprObject focusObj, bool headObjDeleted, bool mineObjDeleted)
		{
			// The focus object may already be in the list if one of its descendants is also in conflict
			DocumentStatusKind headStatus = headObjDeleted ? DocumentStatusKind.Deleted : DocumentStatusKind.Used;
			DocumentStatusKind mineStatus = mineObjDeleted ? DocumentStatusKind.Deleted : DocumentStatusKind.Used;
			// Matching on both statuses as well as ID means one focus object can get separate rows
			// when its existence differs between conflicts.
			DocumentStatusItem documentStatusItem = items.Find(i => i.Object.ID == focusObj.ID && i.HeadStatus == headStatus && i.MineStatus == mineStatus);
			if (documentStatusItem == null)
			{
				documentStatusItem = new DocumentStatusItem(focusObj, headStatus, mineStatus);
				items.Add(documentStatusItem);
			}
			return documentStatusItem;
		}

		private static DocumentStatusKind GetStatus(ModificationType modificationType)
		{
			switch (modificationType)
			{
				case ModificationType.Modified:
					return DocumentStatusKind.Modified;
				case ModificationType.Moved:
					return DocumentStatusKind.Moved;
				case ModificationType.Deleted:
					return DocumentStatusKind.Deleted;
				case ModificationType.Used:
					return DocumentStatusKind.Used;
				// Any other modification type maps to None.
				default:
					return DocumentStatusKind.None;
			}
		}

		private static IEnumerable<ObjectStatusItem> CreateObjectStatusItems(ContentsConflictItem item, MprObject baseObj, MprObject headObj, MprObject mineObj, IEnumerable<string> path)
		{
			// Only a side marked Modified contributes values; a moved, deleted or used side is
			// treated as absent. With neither side modified there are no rows.
			if (item.HeadModification != ModificationType.Modified)
				headObj = null;
			if (item.MineModification != ModificationType.Modified)
				mineObj = null;
			if (headObj == null && mineObj == null)
				return Enumerable.Empty<ObjectStatusItem>();

			MprObject obj = baseObj ?? headObj ?? mineObj;
			// Properties come from the first non-null of base, head and mine, which is head for
			// common creates. The query is lazy and runs when the caller copies it. A row is kept
			// only when a modified side's text differs from base's.
			var objectStatusItems = obj.Properties
				.Where(p => obj.Type != "Texts$Translation" || p.Name != "LanguageCode")
				.Where(p => IncludeProperty(obj, p))
				.Select(p => CreateObjectStatusItem(p.Name, baseObj, headObj, mineObj, path))
				.Where(r => (headObj != null && r.BaseValue != r.HeadValue) || (mineObj != null && r.BaseValue != r.MineValue));
			return objectStatusItems;
		}

		private static bool IncludeProperty(MprObject mprObject, MprProperty mprProperty)
		{
			if (!StatusDiffer.IncludeProperty(mprObject, mprProperty))
				return false;

			// Widget object property lists are excluded in addition to StatusDiffer's own filter.
			if (mprObject.Type == "CustomWidgets$WidgetObject" && mprProperty.Name == "Properties")
				return false;

			return true;
		}

		private static ObjectStatusItem CreateObjectStatusItem(string propertyName, MprObject baseObj, MprObject headObj, MprObject mineObj, IEnumerable<string> path)
		{
			// The numbering is shared by the three columns of one property so the same object gets
			// the same number in each. For example, base list [A, B] renders "1. A", "2. B". Head
			// list [B, C] then continues from 3, so it renders "2. B", "3. C".
			Dictionary<Guid, int> objectNrs = new Dictionary<Guid, int>();
			MprObject obj = baseObj ?? headObj ?? mineObj;
			if (obj.Type == "CustomWidgets$CustomWidget" && propertyName == "Type")
				// Custom widget: Type property is a reference -> we want to show versions instead.
				return CreateCustomWidgetTypeObjectStatusItem(baseObj, headObj, mineObj);

			ObjectStatusItem importResultsItem = new ObjectStatusItem
				{
					PropertyName = StatusDiffer.RenderPath(StatusDiffer.GetLocalPath(path, obj, propertyName)),
					BaseValue = ShowPropertyValue(baseObj, propertyName, objectNrs),
					HeadValue = ShowPropertyValue(headObj, propertyName, objectNrs),
					MineValue = ShowPropertyValue(mineObj, propertyName, objectNrs)
				};
			return importResultsItem;
		}

		private static ObjectStatusItem CreateCustomWidgetTypeObjectStatusItem(MprObject baseObj, MprObject headObj, MprObject mineObj)
		{
			// Compares the IDs of the referenced widget types. Base always shows Previous, and a
			// side shows Updated when its type ID differs from base's.
			MprObject baseWidgetType = (MprObject) baseObj.GetProperty("Type").Value;
			MprObject headWidgetType = (MprObject) headObj.GetProperty("Type").Value;
			MprObject mineWidgetType = (MprObject) mineObj.GetProperty("Type").Value;
			bool headVersionUpdated = baseWidgetType.ID != headWidgetType.ID;
			bool mineVersionUpdated = baseWidgetType.ID != mineWidgetType.ID;
			ObjectStatusItem importResultsItem = new ObjectStatusItem
				{
					PropertyName = "Version",
					BaseValue = "Previous",
					HeadValue = headVersionUpdated ? "Updated" : "Previous",
					MineValue = mineVersionUpdated ? "Updated" : "Previous"
				};
			return importResultsItem;
		}

		private static string ShowPropertyValue(MprObject obj, string propertyName, Dictionary<Guid, int> objectNrs)
		{
			if (obj == null)
				return "<not present>";
			MprProperty mprProperty = obj.GetProperty(propertyName);
			object value = mprProperty.Value;
			// Primitive lists are joined with commas, and single primitives go through
			// Convert.ToString.
			if (mprProperty.IsPrimitive)
				return mprProperty.IsList
					? ((List<object>) value).Select(v => v.ToString()).CommaSeparated()
					: Convert.ToString(value);
			return mprProperty.IsList
				? ShowObjectListValue((List<MprObject>) value, objectNrs)
				: ShowObjectValue((MprObject) value);
		}

		private static string ShowObjectListValue(IEnumerable<MprObject> objects, Dictionary<Guid, int> objectNrs)
		{
			var statusList = new List<string>();
			// Numbering resumes after the highest number already given for this property, so
			// objects seen in an earlier column keep their number.
			int nextNr = objectNrs.Count == 0 ? 1 : objectNrs.Values.Max() + 1;
			foreach (MprObject obj in objects)
			{
				var objNr = objectNrs.GetOrCreate(obj.ID, () => nextNr++);
				statusList.Add(objNr + ". " + ShowObjectValue(obj));
			}
			return statusList.NewlineSeparated();
		}

		private static string ShowObjectValue(MprObject obj)
		{
			if (obj == null)
				return "<not present>";
			// A translation shows its Text value instead of the generic summary.
			if (obj.Type == "Texts$Translation")
				return (string) obj.GetValue("Text");
			return obj.GetSummary(false);
		}
	}
}
