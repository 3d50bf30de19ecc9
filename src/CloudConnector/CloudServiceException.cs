using System;

namespace Zenranix.Modeler.CloudConnector
{
    public class CloudServiceException : Exception
    {
        public CloudServiceException(CloudServiceErrorType errorType, string errorCode, string message, Exception innerException = null)
            : base(message, innerException)
        {
            ErrorType = errorType;
            ErrorCode = errorCode;
        }

        public CloudServiceErrorType ErrorType { get; private set; }

        /// <summary>The cloud's error code, such as ERR_APP_DOES_NOT_EXIST; null when it sent none.</summary>
        public string ErrorCode { get; private set; }
    }
}
