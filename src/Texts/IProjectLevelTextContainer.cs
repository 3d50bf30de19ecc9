using System.Drawing;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Texts
{
    /// <summary>
    /// Objects that can be in a Library/ram file
    /// </summary>
    public interface IProjectLevelTextContainer : IStorageUnit, INamedObject
    {
        /// <summary>
        /// Image used to show the container.
        /// </summary>
        Image Image { get; }
    }
}
