/*
 * Deployment phases from Init to AfterPackage, each carrying a Description text.
 */
using System.ComponentModel;

namespace Zenranix.Modeler.Deployment
{
	/// <summary>
	/// Declaration order gives the values 0 to 6. Init is 0, Build is 4 and AfterPackage is 6, so
	/// numeric comparisons follow this sequence.
	/// </summary>
	public enum DeploymentPhase
	{
		[Description("Initialize")]
		Init,
		[Description("Check prerequisites")]
		CheckPrerequisites,
		[Description("Clean deployment directory")]
		Clean,
		[Description("Prepare deployment")]
		BeforeBuild,
		[Description("Build deployment structure")]
		Build,
		[Description("Create deployment package")]
		Package,
		[Description("Finalize deployment package")]
		AfterPackage
	}
}
