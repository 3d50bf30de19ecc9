/*
 * Deployment exception with a fixed Java compilation message and optional details.
 */
namespace Zenranix.Modeler.Deployment
{
  class CompileJavaException : DeploymentException
  {
    public CompileJavaException(string details = "")
      : base("An error occurred while compiling Java actions", details)
    {
    }
  }
}
