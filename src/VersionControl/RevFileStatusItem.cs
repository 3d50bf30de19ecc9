/*
 * An immutable pair of a change status and a project-relative path, with value equality over both
 * fields. Because of that equality, Distinct in the changes-on-disk list treats two entries with
 * the same status and path as one.
 */
using System;
using Zenranix.Modeler.VersionControl.Status;

namespace Zenranix.Modeler.VersionControl
{
	public class RevFileStatusItem
	{
		public ProjectStatusKind Status { get; private set; }
		public string RelativePath { get; private set; }

		public RevFileStatusItem(ProjectStatusKind status, String relativePath)
		{
			Status = status;
			RelativePath = relativePath;
		}

		public bool Equals(RevFileStatusItem other)
		{
			if (ReferenceEquals(null, other))
				return false;
			if (ReferenceEquals(this, other))
				return true;

			return Equals(other.Status, Status) && Equals(other.RelativePath, RelativePath);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// Exact type match, so a subclass instance never equals a RevFileStatusItem.
			if (obj.GetType() != typeof (RevFileStatusItem)) return false;

			return Equals((RevFileStatusItem) obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// unchecked lets the status hash times 397 wrap on overflow before being XORed
				// with the path hash.
				return (Status.GetHashCode()*397) ^ RelativePath.GetHashCode();
			}
		}
	}
}
