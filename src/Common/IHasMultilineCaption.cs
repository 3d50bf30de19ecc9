/*
 * Internal contract for objects that have a Caption string that can be read and set.
 */
namespace Zenranix.Modeler.Common
{
    internal interface IHasMultilineCaption
    {
        string Caption { get; set; }
    }
}
