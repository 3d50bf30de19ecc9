using System;
using System.Diagnostics;
using System.Windows.Forms;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.VersionControl
{
	/// <summary>
	/// Base type for version-control repositories. The debugger shows each instance by its Caption.
	/// </summary>
	[DebuggerDisplay("RevRepository {Caption}")]
    public abstract class RevRepository
	{
		/// <summary>
		/// Repository type.
		/// </summary>
		public abstract RevRepositoryType Type { get; }

        /// <summary>
        /// Gets the remote URI for this repository.
        /// </summary>
        public abstract string RootUrl { get; }

        /// <summary>
        /// The caption to show in the project explorer UI.
        /// </summary>
        public abstract string Caption { get; }

		/// <summary>
		/// Project Name.
		/// </summary>
		public abstract string ProjectName { get; }
	}
}
