/*
 * Status row reporting that the project was converted between Modeler versions. It appears as
 * Modified under the project's own ID and type, with empty name and module. Its details text is
 * built from the two version strings passed to the constructor.
 */
using System;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Core;

namespace Zenranix.Modeler.VersionControl.Status
{
	public class ProjectConversionItem : ProjectStatusItem
	{
		private readonly IProject project;
		private readonly string baseVersion;
		private readonly string modelerVersion;

		public ProjectConversionItem(IProject project, string baseVersion, string modelerVersion)
		{
			this.project = project;
			this.baseVersion = baseVersion;
			this.modelerVersion = modelerVersion;
		}

		public override ProjectStatusKind Status { get { return ProjectStatusKind.Modified; } }

		/// <summary>
		/// The ID comes from casting the project to IStorageObject.
		/// </summary>
		public override Guid UnitID { get { return ((IStorageObject)project).ID; } }

		public override Type UnitType { get { return typeof (Project); } }

		public override string UnitName { get { return ""; } }

		public override string ItemText { get { return "Project"; } }

		public override string ModuleName { get { return ""; } }

		/// <summary>
		/// Both version strings are inserted as given, with no formatting.
		/// </summary>
		public override string Details { get { return "The project was converted from Modeler version " + baseVersion + " to " + modelerVersion + "."; } }
	}

}
