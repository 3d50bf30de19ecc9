/*
 * Lists the deployment modes and the deployment error types. Clean and Default are their zero
 * values.
 */
namespace Zenranix.Modeler.Deployment
{
	public enum DeploymentMode
	{
		Clean,
		Deploy,
		Run,
		Package
	}

	public enum DeploymentErrorType
	{
		Default,
		ErrorsInProject
	}
}
