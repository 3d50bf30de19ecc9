namespace Zenranix.Modeler.Utility.Property
{
    /// <summary>
    /// An object shown in the Properties dock. Every property change runs in a transaction:
    /// BeforeCommit can refuse the change (and so roll it back), AfterCommit runs once it is in.
    /// </summary>
    public interface IPropertiesObject
    {
        bool BeforeCommit();

        void AfterCommit();
    }
}
