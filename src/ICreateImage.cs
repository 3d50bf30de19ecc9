/*
 * Anything that can render itself into a System.Drawing image.
 */
namespace Zenranix.Modeler {
    using System.Drawing;

    public interface ICreateImage
    {
        Image CreateImage();
    }
}
