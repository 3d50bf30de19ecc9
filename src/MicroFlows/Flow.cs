/*
 * Models a connection between two microflow objects, each end given by an object, a connection
 * index on it and a bezier control vector, all held in undo-aware fields. Public setters go
 * through UndoManager.PropDo, and SetOrigin and SetDestination group object, index and vector into
 * one undo step. Drawing flows from the internal Draw, which works out each end's point and
 * vector, down to the virtual Draw. There, subclass flags choose between curve or straight line
 * and arrow or plain line. Hit testing, distance and midpoint treat the flow as a cubic bezier
 * from origin to destination. Most members dereference Origin and Destination, so both must be set
 * first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MicroFlows.Flows.Splits;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.ArrowRenderer;
using ArrowRenderer = Zenranix.Modeler.Utility.ArrowRenderer.ArrowRenderer;
using Distance = Zenranix.Modeler.Utility.Distance;

namespace Zenranix.Modeler.MicroFlows
{
	[FocusObject]
	[DefaultProperty("Caption")]
	[ModelClass("Microflows", "Flow")]
	public abstract class Flow : DocumentObject<MicroflowBase>, IDeletable, IContextMenu
	{
		/// <summary>
		/// Added on each side of the caption, so the label's width and height each grow by twice
		/// this value.
		/// </summary>
		private const int LABEL_TEXT_PADDING = 2;

		[Browsable(false)]
		internal abstract bool IsCurved { get; }

		[Browsable(false)]
		protected abstract bool IsDirectional { get; }

		/// <summary>
		/// GetPen overwrites the width and colour of whichever pen these return.
		/// </summary>
		protected abstract Pen NormalPen { get; }
		protected abstract Pen SelectedPen { get; }

		internal abstract Brush ArrowHeadBrush { get; }

		internal abstract bool ClosedArrowHead { get; }

		/// <summary>
		/// These fields wrap the endpoint state. The public properties change them through
		/// UndoManager.PropDo, while ResetBezierVectors writes their Value directly.
		/// </summary>
		private readonly UndoAware<MicroFlowObject> origin;
		private readonly UndoAware<MicroFlowObject> destination;
		private readonly UndoAware<int> originConnectionIndex;
		private readonly UndoAware<int> destinationConnectionIndex;
		private readonly UndoAware<Size> destinationBezierVector;
		private readonly UndoAware<Size> originBezierVector;

		private static readonly Font captionFont = new Font("Verdana", 8.0f);
		private static readonly Pen linePen = new Pen(Brushes.Black);

		public abstract void Check(Problems problems);

		public abstract void CollectUsages(Usages usages);
		public abstract void Delete();
		public abstract bool CanBeDeleted();

		/// <summary>
		/// Both bezier vectors start out empty, and the drawing code reads an empty vector as "use
		/// the object's default".
		/// </summary>
		protected Flow(MicroflowBase container, MicroFlowObject origin, int originConnIndex, MicroFlowObject destination, int destinationConnIndex)
			: base(container)
		{
			this.origin = new UndoAware<MicroFlowObject>(this, origin);
			originConnectionIndex = new UndoAware<int>(this, originConnIndex);
			destinationConnectionIndex = new UndoAware<int>(this, destinationConnIndex);
			this.destination = new UndoAware<MicroFlowObject>(this, destination);
			originBezierVector = new UndoAware<Size>(this, Size.Empty);
			destinationBezierVector = new UndoAware<Size>(this, Size.Empty);
		}

		/// <summary>
		/// The flow starts with null endpoints and index 0, so they must be assigned before any
		/// drawing, hit testing or bezier reset.
		/// </summary>
		[UsedImplicitly]
		protected Flow(MicroflowBase container)
			: this(container, null, 0, null, 0)
		{
		}

		[Browsable(false)]
		[ModelProperty("OriginPointer", StorageType = StorageType.Guid)]
		public MicroFlowObject Origin
		{
			get { return origin.Value; }
			set { UndoManager.PropDo(this, "origin", () => origin.Value = value); }
		}

		[Browsable(false)]
		[ModelProperty("DestinationPointer", StorageType = StorageType.Guid)]
		public MicroFlowObject Destination
		{
			get { return destination.Value; }
			set { UndoManager.PropDo(this, "destination", () => destination.Value = value); }
		}

		[Browsable(false)]
		[ModelProperty("OriginConnectionIndex")]
		public int OriginConnectionIndex
		{
			get { return originConnectionIndex.Value; }
			set { UndoManager.PropDo(this, "origin connection", () => originConnectionIndex.Value = value); }
		}

		[Browsable(false)]
		[ModelProperty("DestinationConnectionIndex")]
		public int DestinationConnectionIndex
		{
			get { return destinationConnectionIndex.Value; }
			set { UndoManager.PropDo(this, "destination connection", () => destinationConnectionIndex.Value = value); }
		}

		[Browsable(false)]
		[ModelProperty("OriginBezierVector")]
		public Size OriginBezierVector
		{
			get { return originBezierVector.Value; }
			set { UndoManager.PropDo(this, "origin bezier point", () => originBezierVector.Value = value); }
		}

		[Browsable(false)]
		[ModelProperty("DestinationBezierVector")]
		public Size DestinationBezierVector
		{
			get { return destinationBezierVector.Value; }
			set { UndoManager.PropDo(this, "destination bezier point", () => destinationBezierVector.Value = value); }
		}

		public virtual void OnDoubleClick()
		{
		}

		/// <summary>
		/// Both objects are dereferenced, so neither may be null. The flow is valid only if the
		/// origin accepts it as outgoing and the destination accepts it as incoming.
		/// </summary>
		private Result IsValid(MicroFlowObject _origin, MicroFlowObject _destination)
		{
			if (_origin.AcceptsOutgoingFlow(this) && _destination.AcceptsIncomingFlow(this))
				return Result.Success();

			return Result.Failure("Flow is not accepted by origin or destination.");
		}

		public virtual Result IsValid()
		{
			return IsValid(Origin, Destination);
		}

		public virtual Result HasNoWarnings()
		{
			return Result.Success();
		}

		/// <summary>
		/// Centres a white, black-framed box on the point. Example: a caption measuring 40×12 gives
		/// a 44×16 box whose top-left corner is at (x−22, y−8), and the text is drawn 2 units
		/// inside it.
		/// </summary>
		protected static void DrawLabel(Graphics g, Point point, string caption)
		{
			SizeF size = g.MeasureString(caption, captionFont);
			int labelWidth = (int) size.Width + LABEL_TEXT_PADDING*2;
			int labelHeight = (int) size.Height + LABEL_TEXT_PADDING*2;
			var labelRect = new Rectangle(point.X - (labelWidth/2), point.Y - (labelHeight/2),
				labelWidth, labelHeight);
			g.FillRectangle(Brushes.White, labelRect);
			g.DrawRectangle(linePen, labelRect);
			g.DrawString(caption, captionFont, Brushes.Black, labelRect.X + LABEL_TEXT_PADDING, labelRect.Y + LABEL_TEXT_PADDING);
		}

		/// <summary>
		/// The casts truncate toward zero and do not round.
		/// </summary>
		private static Point ToPoint(PointF pointF)
		{
			return new Point((int) pointF.X, (int) pointF.Y);
		}

		#region Draw and helper methods

		/// <summary>
		/// Needs Origin and Destination set, because the reset asks each of them for a default
		/// vector.
		/// </summary>
		public void Init()
		{
			// Create and set the default bezier vectors
			ResetBezierVectors();
		}

		/// <summary>
		/// Only the chosen ends are reset, and the values bypass UndoManager.PropDo.
		/// </summary>
		public void ResetBezierVectors(bool resetOrigin = true, bool resetDestination = true)
		{
			// Create and set the default bezier vectors
			if (resetOrigin)
			{
				originBezierVector.Value = Origin.DefaultBezierVector(OriginConnectionIndex);
			}
			if (resetDestination)
			{
				destinationBezierVector.Value = Destination.DefaultBezierVector(DestinationConnectionIndex);
			}
		}

		/// <summary>
		/// Tests the tips of the bezier handles (connection point plus vector), not the connection
		/// points themselves. The origin is tested first, so when both tips are within range,
		/// Origin wins.
		/// </summary>
		public FlowEndPoint GetFlowEndPoint(Point point, int zoomPercentage)
		{
			// Util.UnZoomLength turns the 10-unit pick radius into a length for the given zoom
			// percentage.
			var dist = Util.UnZoomLength(zoomPercentage, 10);
			if (Util.Distance(Origin.GetConnectionPoints()[OriginConnectionIndex] + OriginBezierVector, point) < dist)
			{
				return FlowEndPoint.Origin;
			}
			if (Util.Distance(Destination.GetConnectionPoints()[DestinationConnectionIndex] + DestinationBezierVector, point) < dist)
			{
				return FlowEndPoint.Destination;
			}
			return FlowEndPoint.None;
		}

		/// <summary>
		/// Cubic Bernstein form (1−t)³P1 + 3t(1−t)²P2 + 3t²(1−t)P3 + t³P4. At t = 0.5 the weights
		/// are 0.125, 0.375, 0.375 and 0.125.
		/// </summary>
		private static PointF PointOnBezier(PointF pos1, PointF pos2, PointF pos3, PointF pos4, float t)
		{
			return AddPoints(
				Multiply((1 - t) * (1 - t) * (1 - t), pos1),
				AddPoints(
					Multiply(3 * t * (1 - t) * (1 - t), pos2),
					AddPoints(
						Multiply(3 * t * t * (1 - t), pos3),
						Multiply(t * t * t, pos4))));
		}

		private static PointF Multiply(float factor, PointF point)
		{
			return new PointF(factor * point.X, factor * point.Y);
		}

		private static PointF AddPoints(PointF point1, PointF point2)
		{
			return new PointF(point1.X + point2.X, point1.Y + point2.Y);
		}

		/// <summary>
		/// Width and colour are always set here, whatever the subclass pen had: 2 when selected,
		/// otherwise 1, and red when the flow is not valid.
		/// </summary>
		internal static Pen GetPen(Flow flow, bool selected, bool valid)
		{
			Pen pen = selected ? flow.SelectedPen : flow.NormalPen;
			pen.Width = selected ? 2 : 1;
			pen.Color = !valid ? Color.Red : Color.Black;
			return pen;
		}

		/// <summary>
		/// Draws this instance
		/// </summary>
		/// <param name="g">The graphics context</param>
		/// <param name="drawBeziers">Draw the bezier points</param>
		/// <param name="offset">Offset of the image</param> 
		/// <param name="drawPen">The pen used for drawing flows</param> 
		internal void Draw(Graphics g, bool drawBeziers, Size offset, Pen drawPen)
		{
			Draw(g, Origin, OriginConnectionIndex, OriginBezierVector, Destination, DestinationConnectionIndex, DestinationBezierVector, offset, drawBeziers, drawPen, false);
		}

		/// <summary>
		/// Draws the specified graphics.
		/// </summary>
		/// <param name="g">The graphics class.</param>
		/// <param name="newOrigin">The new origin.</param>
		/// <param name="originConnIndex">The origin conn index.</param>
		/// <param name="originBezier">The origin bezier vector.</param>
		/// <param name="newDestination">The new destination.</param>
		/// <param name="destinationConnIndex">The destination conn index.</param>
		/// <param name="destinationBezier">The destination bezier.</param>
		/// <param name="offset">The offset from upper left corner of the image.</param>
		/// <param name="drawBeziers">Whether to draw the Bezier points or not.</param>
		/// <param name="drawPen">The pen to draw the connection with</param>
		/// <param name="inEditMode">Whether the flow editor is in edit mode</param>
		internal void Draw(Graphics g, MicroFlowObject newOrigin, int originConnIndex, Size originBezier,
			MicroFlowObject newDestination, int destinationConnIndex, Size destinationBezier,
			Size offset, bool drawBeziers, Pen drawPen, bool inEditMode)
		{
			// Calculate real points
			bool overridingOrigin = newOrigin != Origin || originConnIndex != OriginConnectionIndex ||
				originBezier != OriginBezierVector;
			bool overridingDestination = newDestination != Destination || destinationConnIndex != DestinationConnectionIndex ||
				destinationBezier != DestinationBezierVector;
			// Each end is taken as a whole: if any of its object, index or vector differs from the
			// stored one, all three passed values are used for that end.
			MicroFlowObject origin = overridingOrigin ? newOrigin : Origin;
			MicroFlowObject dest = overridingDestination ? newDestination : Destination;
			int originConn = overridingOrigin ? originConnIndex : OriginConnectionIndex;
			int destConn = overridingDestination ? destinationConnIndex : DestinationConnectionIndex;
			Size originBezierVector = overridingOrigin ? originBezier : OriginBezierVector;
			Size destBezierVector = overridingDestination ? destinationBezier : DestinationBezierVector;

			// Determine real start and end point
			Point originPoint = origin.GetConnectionPoints()[originConn];
			Point destinationPoint = dest.GetConnectionPoints()[destConn];
			// Connection points are in model coordinates, and the offset moves both ends into
			// image coordinates.
			originPoint.X += offset.Width;
			originPoint.Y += offset.Height;
			destinationPoint.X += offset.Width;
			destinationPoint.Y += offset.Height;

			// Calculate the default bezier vectors if empty bezier size is passed
			if (originBezierVector == Size.Empty)
			{
				// The default is only used for this drawing and is not stored on the flow.
				originBezierVector = origin.DefaultBezierVector(originConn);
			}
			if (destBezierVector == Size.Empty)
			{
				destBezierVector = dest.DefaultBezierVector(destConn);
			}

			// Do the drawing
			Draw(g, newOrigin, originPoint, originBezierVector, destinationPoint, destBezierVector, drawBeziers, drawPen);
		}

		/// <summary>
		/// Only curved, directional flows draw an arrow along the curve, using the handle tips as
		/// control points. Curved, non-directional flows draw a straight line, but their handles
		/// can still be shown. Straight flows draw an arrow or a line depending on IsDirectional.
		/// The arrow head has a 45° angle and a width of 10.
		/// </summary>
		public virtual void Draw(Graphics g, MicroFlowObject newOrigin, Point originPoint, Size originBezier,
			Point destinationPoint, Size destinationBezier, bool drawBeziers, Pen drawPen)
		{
			var theta = new ArrowRenderer();
			theta.SetThetaInDegrees(45f);
			theta.Width = 10;

			if (IsCurved)
			{
				if (IsDirectional)
				{
					theta.DrawArrowOnCurve(g, drawPen, ArrowHeadBrush, ClosedArrowHead,
						originPoint, destinationPoint, originPoint + originBezier, destinationPoint + destinationBezier);
				}
				else
				{
					g.DrawLine(drawPen, originPoint, destinationPoint);
				}

				// Linking lines
				if (drawBeziers)
				{
					// The blue handle lines end at the same tips that GetFlowEndPoint picks.
					g.DrawLine(Pens.Blue, originPoint, originPoint + originBezier);
					g.DrawLine(Pens.Blue, destinationPoint, destinationPoint + destinationBezier);
				}
			}
			else
			{
				if (IsDirectional)
				{
					theta.DrawArrow(g, drawPen, ArrowHeadBrush, ClosedArrowHead, originPoint, destinationPoint);
				}
				else
				{
					g.DrawLine(drawPen, originPoint, destinationPoint);
				}
			}
		}

		public Point GetMiddlePoint()
		{
			// Gets each end's point from GetConnectionPoint with the object's rectangle, not from
			// GetConnectionPoints as the drawing code does.
			var originPoint = Origin.GetConnectionPoint(Origin.GetRectangle(), OriginConnectionIndex);
			var destinationPoint = Destination.GetConnectionPoint(Destination.GetRectangle(), DestinationConnectionIndex);
			return GetMiddlePoint(originPoint, OriginBezierVector, destinationPoint, DestinationBezierVector);
		}

		/// <summary>
		/// Curved example: origin (0,0) with vector (0,40), destination (100,0) with vector (0,40).
		/// The points are then P1 (0,0), P2 (0,40), P3 (100,40), P4 (100,0), and t = 0.5 gives
		/// (50,30). Straight flows use the integer average, so (0,0) and (101,0) give (50,0).
		/// </summary>
		protected Point GetMiddlePoint(Point originPoint, Size originBezier, Point destinationPoint, Size destinationBezier)
		{
			if (IsCurved)
			{
				var pos = PointOnBezier(originPoint, originPoint + originBezier, destinationPoint + destinationBezier,
					destinationPoint,
					0.5f);
				return new Point((int) pos.X, (int) pos.Y);
			}
			return new Point((originPoint.X + destinationPoint.X)/2, (originPoint.Y + destinationPoint.Y)/2);
		}

		#endregion Draw and helper methods

		#region Flow manipulation helpers

		/// <summary>
		/// Determines whether the specified flow goes through a rectangle
		/// </summary>
		/// <param name="rect">The rectangle.</param>
		public bool GoesThrough(Rectangle rect)
		{
			Point originPoint = Origin.GetConnectionPoints()[OriginConnectionIndex];
			Point destinationPoint = Destination.GetConnectionPoints()[DestinationConnectionIndex];
			// Tests 101 points, for t from 0 to 1 in steps of 0.01. Only those sampled points
			// count. For straight flows the zero vectors keep every sample on the segment between
			// the two ends.
			for (int i = 0; i <= 100; i++)
			{
				PointF pos = PointOnBezier(originPoint, originPoint + (IsCurved ? OriginBezierVector : Size.Empty),
					destinationPoint + (IsCurved ? DestinationBezierVector : Size.Empty),
					destinationPoint, i*0.01f);
				if (rect.Contains(new Point((int) pos.X, (int) pos.Y)))
				{
					return true;
				}
			}
			return false;
		}

		public float GetDistance(Point point)
		{
			Point originPoint = Origin.GetConnectionPoints()[OriginConnectionIndex];
			Point destinationPoint = Destination.GetConnectionPoints()[DestinationConnectionIndex];
			// Starting at infinity lets the first Math.Min take the first sample's distance.
			float distance = float.PositiveInfinity;
			if (IsCurved)
			{
				for (int i = 0; i <= 100; i++)
				{
					PointF pos = PointOnBezier(originPoint, originPoint + OriginBezierVector,
						destinationPoint + DestinationBezierVector, destinationPoint, i*0.01f);
					// A curved flow's distance is measured to the nearest of the 101 samples,
					// after truncating each to whole units.
					distance = Math.Min(distance, Distance.ToPoint(point, ToPoint(pos)));
				}
			}
			else
			{
				// A straight flow measures straight to the line between the two connection points,
				// with no sampling.
				distance = Distance.ToLine(point, originPoint, destinationPoint);
			}
			return distance;
		}

		public void SetDestination(MicroFlowObject newDestination, int connectionIndex)
		{
			// Nothing happens, and no undo step is recorded, if both the object and the index are
			// unchanged.
			if (Destination != newDestination || DestinationConnectionIndex != connectionIndex)
			{
				// Destination is assigned first because the default vector is asked of the new
				// object, using the new index.
				UndoManager.Do(this, "change destination of flow", () =>
				{
					Destination = newDestination;
					DestinationBezierVector = Destination.DefaultBezierVector(connectionIndex);
					DestinationConnectionIndex = connectionIndex;
				});
			}
		}

		/// <summary>
		/// Sets the origin and resets the beziers
		/// </summary>
		public virtual void SetOrigin(MicroFlowObject newOrigin, int connectionIndex)
		{
			// Same as SetDestination: the default origin vector comes from the new object and
			// index, all in one undo step.
			if (Origin != newOrigin || OriginConnectionIndex != connectionIndex)
			{
				UndoManager.Do(this, "change origin of flow", () =>
				{
					Origin = newOrigin;
					OriginBezierVector = Origin.DefaultBezierVector(connectionIndex);
					OriginConnectionIndex = connectionIndex;
				});
			}
		}

		#endregion Flow manipulation helpers

		/// <summary>
		/// Adds one menu item. It resets both vectors to their defaults in a single undo step,
		/// through the properties, so each change is recorded.
		/// </summary>
		public virtual List<ToolStripItem> GetExtraContextMenuItems(TabbedEditorControl editor, Point location)
		{
			var result = new List<ToolStripItem>();
			var resetBeziersItem = new ToolStripMenuItem("Reset bezier points", null,
				(sender, args) =>
					UndoManager.Do(this, "reset bezier points", () =>
					{
						DestinationBezierVector = Destination.DefaultBezierVector(DestinationConnectionIndex);
						OriginBezierVector = Origin.DefaultBezierVector(OriginConnectionIndex);
					}));
			result.Add(resetBeziersItem);
			return result;
		}
	}
}
