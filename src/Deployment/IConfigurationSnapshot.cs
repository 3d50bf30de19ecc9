/*
 * A snapshot that also reports whether the configuration changed.
 */
namespace Zenranix.Modeler.Deployment
{
    internal interface IConfigurationSnapshot : ISnapshot
    {
        bool ConfigurationChanged { get; }
    }
}
