/*
 * Factory for INewProjectConfiguration objects; each plug-in also carries a float Weight.
 */
namespace Zenranix.Modeler.Main.NewProject
{
	public interface INewProjectConfigurationPlugin
	{
		float Weight { get; }

		INewProjectConfiguration CreateConfiguration();
	}
}
