/*
 * Deployment exception that carries a message, an optional details text and an error type, all
 * fixed at construction.
 */
using System;

namespace Zenranix.Modeler.Deployment
{
  /// <summary>
  /// Exception thrown when a error occurs during an (application) deployment process.
  /// </summary>
  public class DeploymentException : ApplicationException
  {
    public DeploymentException(string message, string details = "", DeploymentErrorType errorType = DeploymentErrorType.Default)
      : base(message)
    {
      Details = details;
      ErrorType = errorType;
    }

    public string Details { get; private set; }

    public DeploymentErrorType ErrorType { get; private set; }

    /// <summary>
    /// Completes the message with a gerund phrase; for example, the phase "compiling" gives "An
    /// error occurred while compiling."
    /// </summary>
    public static DeploymentException PhaseException(string phase, string details = "")
    {
      return new DeploymentException(String.Format("An error occurred while {0}.", phase), details);
    }
  }
}
