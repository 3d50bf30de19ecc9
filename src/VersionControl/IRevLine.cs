namespace Zenranix.Modeler.VersionControl
{
	/// <summary>
	/// A development line of a repository: the main line, a branch or another relative path.
	/// </summary>
	public interface IRevLine
	{
		RevLineType Type { get; }
		string BranchName { get; }
		string Caption { get; }
		string ShortCaption { get; }
		string RelativeUrl { get; }

		/// <summary>
		/// The icon of the kind of line (main line or branch).
		/// </summary>
		System.Drawing.Image GetIcon();
	}
}
