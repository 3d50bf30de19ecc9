/*
 * Application exception that carries just a message, with no details.
 */
using System;

namespace Zenranix.Modeler.Deployment.Cloud
{
  internal class CloudDeploymentException : ApplicationException
  {
    public CloudDeploymentException(string message)
      : base(message)
    {
    }
  }
}
