namespace Zenranix.Modeler.Projects
{
	/// <summary>
	/// A switch for the duration of a bulk project update: while DoNotUpdate is set, the property
	/// grid is not refreshed on every change (the connector and documentation panels still are).
	/// </summary>
	public static class ProjectUpdateHeks
	{
		public static bool DoNotUpdate { get; set; }
	}
}
