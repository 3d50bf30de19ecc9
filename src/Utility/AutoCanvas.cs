using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// A scrollable, zoomable view on a model drawing. The model lives in its own coordinates;
    /// CanvasDimensions is the part of that plane that can be scrolled to, ViewPortPosition the
    /// model point shown at the top left of the view port and ZoomPercentage the scale. The Canvas*
    /// events pass the view port's events on with their positions in model coordinates, and
    /// CanvasPaint gets a Graphics that is already translated and scaled, so editors draw and
    /// hit-test in model coordinates only. Ctrl+wheel zooms, the wheel scrolls (Shift: sideways).
    /// </summary>
    public class AutoCanvas : UserControl
    {
        private const int MIN_ZOOM = 10;
        private const int MAX_ZOOM = 400;

        private readonly Canvas viewPort;
        private readonly HScrollBar hScrollBar;
        private readonly VScrollBar vScrollBar;
        private readonly Panel corner;
        private Rectangle canvasDimensions = Rectangle.Empty;
        private Point viewPortPosition = Point.Empty;
        private int zoomPercentage = 100;
        private bool updatingScrollBars;

        public event PaintEventHandler CanvasPaint;
        public event MouseEventHandler CanvasMouseDown;
        public event MouseEventHandler CanvasMouseMove;
        public event MouseEventHandler CanvasMouseUp;
        public event MouseEventHandler CanvasMouseDoubleClick;
        public event KeyEventHandler CanvasKeyDown;
        public event KeyPressEventHandler CanvasKeyPress;
        public event DragEventHandler CanvasDragOver;
        public event DragEventHandler CanvasDragDrop;
        /// <summary>
        /// Raised when the user changes the zoom on the canvas (Ctrl+wheel), not when
        /// ZoomPercentage is set.
        /// </summary>
        public event EventHandler CanvasZoom;

        public AutoCanvas()
        {
            viewPort = new Canvas { Dock = DockStyle.Fill, BackColor = Color.White };
            hScrollBar = new HScrollBar { Dock = DockStyle.Bottom };
            vScrollBar = new VScrollBar { Dock = DockStyle.Right };
            corner = new Panel { Width = vScrollBar.Width, Height = hScrollBar.Height };
            var bottom = new Panel { Dock = DockStyle.Bottom, Height = hScrollBar.Height };
            corner.Dock = DockStyle.Right;
            bottom.Controls.Add(hScrollBar);
            hScrollBar.Dock = DockStyle.Fill;
            bottom.Controls.Add(corner);
            Controls.Add(viewPort);
            Controls.Add(vScrollBar);
            Controls.Add(bottom);

            hScrollBar.Scroll += (s, e) => ScrollBarScrolled();
            vScrollBar.Scroll += (s, e) => ScrollBarScrolled();
            viewPort.Paint += viewPort_Paint;
            viewPort.MouseDown += (s, e) => Raise(CanvasMouseDown, e);
            viewPort.MouseMove += (s, e) => Raise(CanvasMouseMove, e);
            viewPort.MouseUp += (s, e) => Raise(CanvasMouseUp, e);
            viewPort.MouseDoubleClick += (s, e) => Raise(CanvasMouseDoubleClick, e);
            viewPort.MouseWheel += viewPort_MouseWheel;
            viewPort.KeyDown += (s, e) => { if (CanvasKeyDown != null) CanvasKeyDown(this, e); };
            viewPort.KeyPress += (s, e) => { if (CanvasKeyPress != null) CanvasKeyPress(this, e); };
            viewPort.DragOver += (s, e) => Raise(CanvasDragOver, e);
            viewPort.DragDrop += (s, e) => Raise(CanvasDragDrop, e);
            viewPort.Resize += (s, e) => UpdateScrollBars();
        }

        public Canvas ViewPort
        {
            get { return viewPort; }
        }

        public override bool AllowDrop
        {
            get { return base.AllowDrop; }
            set
            {
                base.AllowDrop = value;
                viewPort.AllowDrop = value;
            }
        }

        public override Color BackColor
        {
            get { return base.BackColor; }
            set
            {
                base.BackColor = value;
                if (corner != null)
                {
                    corner.BackColor = value;
                }
            }
        }

        public int ZoomPercentage
        {
            get { return zoomPercentage; }
            set
            {
                int zoom = Math.Max(MIN_ZOOM, Math.Min(MAX_ZOOM, value));
                if (zoom == zoomPercentage)
                {
                    return;
                }
                // The model point in the middle of the view stays in the middle.
                Point middle = ViewPortMiddle;
                zoomPercentage = zoom;
                CenterOn(middle);
            }
        }

        /// <summary>
        /// The model area that can be scrolled to.
        /// </summary>
        public Rectangle CanvasDimensions
        {
            get { return canvasDimensions; }
        }

        /// <summary>
        /// The model point at the top left of the view port.
        /// </summary>
        public Point ViewPortPosition
        {
            get { return viewPortPosition; }
            set
            {
                viewPortPosition = Clamp(value);
                UpdateScrollBars();
                viewPort.Invalidate();
            }
        }

        private Size ViewPortModelSize
        {
            get { return new Size(UnZoom(viewPort.ClientSize.Width), UnZoom(viewPort.ClientSize.Height)); }
        }

        private Point ViewPortMiddle
        {
            get
            {
                Size size = ViewPortModelSize;
                return new Point(viewPortPosition.X + size.Width / 2, viewPortPosition.Y + size.Height / 2);
            }
        }

        /// <summary>
        /// Sets the scrollable area to the bounds of the given model rectangles with the margin
        /// around them (the origin always included). With retainViewPort the area also keeps the
        /// part now in view, so the view does not jump while the user edits.
        /// </summary>
        public void DetermineCanvasDimensions(IEnumerable<Rectangle> rectangles, int margin, bool retainViewPort)
        {
            Rectangle bounds = Rectangle.Empty;
            bool any = false;
            foreach (Rectangle rectangle in rectangles)
            {
                bounds = any ? Rectangle.Union(bounds, rectangle) : rectangle;
                any = true;
            }
            bounds = any ? Rectangle.Union(bounds, new Rectangle(0, 0, 1, 1)) : new Rectangle(0, 0, 1, 1);
            bounds.Inflate(margin, margin);
            if (retainViewPort)
            {
                bounds = Rectangle.Union(bounds, new Rectangle(viewPortPosition, ViewPortModelSize));
            }
            canvasDimensions = bounds;
            viewPortPosition = Clamp(viewPortPosition);
            UpdateScrollBars();
            viewPort.Invalidate();
        }

        /// <summary>
        /// Scrolls the least needed to bring the model rectangle into view.
        /// </summary>
        public void EnsureVisible(Rectangle rectangle)
        {
            Size size = ViewPortModelSize;
            int x = viewPortPosition.X;
            int y = viewPortPosition.Y;
            if (rectangle.Right > x + size.Width)
            {
                x = rectangle.Right - size.Width;
            }
            if (rectangle.Left < x)
            {
                x = rectangle.Left;
            }
            if (rectangle.Bottom > y + size.Height)
            {
                y = rectangle.Bottom - size.Height;
            }
            if (rectangle.Top < y)
            {
                y = rectangle.Top;
            }
            ViewPortPosition = new Point(x, y);
        }

        /// <summary>
        /// Scrolls the model point to the middle of the view port, as far as the canvas allows.
        /// </summary>
        public void CenterOn(Point point)
        {
            Size size = ViewPortModelSize;
            ViewPortPosition = new Point(point.X - size.Width / 2, point.Y - size.Height / 2);
        }

        /// <summary>
        /// Shows the menu at a model point.
        /// </summary>
        public void ShowContextMenu(ContextMenuStrip menu, Point location)
        {
            menu.Show(viewPort, ModelToViewPort(location));
        }

        public Point ModelToViewPort(Point point)
        {
            return new Point(Zoom(point.X - viewPortPosition.X), Zoom(point.Y - viewPortPosition.Y));
        }

        public Point ViewPortToModel(Point point)
        {
            return new Point(UnZoom(point.X) + viewPortPosition.X, UnZoom(point.Y) + viewPortPosition.Y);
        }

        private int Zoom(int length)
        {
            return (int)Math.Round(length * zoomPercentage / 100.0);
        }

        private int UnZoom(int length)
        {
            return (int)Math.Round(length * 100.0 / zoomPercentage);
        }

        /// <summary>
        /// Keeps the view port inside the canvas; a canvas smaller than the view port is shown from
        /// its top left.
        /// </summary>
        private Point Clamp(Point position)
        {
            Size size = ViewPortModelSize;
            int x = Math.Max(canvasDimensions.Left, Math.Min(position.X, canvasDimensions.Right - size.Width));
            int y = Math.Max(canvasDimensions.Top, Math.Min(position.Y, canvasDimensions.Bottom - size.Height));
            return new Point(x, y);
        }

        private void UpdateScrollBars()
        {
            updatingScrollBars = true;
            try
            {
                Size size = ViewPortModelSize;
                SetScrollBar(hScrollBar, canvasDimensions.Left, canvasDimensions.Right, size.Width, viewPortPosition.X);
                SetScrollBar(vScrollBar, canvasDimensions.Top, canvasDimensions.Bottom, size.Height, viewPortPosition.Y);
            }
            finally
            {
                updatingScrollBars = false;
            }
        }

        private static void SetScrollBar(ScrollBar scrollBar, int minimum, int maximum, int page, int value)
        {
            page = Math.Max(1, page);
            scrollBar.Enabled = maximum - minimum > page;
            scrollBar.Minimum = minimum;
            scrollBar.Maximum = Math.Max(minimum, maximum);
            scrollBar.LargeChange = Math.Min(page, Math.Max(1, maximum - minimum));
            scrollBar.SmallChange = Math.Max(1, page / 10);
            scrollBar.Value = Math.Max(scrollBar.Minimum, Math.Min(value, scrollBar.Maximum));
        }

        private void ScrollBarScrolled()
        {
            if (updatingScrollBars)
            {
                return;
            }
            viewPortPosition = Clamp(new Point(hScrollBar.Value, vScrollBar.Value));
            viewPort.Invalidate();
        }

        private void viewPort_Paint(object sender, PaintEventArgs e)
        {
            if (CanvasPaint == null)
            {
                return;
            }
            Graphics g = e.Graphics;
            float scale = zoomPercentage / 100f;
            g.ScaleTransform(scale, scale);
            g.TranslateTransform(-viewPortPosition.X, -viewPortPosition.Y);
            Point topLeft = ViewPortToModel(e.ClipRectangle.Location);
            Point bottomRight = ViewPortToModel(new Point(e.ClipRectangle.Right, e.ClipRectangle.Bottom));
            var clip = Rectangle.FromLTRB(topLeft.X - 1, topLeft.Y - 1, bottomRight.X + 1, bottomRight.Y + 1);
            CanvasPaint(this, new PaintEventArgs(g, clip));
        }

        private void viewPort_MouseWheel(object sender, MouseEventArgs e)
        {
            if ((ModifierKeys & Keys.Control) != 0)
            {
                int step = zoomPercentage >= 100 ? 25 : 10;
                int zoom = Math.Max(MIN_ZOOM, Math.Min(MAX_ZOOM, zoomPercentage + (e.Delta > 0 ? step : -step)));
                if (zoom != zoomPercentage)
                {
                    // The model point under the mouse stays under the mouse.
                    Point model = ViewPortToModel(e.Location);
                    zoomPercentage = zoom;
                    ViewPortPosition = new Point(model.X - UnZoom(e.X), model.Y - UnZoom(e.Y));
                    if (CanvasZoom != null)
                    {
                        CanvasZoom(this, EventArgs.Empty);
                    }
                }
                return;
            }
            int distance = -e.Delta * Math.Max(1, UnZoom(viewPort.ClientSize.Height) / 10) / 120;
            ViewPortPosition = (ModifierKeys & Keys.Shift) != 0
                ? new Point(viewPortPosition.X + distance, viewPortPosition.Y)
                : new Point(viewPortPosition.X, viewPortPosition.Y + distance);
        }

        private void Raise(MouseEventHandler handler, MouseEventArgs e)
        {
            if (handler != null)
            {
                Point model = ViewPortToModel(e.Location);
                handler(this, new MouseEventArgs(e.Button, e.Clicks, model.X, model.Y, e.Delta));
            }
        }

        private void Raise(DragEventHandler handler, DragEventArgs e)
        {
            if (handler == null)
            {
                return;
            }
            // Drag positions come in screen coordinates.
            Point model = ViewPortToModel(viewPort.PointToClient(new Point(e.X, e.Y)));
            var args = new DragEventArgs(e.Data, e.KeyState, model.X, model.Y, e.AllowedEffect, e.Effect);
            handler(this, args);
            e.Effect = args.Effect;
        }
    }
}
