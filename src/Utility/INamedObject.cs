namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// An object that has a name.
    /// </summary>
    public interface INamedObject
    {
        string Name { get; }
    }
}
