/*
 * Lets a view hand out the IIdentifiable object behind it.
 */
namespace Zenranix.Modeler.Common
{
    public interface IIdentifiableView
    {
        IIdentifiable GetIdentifiable();
    }
}
