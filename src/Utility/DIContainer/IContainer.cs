namespace Zenranix.Modeler.Utility.DIContainer
{
    /// <summary>
    /// Gives the service registered for a type.
    /// </summary>
    public interface IContainer
    {
        T Resolve<T>();
    }
}
