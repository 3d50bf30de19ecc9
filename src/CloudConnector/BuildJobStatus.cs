/*
 * Build job states, parsed case-insensitively from the job's "status" field.
 */
namespace Zenranix.Modeler.CloudConnector
{
    public enum BuildJobStatus
    {
        Queued,
        Running,
        Finished,
        Failed
    }
}
