namespace Zenranix.Modeler.WindowsShell
{
    /// <summary>Which apps an App Store listing shows: the public ones, the company's private ones, or both.</summary>
    public enum PrivacyType
    {
        Unspecified,
        Public,
        Private,
        All
    }
}
