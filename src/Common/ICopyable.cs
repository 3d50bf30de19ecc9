/*
 * A deletable object that can also produce a copy of itself.
 */
namespace Zenranix.Modeler.Common
{
    public interface ICopyable : IDeletable
    {
        ICopyable GetCopy();
    }
}
