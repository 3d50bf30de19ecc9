using System;

namespace Zenranix.Modeler.Utility.Progress
{
    /// <summary>
    /// Thrown to the caller of a progress run when a step failed; InnerException is the step's error.
    /// </summary>
    public class ProgressException : Exception
    {
        public ProgressException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
