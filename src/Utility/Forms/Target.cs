namespace Zenranix.Modeler.Utility.Forms
{
    /// <summary>
    /// What a field stands for when it is shown outside its form (for instance in the properties
    /// view), and where its validation messages go.
    /// </summary>
    public enum Target
    {
        End,
        Behavior,
        String,
        ShowMessagesInTooltip
    }
}
