namespace Zenranix.Modeler.Utility.CommandLine
{
    /// <summary>
    /// An option that the program accepts on its command line.
    /// </summary>
    public interface IOptionDefinition
    {
        /// <summary>
        /// The name after the dashes, for example "enable-dev-mode".
        /// </summary>
        string Name { get; }

        string Description { get; }

        bool TakesValue { get; }

        /// <summary>
        /// Left out of the usage text.
        /// </summary>
        bool IsHidden { get; }
    }
}
