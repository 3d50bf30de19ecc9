using System.Windows.Forms;

namespace Zenranix.Modeler.Utility.Gui
{
    /// <summary>
    /// A picture box that paints double-buffered, so that images redrawn often do not flicker.
    /// </summary>
    public class DoubleBufferedPictureBox : PictureBox
    {
        public DoubleBufferedPictureBox()
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }
    }
}
