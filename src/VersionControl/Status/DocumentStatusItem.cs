/*
 * Holds one version-control status row for a model object. It stores the object, its head, mine
 * and new status kinds, and an icon and summary text captured at construction. It also keeps a
 * growable list of per-property detail rows. The public constructors fill either the new status or
 * the head/mine pair and leave the rest as None. Equality and hashing look only at the three
 * statuses and the object's ID.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Zenranix.Modeler.Storage.Mpr;

namespace Zenranix.Modeler.VersionControl.Status
{
	public class DocumentStatusItem
	{
		public DocumentStatusItem(MprObject obj, DocumentStatusKind newStatus, IEnumerable<ObjectStatusItem> objectStatusItems = null)
			: this(obj, DocumentStatusKind.None, DocumentStatusKind.None, newStatus, objectStatusItems)
		{
		}

		public DocumentStatusItem(MprObject obj, DocumentStatusKind headStatus, DocumentStatusKind mineStatus, IEnumerable<ObjectStatusItem> objectStatusItems = null)
			: this(obj, headStatus, mineStatus, DocumentStatusKind.None, objectStatusItems)
		{
		}

		/// <summary>
		/// obj must be non-null because its icon and summary are read here. The detail rows are
		/// copied into a fresh list, and callers may keep appending to it later.
		/// </summary>
		private DocumentStatusItem(MprObject obj, DocumentStatusKind headStatus, DocumentStatusKind mineStatus, DocumentStatusKind newStatus, IEnumerable<ObjectStatusItem> objectStatusItems)
		{
			Object = obj;
			HeadStatus = headStatus;
			MineStatus = mineStatus;
			NewStatus = newStatus;
			ElementIcon = RevUtil.GetIcon(obj);
			ElementText = obj.GetSummary(false);
			ObjectStatusItems = new List<ObjectStatusItem>();
			if (objectStatusItems != null)
				ObjectStatusItems.AddRange(objectStatusItems);
		}

		public MprObject Object { get; private set; }
		public DocumentStatusKind HeadStatus { get; private set; }
		public DocumentStatusKind MineStatus { get; private set; }
		public DocumentStatusKind NewStatus { get; private set; }
		public Image ElementIcon { get; private set; }
		public string ElementText { get; private set; }
		public List<ObjectStatusItem> ObjectStatusItems { get; private set; }
		/// <summary>
		/// Status icons are looked up on every get rather than stored.
		/// </summary>
		public Image HeadStatusIcon { get { return RevUtil.GetIcon(HeadStatus); } }
		public Image MineStatusIcon { get { return RevUtil.GetIcon(MineStatus); } }
		public Image NewStatusIcon { get { return RevUtil.GetIcon(NewStatus); } }

		#region Equals

		public bool Equals(DocumentStatusItem other)
		{
			if (ReferenceEquals(null, other))
				return false;
			if (ReferenceEquals(this, other))
				return true;
			// Detail rows, icon and text are not compared, so two items for the same object ID
			// with equal statuses are equal even when built from different instances.
			return Equals(other.HeadStatus, HeadStatus) && Equals(other.MineStatus, MineStatus) && Equals(other.NewStatus, NewStatus) && Equals(other.Object.ID, Object.ID);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj))
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			// The exact type check means an instance of a subclass never equals a
			// DocumentStatusItem.
			if (obj.GetType() != typeof (DocumentStatusItem))
				return false;
			return Equals((DocumentStatusItem) obj);
		}

		public override int GetHashCode()
		{
			// This mixes the same four fields that Equals compares, so equal items hash alike.
			// unchecked lets the multiplication by 397 wrap on overflow instead of throwing.
			unchecked
			{
				int result = HeadStatus.GetHashCode();
				result = (result * 397) ^ MineStatus.GetHashCode();
				result = (result * 397) ^ NewStatus.GetHashCode();
				result = (result * 397) ^ Object.ID.GetHashCode();
				return result;
			}
		}

		#endregion
	}
}
