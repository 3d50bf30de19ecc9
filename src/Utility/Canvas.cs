using System.Windows.Forms;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// The drawing surface inside an AutoCanvas: a double-buffered control that takes the focus
    /// when clicked and gets the arrow keys, so the editor drawing on it can handle them. The
    /// AutoCanvas paints it and passes its mouse and key events on in model coordinates.
    /// </summary>
    public class Canvas : Control
    {
        public Canvas()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint
                | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            TabStop = true;
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            base.OnMouseDown(e);
        }
    }
}
