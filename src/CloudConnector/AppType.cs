/*
 * Kinds of cloud app; GetApp parses them case-insensitively from JSON.
 */
namespace Zenranix.Modeler.CloudConnector
{
    public enum AppType
    {
        Licensed,
        Trial,
        Sandbox
    }
}
