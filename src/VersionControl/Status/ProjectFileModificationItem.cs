/*
 * Status row for a project file that changed on disk without any model changes. It reports
 * Modified with the project type and fixed texts.
 */
using System;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Core;

namespace Zenranix.Modeler.VersionControl.Status
{
	public class ProjectFileModificationItem : ProjectStatusItem
	{
		public override ProjectStatusKind Status { get { return ProjectStatusKind.Modified; } }

		/// <summary>
		/// Guid.Empty, because this row is not tied to any stored object.
		/// </summary>
		public override Guid UnitID { get { return Guid.Empty; } }

		public override Type UnitType { get { return typeof(Project); } }

		public override string UnitName { get { return ""; } }

		public override string ItemText { get { return "Project file"; } }

		public override string ModuleName { get { return ""; } }

		public override string Details { get { return "The project file is modified even though there are no model changes. This can happen because of the file format used for Modeler projects."; } }
	}
}
