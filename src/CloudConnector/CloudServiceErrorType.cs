namespace Zenranix.Modeler.CloudConnector
{
    public enum CloudServiceErrorType
    {
        /// <summary>The cloud refused the user's credentials.</summary>
        Authentication,
        /// <summary>The cloud refused the request; ErrorCode tells why.</summary>
        Client,
        /// <summary>The cloud failed, or could not be reached.</summary>
        Server
    }
}
