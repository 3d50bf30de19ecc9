using System.Drawing;

namespace Zenranix.Modeler.Utility.Images
{
    /// <summary>
    /// An object whose image depends on its own state (a custom module or microflow image) rather
    /// than only on its type. ImageRegistry asks it before the type registrations.
    /// </summary>
    public interface IDynamicImageProvider
    {
        Image Image { get; }
    }
}
