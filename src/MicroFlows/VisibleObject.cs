/*
 * Base for anything drawn on a microflow canvas: it stores a middle point and a size as undo-aware
 * values and derives the bounding rectangle from them. Both setters go through UndoManager.PropDo,
 * so every change is recorded as an undoable property edit. GetRectangle, SetRectangle and
 * Contains all go through the virtual GetMiddlePoint and SetMiddlePoint pair, so a subclass can
 * reinterpret the stored point, for example as relative to a container. Subclasses supply the
 * outline path, connection points, default size and deletion rules.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MicroFlows
{
    public abstract class VisibleObject<TContainer> : DocumentObject<TContainer>, IVisibleObject 
        where TContainer : class, IDocumentObject
    {
        private const int MINIMUM_SIZE = 20;

        /// <summary>
        /// Held in UndoAware wrappers and stored as model properties, so undo restores the previous
        /// point and size.
        /// </summary>
        private readonly UndoAware<Point> relativeMiddlePoint;
        private readonly UndoAware<Size> size;

        protected VisibleObject(TContainer container, Point middlePoint, Size size)
            : base(container)
        {
            relativeMiddlePoint = new UndoAware<Point>(this, middlePoint);
            this.size = new UndoAware<Size>(this, size);
        }

        [ModelProperty("RelativeMiddlePoint", RetentionType.StoreAndKeepReference)]
        [Browsable(false)]
        public Point RelativeMiddlePoint
        {
            get { return relativeMiddlePoint.Value; }
            set { UndoManager.PropDo(this, "position", () => relativeMiddlePoint.Value = value); }
        }
        
        [ModelProperty("Size", RetentionType.StoreAndKeepReference)]        
        [Browsable(false)]
        public Size Size
        {
            get { return size.Value; }
            set
            {
                UndoManager.PropDo(this, "size", () =>
                {
                    // The size is reset rather than clamped: any dimension under 20 replaces the
                    // whole size with DefaultSize, so (15,80) becomes DefaultSize, not (20,80).
                    if (value.Width < MINIMUM_SIZE || value.Height < MINIMUM_SIZE)
                        size.Value = DefaultSize; 
                    else 
                        size.Value = value;
                }
                );
            }
        }
	
        internal abstract bool IsResizable { get; }
        internal abstract bool IsMovable { get;  }
        internal abstract Size DefaultSize { get; }

        internal abstract GraphicsPath GetPath(Rectangle rect);
        internal abstract void DragDraw(Graphics g, Size offset, Pen pen);
        internal abstract Size DefaultBezierVector(int connIndex); 
        internal abstract List<Point> GetConnectionPoints();
        internal abstract List<Point> GetConnectionPoints(Rectangle rect);

        public virtual Point GetMiddlePoint()
        {
            // The base returns the stored point as-is; MicroFlowObject overrides this to add the
            // container's location.
            return this.RelativeMiddlePoint;
        }

        internal virtual void SetMiddlePoint(Point point)
        {
            this.RelativeMiddlePoint = point;
        }

        public Rectangle GetRectangle()
        {
            Point middlePoint = GetMiddlePoint();
            return Util.GetRectangle(middlePoint, Size);
        }

        public Rectangle GetRectangle(Size offset)
        {
            // Returns the same rectangle shifted by offset; the stored position is not changed.
            Rectangle rect = GetRectangle();
            rect.Location += offset;
            return rect;
        }

        public void SetRectangle(Rectangle rect)
        {
            // Only the middle point moves to the centre of rect; its size is ignored, so Size
            // stays unchanged.
            SetMiddlePoint(Util.GetMiddlePoint(rect));
        }

        internal virtual bool Contains(Point point)
        {
            return GetRectangle().Contains(point);
        }

        public abstract void Delete();
        public abstract bool CanBeDeleted();
    }
}
