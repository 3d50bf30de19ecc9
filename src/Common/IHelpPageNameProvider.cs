/*
 * Supplies a help page name and help label texts, each of which may be null as annotated.
 */
namespace Zenranix.Modeler.Common
{
    using Zenranix.Modeler.Utility;

    public interface IHelpPageNameProvider
    {
        [CanBeNullAttribute] string HelpPageName { get; }
        [CanBeNullAttribute] string HelpLabelText { get; }
        [CanBeNullAttribute] string AdminHelpLabelText { get; }
    }
}
