/*
 * Single entry point for acting on command-line options.
 */
namespace Zenranix.Modeler.WindowsGui.CommandLine
{
    public interface ICommandLineHandler
    {
        void HandleCommandLineOptions();
    }
}
