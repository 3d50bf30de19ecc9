/*
 * Contract with a single Postprocess step that takes no arguments and returns nothing.
 */
namespace Zenranix.Modeler.Projects
{
    public interface IPostprocess
    {
        void Postprocess();
    }
}
