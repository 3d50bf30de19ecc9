using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Tests.Canvas
{
    public class AutoCanvasTests
    {
        /// <summary>
        /// A click on the view port reaches the editor in model coordinates: view port position
        /// plus the pixel offset divided by the zoom.
        /// </summary>
        [Fact]
        public void MouseEventsArriveInModelCoordinates()
        {
            using (var form = new Form { ClientSize = new Size(400, 300) })
            {
                var canvas = new AutoCanvas { Dock = DockStyle.Fill };
                form.Controls.Add(canvas);
                form.Show();
                canvas.DetermineCanvasDimensions(new[] { new Rectangle(0, 0, 2000, 2000) }, 100, false);
                canvas.ZoomPercentage = 200;
                canvas.ViewPortPosition = new Point(300, 400);
                Point received = Point.Empty;
                canvas.CanvasMouseDown += (s, e) => received = e.Location;

                typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(canvas.ViewPort, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 100, 50, 0) });

                Assert.Equal(new Point(350, 425), received);
                Assert.Equal(new Point(100, 50), canvas.ModelToViewPort(received));
            }
        }

        /// <summary>
        /// The view port stays inside the canvas: scrolling past the content's bounds plus margin
        /// stops at the edge, and EnsureVisible scrolls just enough to show a rectangle.
        /// </summary>
        [Fact]
        public void ViewPortIsKeptInsideTheCanvas()
        {
            using (var form = new Form { ClientSize = new Size(400, 300) })
            {
                var canvas = new AutoCanvas { Dock = DockStyle.Fill };
                form.Controls.Add(canvas);
                form.Show();
                canvas.DetermineCanvasDimensions(new[] { new Rectangle(0, 0, 1000, 1000) }, 100, false);
                Assert.Equal(Rectangle.FromLTRB(-100, -100, 1100, 1100), canvas.CanvasDimensions);

                canvas.ViewPortPosition = new Point(-500, -500);
                Assert.Equal(new Point(-100, -100), canvas.ViewPortPosition);

                Size view = canvas.ViewPort.ClientSize;
                canvas.EnsureVisible(new Rectangle(800, 900, 50, 50));
                Assert.Equal(new Point(850 - view.Width, 950 - view.Height), canvas.ViewPortPosition);
            }
        }
    }
}
