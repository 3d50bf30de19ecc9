/*
 * Shows one microflow on a zoomable canvas and turns mouse, keyboard, drag-and-drop and menu input
 * into edits of its objects and flows. The canvas events are routed into handlers that share one
 * EditState machine: mouse-down picks a mode such as resizing, reconnecting a flow end, drawing a
 * new flow, rubber-band selection or dragging objects, mouse-move updates shared fields like
 * mouse, gridMouse, the nearest connection point and outlineRectangle, and mouse-up commits the
 * change, often inside UndoManager.Do, before SelectPointer returns to the neutral state. Painting
 * reads those same fields and picks one drawing routine per state, so every drag preview is built
 * from editor state and the model is untouched until mouse-up. Clipboard, toolbox, zoom and image
 * export reuse the same model access and drawing code.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Aga.Controls.Tree;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MicroFlows.Actions;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.ArrowRenderer;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Forms;
using NLog;
using Wintellect.PowerCollections;

namespace Zenranix.Modeler.MicroFlows {
    public partial class MicroFlowEditor : TabbedEditorControl, ICreateImage {
        /// <summary>
        /// Margin in canvas units around the objects' bounding box, passed to
        /// DetermineCanvasDimensions; CreateImage pads its bitmap by 320, twice this value, and
        /// shifts the drawing by it, so the margin appears on every side.
        /// </summary>
        private const int CANVAS_MARGIN = 160;

        #region Rendering

        /// <summary>
        /// Fill and outline used for the resize handles of selected objects; the fill marks the
        /// handle nearest to the mouse.
        /// </summary>
        private static readonly Brush cornerBrush = Brushes.Black;
        private static readonly Pen cornerPen = Pens.Black;
        /// <summary>
        /// Not readonly because UpdateOutlinePen replaces it with a dashed pen at the start of
        /// every paint; used for rubber bands, alignment guides and dotted flow previews.
        /// </summary>
        private static Pen outlinePen = new Pen(Brushes.Black);
        private static readonly Color pausedObjectOutlineColor = Color.OrangeRed;
        /// <summary>
        /// The object the debugger is paused on gets the full colour, other paused objects get it
        /// blended halfway to white; both pens are 4 units wide.
        /// </summary>
        private static readonly Pen activePausedObjectPen = new Pen(pausedObjectOutlineColor, 4);
        private static readonly Pen inactivePausedObjectPen = new Pen(pausedObjectOutlineColor.Lerp(Color.White, .5f), 4);
        /// <summary>
        /// Icons for the menu that offers a new target object when a flow is dropped on empty
        /// canvas.
        /// </summary>
        private static readonly Image imgDelete = Resources.Delete;
        private static readonly Image imgEventEnd = Resources.event_end;
        private static readonly Image imgEventError = Resources.event_error;
        private static readonly Image imgActivity = Resources.Activity;
        private static readonly Image imgLoop = Resources.looped_activity;
        private static readonly Image imgSplit = Resources.gateway_split;
        private static readonly Image imgMerge = Resources.gateway_merge;
        private static readonly Image imgInheritence = Resources.gateway_inheritance;
        private static readonly Image imgContinue = Resources.event_continue;
        private static readonly Image imgBreak = Resources.event_break;

        /// <summary>
        /// Icons for the toolbox tools built in GetToolboxCategories.
        /// </summary>
        private static readonly Image gatewayIcon = Resources.gateway;
        private static readonly Image gatewayInheritanceIcon = Resources.gateway_inheritance;
        private static readonly Image gatewayMergeIcon = Resources.gateway_merge;
        private static readonly Image commentIcon = Resources.comment;
        private static readonly Image inputObjectIcon = Resources.inputobject;
        private static readonly Image loopIcon = Resources.looped_activity;
        private static readonly Image breakIcon = Resources.event_break;
        private static readonly Image continueIcon = Resources.event_continue;
        private static readonly Image endIcon = Resources.event_end;
        private static readonly Image errorIcon = Resources.event_error;
        private static readonly Image startIcon = Resources.event_start;
        private static readonly Image activityIcon = Resources.Activity;

        /// <summary>
        /// The edited microflow; its ObjectCollection holds the top-level objects and its Flows
        /// list the connections, and both are read on every paint and hit test.
        /// </summary>
        private readonly MicroflowBase microflow;
        /// <summary>
        /// Viewport captured once in the constructor; the Canvas property reads autoCanvas.ViewPort
        /// again on each use.
        /// </summary>
        private readonly Canvas canvas;

        private EditStateEnum _editState;
        /// <summary>
        /// Every assignment, even of the same value, calls CanHandleEditActionChanged, so changes
        /// of mode are always reported to the base control.
        /// </summary>
        private EditStateEnum EditState {
            get { return _editState; }
            set {
                _editState = value;
                CanHandleEditActionChanged();
            }
        }
        /// <summary>
        /// Which end of the edited flow the current gesture targets; set from GetFlowEndPoint while
        /// hovering a selected flow, forced on mouse-down for end and line drags, and None when no
        /// flow is selected.
        /// </summary>
        private FlowEndPoint flowEndPoint = FlowEndPoint.Origin;
        /// <summary>
        /// Distance from the grabbed object's middle to the mouse at mouse-down, subtracted in
        /// ComputeOutline so a dragged object keeps the point where it was gripped; reset to empty
        /// after each left mouse-up.
        /// </summary>
        private Size clickOffset = Size.Empty;

        /// <summary>
        /// Resize handle under the mouse, recomputed only in the neutral state so it stays fixed
        /// for the whole resize drag that reads it.
        /// </summary>
        private DragHandle nearestHandle;
        /// <summary>
        /// Result of FindNearestConnection for the latest mouse position; null and index 0 when no
        /// connection point is in range.
        /// </summary>
        private MicroFlowObject nearestConnectionObject;
        private int nearestConnIndex = 0;
        /// <summary>
        /// Preview rectangle for placing a new object, dragging objects or resizing; selection
        /// changes reset it to the single selected object's rectangle.
        /// </summary>
        private Rectangle outlineRectangle = Rectangle.Empty;
        /// <summary>
        /// Fixed corner of the rubber band; the other corner is the current mouse position.
        /// </summary>
        private Point dragSelectionStartPoint = Point.Empty;
        /// <summary>
        /// Where the left button went down, compared with the mouse to decide when a click becomes
        /// a drag.
        /// </summary>
        private Point leftMouseDownPoint = Point.Empty;
        /// <summary>
        /// Flow being edited, or an unconnected prototype whose type (sequence or annotation)
        /// decides which kind of flow a drag from a connection point creates.
        /// </summary>
        private Flow editFlow;
        /// <summary>
        /// Template object from a toolbox button; it is copied on placement, so the same template
        /// can be placed again while Shift is held.
        /// </summary>
        private MicroFlowObject newMicroFlowObj;
        /// <summary>
        /// Object under the mouse when a drag started; the offset of its outline from its real
        /// rectangle moves every selected object.
        /// </summary>
        private MicroFlowObject dragObj;

        /// <summary>
        /// Latest mouse position in canvas units, and the same point snapped to the grid.
        /// </summary>
        private Point mouse = Point.Empty;
        private Point gridMouse = Point.Empty;

        /// <summary>
        /// Only the idle state counts as neutral; an armed click (LeftMouseDown) already counts as
        /// an edit in progress.
        /// </summary>
        public override bool IsInNeutralMode {
            get { return EditState == EditStateEnum.None; }
        }

        private MicroFlowObjectCollection ObjectCollection {
            get { return microflow.ObjectCollection; }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Builds the designer controls, then hooks every canvas event into this editor before
        /// sizing the canvas and creating the tool buttons.
        /// </summary>
        public MicroFlowEditor(MicroflowBase microflowBase) : base(microflowBase) {
            InitializeComponent();

            microflow = microflowBase;
            canvas = autoCanvas.ViewPort;

            autoCanvas.CanvasPaint += canvas_Paint;
            autoCanvas.CanvasMouseDown += canvas_MouseDown;
            autoCanvas.CanvasMouseMove += canvas_MouseMove;
            autoCanvas.CanvasMouseUp += canvas_MouseUp;
            autoCanvas.CanvasKeyDown += canvas_KeyDown;
            autoCanvas.CanvasKeyPress += canvas_KeyPress;
            autoCanvas.CanvasMouseDoubleClick += canvas_MouseDoubleClick;
            autoCanvas.CanvasDragOver += canvas_DragOver;
            autoCanvas.CanvasDragDrop += canvas_DragDrop;
            autoCanvas.CanvasZoom += canvas_Zoom;

            // Selects the 100% entry; the zoom handler reads this entry when the combo text is
            // empty.
            cmbZoom.SelectedItem = "100%";

            // Sizes the canvas to the objects plus CANVAS_MARGIN without keeping the old viewport,
            // then scrolls 100 units in from the canvas's top-left corner.
            UpdateCanvasDimensions(false);

            autoCanvas.ViewPortPosition = autoCanvas.CanvasDimensions.Location + new Size(100, 100);

            zoomBar.Renderer = new ToolStripProfessionalRenderer(CustomProfessionalColors.Instance);

            // Only the fixed categories are used for the tool strip (no action tools): one button
            // per tool, and a separator after each category.
            foreach (var category in GetToolboxCategories(false)) {
                foreach (var tool in category.Tools) {
                    // Each click handler closes over its own local copy of the tool.
                    var toolbar = tool;

                    var button = new ToolStripButton(toolbar.Caption, toolbar.Image) { DisplayStyle = ToolStripItemDisplayStyle.Image, ToolTipText = toolbar.Caption };
                    // A click creates a fresh template, enters placement mode, checks only this
                    // button and clears the selection so no handles or highlights stay visible
                    // during placement.
                    button.Click += delegate {
                        newMicroFlowObj = (MicroFlowObject) toolbar.CreateObject();
                        EditState = EditStateEnum.DrawMicroFlowObject;
                        CheckToolStrips(button);
                        Selection.Clear();
                        Canvas.Invalidate();
                    };
                    toolStrip.Items.Add(button);
                }
                toolStrip.Items.Add(new ToolStripSeparator());
            }
            // The zoom bar follows the tool strip, now that the tools are on it.
            zoomBar.Location = new Point(toolStrip.Left + toolStrip.PreferredSize.Width, 0);

            toolStrip.Renderer = new ToolStripProfessionalRenderer(CustomProfessionalColors.Instance);
            // Keeps outlineRectangle in step with the selection and repaints on every selection
            // change.
            Selection.Changed += SelectionOnChanged;
        }

        /// <summary>
        /// Gives the tool strip radio-button behaviour: the sender becomes the only checked button;
        /// separators and other items are skipped.
        /// </summary>
        private void CheckToolStrips(object sender) {
            foreach (var item in toolStrip.Items) {
                if (item is ToolStripButton) {
                    var button = item as ToolStripButton;
                    button.Checked = sender == item;
                }
            }
        }

        /// <summary>
        /// Rebuilt at the start of every paint as a black pen with four units drawn and four left
        /// out.
        /// </summary>
        private static void UpdateOutlinePen() {
            outlinePen = new Pen(Brushes.Black);
            outlinePen.DashStyle = DashStyle.Custom;
            outlinePen.DashPattern = new[] { 4f, 4f };
        }

        #endregion

        // Interface methods

        public override string TabTitle {
            // Title comes from the shared tab title helper for this microflow document.
            get { return TabbedControl.GetDocumentTabTitle(microflow); }
        }

        /// <summary>
        /// Recomputes the canvas bounds from the objects while keeping the current viewport
        /// position.
        /// </summary>
        public override void RebuildContents() {
            UpdateCanvasDimensions(true);
        }

        Canvas Canvas {
            get { return autoCanvas.ViewPort; }
        }

        private void canvas_Paint(object sender, PaintEventArgs e) {
            // Background encodes the document: rules are light blue, or light green when entity
            // access applies; other microflows are white, or light yellow when entity access
            // applies.
            if (microflow is Rule) {
                canvas.BackColor = microflow.ApplyEntityAccess ? Color.LightGreen : Color.LightBlue;
            }
            else {
                canvas.BackColor = microflow.ApplyEntityAccess ? Color.LightYellow : Color.White;
            }

            try {
                DrawMicroFlow(e.Graphics);
            } catch (OutOfMemoryException) {
                // Happens when other applications are using memory (eg. other zenranix session)
            }
        }

        /// <summary>
        /// Chooses what to paint from EditState; in the idle and armed-click states the first
        /// selected item decides whether object highlights, a selected flow with its end and Bezier
        /// points, or the plain view is drawn.
        /// </summary>
        private void DrawMicroFlow(Graphics g) {
            UpdateOutlinePen();

            g.SmoothingMode = SmoothingMode.AntiAlias;
            switch (EditState) {
                case EditStateEnum.None:
                case EditStateEnum.LeftMouseDown:
                    var selection = Selection.GetMultiple().First();
                    // With an object selected, everything is drawn plus variable-use highlighting,
                    // paused-object outlines, resize handles, loop drag images and the connection
                    // points near the mouse, with the nearest one drawn active.
                    if (selection is MicroFlowObject ) {
                        ObjectCollection.Draw(g);
                        microflow.DrawFlows(g);
                        DrawHighlighting(g);
                        DrawPausedObjects(g);
                        HandlesPaint(g);
                        LoopDraggerPaint(g);
                        HighlightNearConnectionPoints(g);
                        if (nearestConnectionObject != null) { nearestConnectionObject.DrawConnectionPoint(g, nearestConnIndex, true, autoCanvas.ZoomPercentage); }
                    }
                    else if (selection is Flow ) {
                        // The selected flow is passed to DrawFlows and both of its end points are
                        // drawn so they can be grabbed for reconnection.
                        Flow flow = (Flow)selection;
                        ObjectCollection.Draw(g);
                        microflow.DrawFlows(g, flow);
                        DrawPausedObjects(g);
                        flow.Destination.DrawConnectionPoint(g, flow.DestinationConnectionIndex, false, autoCanvas.ZoomPercentage);
                        flow.Origin.DrawConnectionPoint(g, flow.OriginConnectionIndex, false, autoCanvas.ZoomPercentage);
                        var highlightSelection = false;
                        HighlightNearConnectionPoints(g);
                        if (nearestConnectionObject != null) {
                            // Hovering one of the flow's own end points marks it active and
                            // suppresses the active Bezier marker, because a mouse-down there
                            // starts reconnection rather than a curve drag.
                            if (nearestConnectionObject == flow.Origin && nearestConnIndex == flow.OriginConnectionIndex || nearestConnectionObject == flow.Destination && nearestConnIndex == flow.DestinationConnectionIndex) {
                                nearestConnectionObject.DrawConnectionPoint(g, nearestConnIndex, true, autoCanvas.ZoomPercentage);
                                highlightSelection = true;
                            }
                            else if (CanConnect(nearestConnectionObject, nearestConnIndex, flow)) { nearestConnectionObject.DrawConnectionPoint(g, nearestConnIndex, true, autoCanvas.ZoomPercentage); }
                        }

                        // Control points sit at each connection point plus its Bezier vector; the
                        // point under the mouse is drawn last so it stays on top when the two
                        // overlap.
                        if (flow.IsCurved) {
                            var p1 = flow.Origin.GetConnectionPoints()[flow.OriginConnectionIndex] + flow.OriginBezierVector;
                            var p2 = flow.Destination.GetConnectionPoints()[flow.DestinationConnectionIndex] + flow.DestinationBezierVector;
                            if (flowEndPoint == FlowEndPoint.Destination) {
                                DrawBezierPoint(g, p1, !highlightSelection && flowEndPoint == FlowEndPoint.Origin);
                                DrawBezierPoint(g, p2, !highlightSelection && flowEndPoint == FlowEndPoint.Destination);
                            }
                            else {
                                DrawBezierPoint(g, p2, !highlightSelection && flowEndPoint == FlowEndPoint.Destination);
                                DrawBezierPoint(g, p1, !highlightSelection && flowEndPoint == FlowEndPoint.Origin);
                            }
                        }
                    }
                    else            // no (or unknown) type selected
                    {
                        ObjectCollection.Draw(g);
                        microflow.DrawFlows(g);
                        DrawPausedObjects(g);
                        LoopDraggerPaint(g);
                        HighlightNearConnectionPoints(g);
                        // With nothing selected, the nearest point is drawn active only when
                        // mouse-move left a prototype flow in editFlow, which it does whenever a
                        // connection point is in range.
                        if (nearestConnectionObject != null && editFlow != null) { nearestConnectionObject.DrawConnectionPoint(g, nearestConnIndex, true, autoCanvas.ZoomPercentage); }
                    }
                    break;

                // Each drag state has its own preview routine reading the shared editor fields.
                case EditStateEnum.DrawMicroFlowObject:
                    DrawNewObjectPaint(g);
                    break;
                case EditStateEnum.DragBezierPoint:
                    DragBezierPointPaint(g);
                    break;
                case EditStateEnum.DragMicroFlowObject:
                    DragMicroFlowObjectPaint(g);
                    break;
                case EditStateEnum.DragHandle:
                    DragHandlePaint(g);
                    break;
                case EditStateEnum.DragLine:
                    DragLinePaint(g);
                    break;
                case EditStateEnum.DragOriginConnection:
                    DragOriginConnectionPaint(g);
                    break;
                case EditStateEnum.DragDestinationConnection:
                    DragDestinationConnectionPaint(g);
                    break;
                case EditStateEnum.DragSelectionRectangle:
                    DragSelectionRectanglePaint(g);
                    break;
            }
        }

        /// <summary>
        /// Outlines from the debugger: inactive paused objects first, then the active one, so the
        /// stronger outline is on top when they overlap.
        /// </summary>
        private void DrawPausedObjects(Graphics graphics) {
            var inactiveObjects = ModelerGui.Instance.MainForm.DebuggerControl.GetInactivePausedObjects(microflow);
            foreach (var obj in inactiveObjects) {
                DrawObjectOutline(graphics, inactivePausedObjectPen, obj, 1);
            }

            var activeObject = ModelerGui.Instance.MainForm.DebuggerControl.GetActivePausedObject(microflow);
            if (activeObject != null) {
                DrawObjectOutline(graphics, activePausedObjectPen, activeObject, 1);
            }
        }

        /// <summary>
        /// Grows the rectangle by expandSize on each side (1 gives 2 units wider and taller) and
        /// strokes the object's own shape fitted to it.
        /// </summary>
        private static void DrawObjectOutline(Graphics graphics, Pen pen, MicroFlowObject obj, int expandSize) {
            var rect = obj.GetRectangle();
            rect.Inflate(expandSize, expandSize);
            graphics.DrawPath(pen, obj.GetPath(rect));
        }

        /// <summary>
        /// Each object gets a sensing area centred on it and 50 units larger in both dimensions,
        /// for example 150 by 110 for a 100 by 60 object; when the mouse is inside that shape, all
        /// its connection points are drawn inactive.
        /// </summary>
        private void HighlightNearConnectionPoints(Graphics g) {
            foreach (MicroFlowObject flowObj in ObjectCollection.GetAllMicroFlowObjects(true)) {
                var rect = flowObj.GetRectangle();
                var midPoint = rect.GetMiddlePoint();
                var areaRect = Util.GetRectangle(midPoint, new Size(rect.Width + 50, rect.Height + 50));
                if (flowObj.GetPath(areaRect).IsVisible(mouse)) {
                    for (int j = 0; j < flowObj.GetConnectionPoints().Count; j++) { flowObj.DrawConnectionPoint(g, j, false, autoCanvas.ZoomPercentage); }
                }
            }
        }

        /// <summary>
        /// Preview for bending a curved flow: the dragged end's Bezier vector is replaced by the
        /// vector from its connection point to the snapped mouse, for example connection point
        /// (200,100) and gridMouse (240,80) give (40,-20).
        /// </summary>
        private void DragBezierPointPaint(Graphics g) {
            var drawnFlow = Selection.GetSingle() as Flow;
            if (drawnFlow == null) return;
            // The flow's validity picks the pen, so an invalid flow already looks invalid while it
            // is being bent.
            bool valid = drawnFlow.IsValid().Successful;
            ObjectCollection.Draw(g);
            microflow.DrawFlows(g, Size.Empty, drawnFlow, null, true);

            var p1 = drawnFlow.Origin.GetConnectionPoints()[drawnFlow.OriginConnectionIndex];
            var p2 = drawnFlow.Destination.GetConnectionPoints()[drawnFlow.DestinationConnectionIndex];
            Pen pen = Flow.GetPen(drawnFlow, true, valid);

            // In each branch the dragged control point sits at the mouse and is drawn last and
            // active; the other stays at its stored vector.
            if (flowEndPoint == FlowEndPoint.Destination) {
                drawnFlow.Draw(g, drawnFlow.Origin, drawnFlow.OriginConnectionIndex, drawnFlow.OriginBezierVector,
                               drawnFlow.Destination, drawnFlow.DestinationConnectionIndex, SubtractPoints(gridMouse, p2),
                               Size.Empty, true, pen, false);
                DrawBezierPoint(g, flowEndPoint == FlowEndPoint.Origin ? gridMouse : p1 + drawnFlow.OriginBezierVector,
                                flowEndPoint == FlowEndPoint.Origin);
                DrawBezierPoint(g, flowEndPoint == FlowEndPoint.Destination
                                       ? gridMouse
                                       : p2 + drawnFlow.DestinationBezierVector,
                                flowEndPoint == FlowEndPoint.Destination);
            }
            else {
                drawnFlow.Draw(g, drawnFlow.Origin, drawnFlow.OriginConnectionIndex, SubtractPoints(gridMouse, p1),
                               drawnFlow.Destination, drawnFlow.DestinationConnectionIndex,
                               drawnFlow.DestinationBezierVector, Size.Empty, true, pen, false);
                DrawBezierPoint(g, flowEndPoint == FlowEndPoint.Destination
                                       ? gridMouse
                                       : p2 + drawnFlow.DestinationBezierVector,
                                flowEndPoint == FlowEndPoint.Destination);
                DrawBezierPoint(g,
                                flowEndPoint == FlowEndPoint.Origin ? gridMouse : p1 + drawnFlow.OriginBezierVector,
                                flowEndPoint == FlowEndPoint.Origin);
            }
        }

        /// <summary>
        /// Draws a handle for each DragHandle value on every selected object: white fill with a
        /// black border, filled black when it is the handle nearest the mouse.
        /// </summary>
        private void HandlesPaint(Graphics g) {
            foreach (var flowObj in Selection.Objects.OfType<MicroFlowObject>()) {
                foreach (DragHandle handle in Enum.GetValues(typeof(DragHandle))) {
                    var handleRect = flowObj.GetHandle(handle, autoCanvas.ZoomPercentage);

                    g.FillRectangle(Brushes.White, handleRect);
                    g.DrawRectangle(cornerPen, handleRect);
                    if (nearestHandle == handle) { g.FillRectangle(cornerBrush, handleRect); }
                }
            }
        }

        /// <summary>
        /// Loops show their drag image at the selection rectangle, both when hovered and when
        /// selected; LeftMouseDown treats only that rectangle as a click on the loop itself.
        /// </summary>
        private void LoopDraggerPaint(Graphics g) {
            var mouseOver = FindLoopAt(mouse);
            if (mouseOver != null) { g.DrawImage(LoopedActivity.DRAG_IMAGE, mouseOver.GetSelectionRectangle(autoCanvas.ZoomPercentage)); }

            foreach (LoopedActivity element in Selection.Objects.OfType<LoopedActivity>()) {
                g.DrawImage(LoopedActivity.DRAG_IMAGE, element.GetSelectionRectangle(autoCanvas.ZoomPercentage));
            }
        }

        /// <summary>
        /// Rubber-band preview; Util.GetRectangle builds the same rectangle from the start point
        /// and mouse that LeftMouseUp uses for selecting.
        /// </summary>
        private void DragSelectionRectanglePaint(Graphics g) {
            ObjectCollection.Draw(g);
            microflow.DrawFlows(g);
            DrawPausedObjects(g);
            if (Selection.Objects.Any()) { HandlesPaint(g); }
            var rect = Util.GetRectangle(dragSelectionStartPoint, mouse);
            g.DrawRectangle(outlinePen, rect);
        }

        /// <summary>
        /// Any drawing exception is swallowed, so degenerate geometry simply draws nothing instead
        /// of breaking the paint.
        /// </summary>
        private static void DrawDottedLine(Graphics g, Pen pen, Point p1, Point p2) {
            try {
                g.DrawLine(pen, p1, p2);
            } catch (Exception) {
                // Invalid line? No line!
            }
        }

        private static void DrawDottedPath(Graphics g, Pen pen, GraphicsPath path) {
            try {
                g.DrawPath(pen, path);
            } catch (Exception) {
                // Invalid path? No path!
            }
        }

        /// <summary>
        /// Ghost of the object being placed, centred on the outline's middle (passed to DragDraw as
        /// an offset), with dotted guides to every object whose middle lies exactly on the same
        /// horizontal or vertical line.
        /// </summary>
        private void DrawNewObjectPaint(Graphics g) {
            var midPoint = Util.GetMiddlePoint(outlineRectangle);
            var snapLocation = new Size(midPoint.X, midPoint.Y);
            ObjectCollection.Draw(g);
            newMicroFlowObj.DragDraw(g, snapLocation, newMicroFlowObj.DefaultBorderPen);
            microflow.DrawFlows(g);
            foreach (var p in ComputeSnapPoints(midPoint, newMicroFlowObj)) { DrawDottedLine(g, outlinePen, midPoint, p); }
        }

        /// <summary>
        /// All selected objects move by the offset between the dragged object's outline and its
        /// real rectangle: if it sits at (100,40) and the outline at (140,60), each is drawn 40
        /// right and 20 down, and LeftMouseUp applies the same offset.
        /// </summary>
        private void DragMicroFlowObjectPaint(Graphics g) {
            var rectDragged = dragObj.GetRectangle();
            var offset = new Size(outlineRectangle.X - rectDragged.X, outlineRectangle.Y - rectDragged.Y);
            var selectedMicroFlowObjects = Selection.Objects.OfType<MicroFlowObject>().ToList();
            // The selected list is passed to both Draw and DrawFlows so the collection and flows
            // can account for the objects drawn shifted here.
            ObjectCollection.Draw(g, selectedMicroFlowObjects);
            foreach (var obj in selectedMicroFlowObjects) {
                obj.DragDraw(g, offset, obj.DefaultBorderPen);
            }

            microflow.DrawFlows(g, offset, null, selectedMicroFlowObjects, false);
            var midPoint = Util.GetMiddlePoint(outlineRectangle);
            foreach (Point p in ComputeSnapPoints(midPoint, dragObj)) { DrawDottedLine(g, outlinePen, midPoint, p); }
        }

        /// <summary>
        /// Resize preview: the selected object's shape fitted to outlineRectangle, skipped while
        /// that rectangle has zero width or height.
        /// </summary>
        private void DragHandlePaint(Graphics g) {
            var width = outlineRectangle.Width;
            var height = outlineRectangle.Height;
            ObjectCollection.Draw(g);
            microflow.DrawFlows(g);
            if (width != 0 && height != 0) { DrawDottedPath(g, outlinePen, ((MicroFlowObject) Selection.GetSingle()).GetPath(outlineRectangle)); }
        }

        /// <summary>
        /// Square of 6 screen units converted to canvas units through the zoom, so the marker keeps
        /// its screen size at any zoom; filled blue when active, white otherwise.
        /// </summary>
        private void DrawBezierPoint(Graphics g, Point p, bool active) {
            var s = Util.UnZoomLength(autoCanvas.ZoomPercentage, 6);
            var half = s / 2;
            var brush = active ? Brushes.Blue : Brushes.White;
            g.FillRectangle(brush, p.X - half, p.Y - half, s, s);
            using (var pen = new Pen(Color.Blue))
                g.DrawRectangle(pen, p.X - half, p.Y - half, s, s);
        }

        /// <summary>
        /// Offers connection points only while a flow is edited, leaving out the object at the
        /// flow's fixed end (the origin when the destination is moved and the other way round);
        /// loops are searched recursively for their nested objects.
        /// </summary>
        private void DrawConnectionPoints(Graphics g, MicroFlowObjectCollection collection) {
            if (editFlow != null) {
                foreach (MicroFlowObject flowObj in collection.Objects) {
                    if (flowEndPoint == FlowEndPoint.Destination && flowObj != editFlow.Origin || (flowEndPoint == FlowEndPoint.Origin && flowObj != editFlow.Destination || flowEndPoint == FlowEndPoint.None)) {
                        var points = flowObj.GetConnectionPoints();
                        for (int j = 0; j < points.Count; j++) { flowObj.DrawConnectionPoint(g, j, false, autoCanvas.ZoomPercentage); }
                    }

                    if (flowObj is LoopedActivity) { DrawConnectionPoints(g, ((LoopedActivity) flowObj).ObjectCollection); }
                }
            }
        }

        /// <summary>
        /// New flow preview: when the mouse is on a connection point of another object the flow is
        /// drawn there; otherwise annotations show a dotted line to the snapped mouse and sequence
        /// flows a 45 degree, 10 wide arrow to the raw mouse.
        /// </summary>
        private void DragLinePaint(Graphics g) {
            if (editFlow == null) { return; }

            var p1 = editFlow.Origin.GetConnectionPoints()[editFlow.OriginConnectionIndex];
            var p2 = mouse;
            ObjectCollection.Draw(g);
            microflow.DrawFlows(g);
            DrawConnectionPoints(g, ObjectCollection);
            Pen pen = Flow.GetPen(editFlow, false, true);

            if (nearestConnectionObject != null && nearestConnectionObject != editFlow.Origin) {
                editFlow.Draw(g, editFlow.Origin, editFlow.OriginConnectionIndex, Size.Empty, nearestConnectionObject, nearestConnIndex, Size.Empty, Size.Empty, false, pen, true);
                nearestConnectionObject.DrawConnectionPoint(g, nearestConnIndex, true, autoCanvas.ZoomPercentage);
            }
            else {
                if (editFlow is AnnotationFlow) {
                    DrawDottedLine(g, outlinePen, p1, Util.SnapToGrid(p2));
                }
                else if (editFlow is SequenceFlow) {
                    var arr1 = new ArrowRenderer();
                    arr1.SetThetaInDegrees(45);
                    arr1.Width = 10;
                    arr1.DrawArrow(g, pen, editFlow.ArrowHeadBrush, editFlow.ClosedArrowHead, p1, p2);
                }
            }
            // The origin point is drawn last so it stays visible over the preview line.
            editFlow.Origin.DrawConnectionPoint(g, editFlow.OriginConnectionIndex, false, autoCanvas.ZoomPercentage);
        }

        /// <summary>
        /// Reconnect preview for the destination: hovering the flow's current destination point
        /// keeps its stored Bezier vector, any other point gets that point's default vector; away
        /// from any point a dotted line runs from origin to mouse.
        /// </summary>
        private void DragDestinationConnectionPaint(Graphics g) {
            var flow = (Flow) Selection.GetSingle();
            var p1 = flow.Origin.GetConnectionPoints()[flow.OriginConnectionIndex];
            var p2 = mouse;
            ObjectCollection.Draw(g);
            microflow.DrawFlows(g, Size.Empty, flow, null, true);
            if (nearestConnectionObject != null && flow.Origin != nearestConnectionObject) {
                Size bezierMouse;
                if (nearestConnectionObject == flow.Destination && nearestConnIndex == flow.DestinationConnectionIndex) {
                    bezierMouse = flow.DestinationBezierVector;
                }
                else { bezierMouse = nearestConnectionObject.DefaultBezierVector(nearestConnIndex); }
                Pen pen = Flow.GetPen(flow, false, true);
                flow.Draw(g, flow.Origin, flow.OriginConnectionIndex, flow.OriginBezierVector,
                          nearestConnectionObject, nearestConnIndex, bezierMouse, Size.Empty, false, pen, true);
                DrawConnectionPoints(g, ObjectCollection);
                nearestConnectionObject.DrawConnectionPoint(g, nearestConnIndex, true, autoCanvas.ZoomPercentage);
            }
            else {
                DrawConnectionPoints(g, ObjectCollection);
                DrawDottedLine(g, outlinePen, p1, p2);
            }
        }

        /// <summary>
        /// Mirror of the destination case: the destination stays fixed and the origin follows the
        /// nearest connection point or the mouse.
        /// </summary>
        private void DragOriginConnectionPaint(Graphics g) {
            var flow = (Flow) Selection.GetSingle();
            var p1 = flow.Destination.GetConnectionPoints()[flow.DestinationConnectionIndex];
            var p2 = mouse;
            ObjectCollection.Draw(g);
            microflow.DrawFlows(g, Size.Empty, flow, null, true);
            if (nearestConnectionObject != null && flow.Destination != nearestConnectionObject) {
                Size bezierMouse;
                if (nearestConnectionObject == flow.Origin && nearestConnIndex == flow.OriginConnectionIndex) {
                    bezierMouse = flow.OriginBezierVector;
                }
                else { bezierMouse = nearestConnectionObject.DefaultBezierVector(nearestConnIndex); }
                Pen pen = Flow.GetPen(flow, false, true);
                flow.Draw(g, nearestConnectionObject, nearestConnIndex, bezierMouse,
                          flow.Destination, flow.DestinationConnectionIndex, flow.DestinationBezierVector, Size.Empty,
                          false, pen, true);
                DrawConnectionPoints(g, ObjectCollection);
                nearestConnectionObject.DrawConnectionPoint(g, nearestConnIndex, true, autoCanvas.ZoomPercentage);
            }
            else {
                DrawConnectionPoints(g, ObjectCollection);
                DrawDottedLine(g, outlinePen, p2, p1);
            }
        }

        /// <summary>
        /// Highlights variable relations of the selection: blue for unselected objects defining a
        /// variable a selected object uses, green for unselected objects using a variable a
        /// selected object defines; both lists hold each object once.
        /// </summary>
        private void DrawHighlighting(Graphics g) {
            var penUsedActivity = new Pen(Brushes.Blue, 2);
            var penMceActitity = new Pen(Brushes.Green, 2);
            var usedActivities = new List<MicroFlowObject>();
            var aboveSameActivities = new List<MicroFlowObject>();

            foreach (var selectedObj in Selection.GetAll<MicroFlowObject>()) {
                var allActivities = microflow.GetAll<MicroFlowObject>();
                var objUseVariableInterface = selectedObj as IUseVariableBase;
                var selObjVariableDefinition = selectedObj.GetVariableDefinition();

                // Every object in the microflow is compared by variable name with each selected
                // object, skipping the selected objects themselves.
                foreach (var currentActivity in allActivities) {
                    if (Selection.Contains(currentActivity)) {
                        continue;
                    }
                    if (objUseVariableInterface != null) {
                        var variableDefinition = currentActivity.GetVariableDefinition();
                        if (variableDefinition != null && objUseVariableInterface.GetUsedVariables().Contains(variableDefinition.Name)) {
                            if (!usedActivities.Contains(currentActivity)) {
                                usedActivities.Add(currentActivity);
                            }
                        }
                    }
                    if (selObjVariableDefinition != null) {
                        IUseVariableBase variableSource = currentActivity as IUseVariableBase;
                        if (variableSource != null && variableSource.GetUsedVariables().Contains(selObjVariableDefinition.Name)) {
                            if (!aboveSameActivities.Contains(currentActivity)) {
                                aboveSameActivities.Add(currentActivity);
                            }
                        }
                    }
                }
            }

            // Loops are marked through their iterator drawing; other objects get their shape
            // outline.
            foreach(var usedActivity in usedActivities)
            {
                if (usedActivity is LoopedActivity)
                {
                    var loop = (LoopedActivity) usedActivity;
                    loop.DragDrawIterator(g, Size.Empty, penUsedActivity);
                }
                else
                {
                    g.DrawPath(penUsedActivity, usedActivity.GetPath(usedActivity.GetRectangle()));
                }                        
            }

            foreach (var currentActivity in aboveSameActivities)
            {
                if (currentActivity is LoopedActivity)
                {
                    var loop = (LoopedActivity) currentActivity;
                    loop.DragDrawIterator(g, Size.Empty, penMceActitity);
                    LoopDraggerPaint(g);
                }
                else
                {
                    g.DrawPath(penMceActitity, currentActivity.GetPath(currentActivity.GetRectangle()));
                }
            }
            // Both pens are created per paint and disposed here after the last use.
            penUsedActivity.Dispose();
            penMceActitity.Dispose();
        }

        #region Mouse and key events

        /// <summary>
        /// Mirrors a zoom made on the canvas in the combo box text; the text change runs
        /// cmbZoom_TextChanged, which applies the same percentage and resizes the canvas.
        /// </summary>
        void canvas_Zoom(object sender, EventArgs e) {
            cmbZoom.Text = autoCanvas.ZoomPercentage + "%";
        }

        /// <summary>
        /// Only the left button counts. Any object that is not a loop wins, then a flow, then the
        /// loop, so a flow running through a loop body can still be opened; a loop is selected
        /// before its dialog opens.
        /// </summary>
        private void canvas_MouseDoubleClick(object sender, MouseEventArgs e) {
            if (e.Button != MouseButtons.Left) { return; }
            EditState = EditStateEnum.None;
            var selectedObject = FindObjectAt(e.Location);
            var loopedActivity = selectedObject as LoopedActivity;
            if (selectedObject != null && loopedActivity == null) {
                selectedObject.OnDoubleClick();
                return;
            }
            var flow = FindFlowAt(e.Location);
            if (flow != null) {
                flow.OnDoubleClick();
                return;
            }
            if (loopedActivity != null) {
                Selection.Set(loopedActivity);
                loopedActivity.OnDoubleClick();
            }
        }

        /// <summary>
        /// Typed characters go to the properties pane.
        /// </summary>
        private void canvas_KeyPress(object sender, KeyPressEventArgs e) {
            ModelerGui.Instance.MainForm.PropertiesControl.SendKey(e.KeyChar);
        }

        /// <summary>
        /// Shortcuts work only in the idle state; in any other state Escape returns to the pointer
        /// tool. Home, or an arrow key with nothing selected, cycles start events and End cycles
        /// end events.
        /// </summary>
        private void canvas_KeyDown(object sender, KeyEventArgs e) {
            if (EditState == EditStateEnum.None) {
                if (e.KeyData == (Keys.A | Keys.Control)) { SelectAll(); }

                var navigation = e.KeyData == Keys.Left || e.KeyData == Keys.Right || e.KeyData == Keys.Up || e.KeyData == Keys.Down;
                var notSelected = !Selection.Objects.Any();
                var selectedObject = Selection.GetSingle();

                if (e.KeyData == Keys.Home || notSelected && navigation) { GoToEvent<StartEvent>(); }
                else if (e.KeyData == Keys.End) { GoToEvent<EndEvent>(); }
                else if (selectedObject != null) {
                    // F2 renames the variable, Shift+F2 edits a multiline caption and Return opens
                    // properties; arrows, Ctrl+arrows and the context menu key apply only to
                    // objects, not flows.
                    if (e.KeyData == Keys.F2) { RenameVariable(selectedObject); }
                    if (e.KeyData == (Keys.F2 | Keys.Shift) && selectedObject is IHasMultilineCaption) { EditCaption((IHasMultilineCaption) selectedObject); }
                    if (e.KeyData == Keys.Return) { EditProperties(selectedObject); }

                    var microflowObject = selectedObject as MicroFlowObject;
                    if (microflowObject != null) {
                        HandleNavigationKeys(e.KeyData, microflowObject);
                        HandleMovementKeys(e.KeyData, microflowObject);
                        if (KeysUtil.IsContextMenuKey(e.KeyData)) { OpenContextMenu(microflowObject, microflowObject.GetMiddlePoint()); }
                    }
                }
            }
            else if (e.KeyCode == Keys.Escape) { SelectPointer(); }
        }

        /// <summary>
        /// Ctrl+arrow moves the object's middle by one grid step; the canvas bounds are then
        /// recomputed, keeping the viewport, for any key that reaches this method.
        /// </summary>
        private void HandleMovementKeys(Keys keyData, MicroFlowObject microflowObject) {
            var middle = microflowObject.GetMiddlePoint();

           if(keyData == (Keys.Left | Keys.Control)) {microflowObject.SetMiddlePoint(new Point(middle.X - Util.GridSize, middle.Y));}
           else if(keyData == (Keys.Right | Keys.Control)) {microflowObject.SetMiddlePoint(new Point(middle.X + Util.GridSize, middle.Y));} 
           else if(keyData == (Keys.Up | Keys.Control)) {microflowObject.SetMiddlePoint(new Point(middle.X, middle.Y - Util.GridSize));}
           else if(keyData == (Keys.Down | Keys.Control)) {microflowObject.SetMiddlePoint(new Point(middle.X, middle.Y + Util.GridSize));}
           RebuildContents();
        }

        /// <summary>
        /// Tab enters the first object of a loop, Shift+Tab goes to the loop holding the current
        /// object (two Container levels up), and plain arrows move among objects of the same
        /// collection.
        /// </summary>
        private void HandleNavigationKeys(Keys keyData, MicroFlowObject current) {
            MicroFlowObject target = null;

            if (keyData == Keys.Tab) {
                var loop = current as LoopedActivity;
                if (loop != null && loop.ObjectCollection.Objects.Count > 0) { target = loop.ObjectCollection.Objects[0]; }
            }
            else if (keyData == (Keys.Tab | Keys.Shift)) {
                var parentLoop = current.Container.Container as LoopedActivity;
                if (parentLoop != null) { target = parentLoop; }
            }
            else if (keyData == Keys.Left || keyData == Keys.Right || keyData == Keys.Down || keyData == Keys.Up) {
                var collection = current.Container;
                var candidates = new List<Pair<MicroFlowObject, int>>();
                var currentPoint = current.GetMiddlePoint();

                // A candidate must lie more than 10 units in the arrow's direction; its score
                // counts the off-axis distance three times. Going right from (100,100), (200,100)
                // scores 100 and (140,130) scores 40+90=130, so the farther but better aligned
                // object wins.
                foreach (MicroFlowObject candidate in collection.Objects) {
                    if (candidate != current) {
                        var candidatePoint = candidate.GetMiddlePoint();
                        var dX = Math.Abs(currentPoint.X - candidatePoint.X);
                        var dY = Math.Abs(currentPoint.Y - candidatePoint.Y);
                        var xScore = dX + 3 * dY;
                        var yScore = dY + 3 * dX;
                        if (candidatePoint.X > currentPoint.X + 10 && keyData == Keys.Right) { candidates.Add(new Pair<MicroFlowObject, int>(candidate, xScore)); }
                        if (candidatePoint.X < currentPoint.X - 10 && keyData == Keys.Left) { candidates.Add(new Pair<MicroFlowObject, int>(candidate, xScore)); }
                        if (candidatePoint.Y < currentPoint.Y - 10 && keyData == Keys.Up) { candidates.Add(new Pair<MicroFlowObject, int>(candidate, yScore)); }
                        if (candidatePoint.Y > currentPoint.Y + 10 && keyData == Keys.Down) { candidates.Add(new Pair<MicroFlowObject, int>(candidate, yScore)); }
                    }
                }
                // Lowest score wins; the count check guarantees FirstOrDefault returns a real
                // pair.
                if (candidates.Count > 0) { target = candidates.OrderBy(p => p.Second).FirstOrDefault().First; }
            }
            // The target becomes the only selection and is scrolled into view.
            if (target != null) {
                Selection.Set(target);
                autoCanvas.EnsureVisible(target.GetRectangle());
                Canvas.Invalidate();
            }
        }

        /// <summary>
        /// Finds the name to rename: the object itself as a variable source, else its action as a
        /// source, else an action that may hold a variable and currently does; nothing happens when
        /// none applies.
        /// </summary>
        private void RenameVariable(Object selectedObject) {
            Pointer<string> pointer = null;
            var source = selectedObject as IVariableSource;
            if (source != null) { pointer = NamePointerFromVariableSource(source); }
            else {
                var activity = selectedObject as ActionActivity;
                if (activity != null) {
                    var actionSource = activity.Action as IVariableSource;
                    if (actionSource != null) { pointer = NamePointerFromVariableSource(actionSource); }
                    else {
                        var maybe = activity.Action as IMaybeVariableSource;
                        if (maybe != null && maybe.Variable != null) { pointer = maybe.Variable.NamePointer; }
                    }
                }
            }
            // The rename dialog runs inside a transaction on the microflow labelled "rename
            // variable".
            if (pointer != null) { new RenameVariableForm(microflow, pointer).ShowDialogInTransaction(microflow, "rename variable"); }
        }

        /// <summary>
        /// Parameters are renamed through Rename with CheckAndDo; other sources get VariableName
        /// set directly.
        /// </summary>
        private Pointer<string> NamePointerFromVariableSource(IVariableSource source) {
            var parameter = source as MicroflowParameter;
            if (parameter != null) { return PointerUtil.New(() => parameter.Name, v => parameter.Rename(Zenranix.Modeler.Common.ActionMode.CheckAndDo, v)); }

            return PointerUtil.New(() => source.VariableName, v => source.VariableName = v);
        }

        /// <summary>
        /// Cycles through events of type T in the top-level collection: from one of them it moves
        /// to the next, wrapping with modulo (three events, current index 2, gives 0); otherwise it
        /// starts at the first. No events means no action.
        /// </summary>
        private void GoToEvent<T>() where T : MicroFlowObject {
            var events = microflow.ObjectCollection.Objects.OfType<T>().ToList();

            if (events.Count == 0) { return; }
            var currentObject = Selection.GetSingle() as T;
            var target = events[0];
            if (events.Contains(currentObject)) {
                var currentIndex = (events.IndexOf(currentObject) + 1) % events.Count;
                target = events[currentIndex];
            }
            Selection.Set(target);
            autoCanvas.CenterOn(target.RelativeMiddlePoint);
            Canvas.Invalidate();
        }

        /// <summary>
        /// The caption changes only when the editor closes with OK.
        /// </summary>
        private static void EditCaption(IHasMultilineCaption hasCaption) {
            using (var form = new StringEditorForm("Caption", hasCaption.Caption)) {
                if (form.ShowDialog() == DialogResult.OK) { hasCaption.Caption = form.Value; }
            }
        }

        /// <summary>
        /// Drops every selected object that a selected loop contains, so afterwards no loop and one
        /// of its nested objects are selected together; removals are gathered first so the
        /// selection is not changed while it is enumerated.
        /// </summary>
        private void FilterSelection() {
            var toBeRemovedObjects = new HashSet<MicroFlowObject>();
            foreach (MicroFlowObject element in Selection.Objects.OfType<MicroFlowObject>()) {
                foreach (LoopedActivity loop in Selection.GetAll<LoopedActivity>()) {
                    if (loop != element && loop.Contains(element)) { toBeRemovedObjects.Add(element); }
                }
            }

            foreach (MicroFlowObject toBeRemovedObject in toBeRemovedObjects) {
                Selection.Remove(toBeRemovedObject);
            }
        }

        /// <summary>
        /// A single visible selection seeds outlineRectangle with its rectangle; anything else
        /// resets it to empty.
        /// </summary>
        void SelectionOnChanged() {
            var selected = Selection.GetSingle();
            if (selected is IVisibleObject) { outlineRectangle = ((IVisibleObject) selected).GetRectangle(); }
            else { outlineRectangle = Rectangle.Empty; }
            canvas.Invalidate();
        }

        private void canvas_MouseDown(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left) { LeftMouseDown(e); }
            else if (e.Button == MouseButtons.Right) { RightMouseDown(e); }
        }

        /// <summary>
        /// Right clicks are ignored during an edit. A click on an object that is part of a multiple
        /// selection opens the group menu; otherwise a single item is selected first.
        /// </summary>
        private void RightMouseDown(MouseEventArgs mouseEventArgs) {
            if (EditState != EditStateEnum.None) { return; }
            var clickedObj = FindObjectAt(mouseEventArgs.Location);
            if (Selection.Objects.Count() > 1 && Selection.Contains(clickedObj)) { HandleMultiSelectionRightDown(mouseEventArgs); }
            else { HandleNoMultiSelectRightMouseDown(mouseEventArgs, clickedObj); }
            canvas.Invalidate();
        }

        /// <summary>
        /// Same priority as double click: a non-loop object, then a flow, then a loop, else the
        /// selection is cleared and no menu opens.
        /// </summary>
        private void HandleNoMultiSelectRightMouseDown(MouseEventArgs mouseEventArgs, MicroFlowObject clickedObj) {
            var loop = clickedObj as LoopedActivity;
            var flow = FindFlowAt(mouseEventArgs.Location);
            if (clickedObj != null && loop == null) { SelectMicroFlowObject(clickedObj); }
            else if (flow != null) { Selection.Set(flow); }
            else if (loop != null) { SelectMicroFlowObject(loop); }
            else { Selection.Clear(); }
            var selectedObject = Selection.GetSingle();
            if (selectedObject != null) { OpenContextMenu(selectedObject, mouseEventArgs.Location); }
        }

        /// <summary>
        /// Menu items come from ContextMenuGenerator with the snapped mouse position; with no items
        /// no menu appears, and closing the menu resets the edit state.
        /// </summary>
        private void OpenContextMenu(object obj, Point location) {
            var menuItems = ContextMenuGenerator.Generate(obj, this, gridMouse);
            if (menuItems.Any()) {
                var menu = new SingleUseContextMenuStrip();
                menu.Items.AddRange(menuItems.ToArray());
                menu.Closed += contextMenu_Closed;
                autoCanvas.ShowContextMenu(menu, location);
            }
        }

        /// <summary>
        /// Group menu: extraction checks CanBeExtracted and shows its reason on failure; Cut, Copy,
        /// Paste and Delete are enabled by the same checks as the main edit menu, and each command
        /// ends in the idle state.
        /// </summary>
        private void HandleMultiSelectionRightDown(MouseEventArgs mouseEventArgs) {
            var menu = new SingleUseContextMenuStrip();
            menu.Items.Add("Extract submicroflow...", null, delegate {
                var refactoring = new MicroflowRefactoring(Selection, microflow);
                string reason;
                if (refactoring.CanBeExtracted(out reason)) { refactoring.Extract(); }
                else { Dialogs.Error("Selection cannot be extracted into a new microflow, because " + reason); }
                EditState = EditStateEnum.None;
            });
            menu.Items.Add(new ToolStripSeparator());
            var itemCut = new ToolStripMenuItem("Cut", Resources.Cut, delegate {
                ModelerGui.Instance.MenuEditCut();
                EditState = EditStateEnum.None;
            }) { Enabled = CanCut() };
            menu.Items.Add(itemCut);
            var itemCopy = new ToolStripMenuItem("Copy", Resources.Copy, delegate {
                ModelerGui.Instance.MenuEditCopy();
                EditState = EditStateEnum.None;
            }) { Enabled = CanCopy() };
            menu.Items.Add(itemCopy);
            var itemPaste = new ToolStripMenuItem("Paste", Resources.Paste, delegate {
                ModelerGui.Instance.MenuEditPaste();
                EditState = EditStateEnum.None;
            }) { Enabled = CanPaste(ModelerGui.Instance.Clipboard) };
            menu.Items.Add(itemPaste);
            var itemDelete = new ToolStripMenuItem("Delete", Resources.Delete, delegate {
                ModelerGui.Instance.MenuEditDelete();
                EditState = EditStateEnum.None;
            }) { Enabled = CanDelete() };
            menu.Items.Add(itemDelete);
            menu.Closed += contextMenu_Closed;

            autoCanvas.ShowContextMenu(menu, mouseEventArgs.Location);
        }

        private void contextMenu_Closed(object sender, ToolStripDropDownClosedEventArgs e) {
            EditState = EditStateEnum.None;
        }

        /// <summary>
        /// Selects the top-level objects only; flows are not added.
        /// </summary>
        private void SelectAll() {
            var allObjects = microflow.ObjectCollection.Objects.Cast<object>().ToList();
            Selection.SetMany(allObjects);
        }

        /// <summary>
        /// Priority on a left click: a resize handle of the selected object, an end or control
        /// point of the selected flow, any connection point (starts a new flow), then a flow, an
        /// object, or empty space for a rubber band.
        /// </summary>
        private void LeftMouseDown(MouseEventArgs e) {
            mouse = e.Location;

            var clickedObj = FindObjectAt(mouse);
            var clickedLoop = clickedObj as LoopedActivity;
            var clickedFlow = FindFlowAt(mouse);

            // A loop counts as clicked only on its selection rectangle; a click elsewhere in its
            // body falls through to flows or a rubber band.
            if (clickedLoop != null) {
                if (!clickedLoop.GetSelectionRectangle(autoCanvas.ZoomPercentage).Contains(mouse)) { clickedObj = null; }
            }

            if (EditState == EditStateEnum.None) {
                var selectedObj = Selection.GetSingle();

                var selMfObj = selectedObj as MicroFlowObject;
                if (selMfObj != null && selMfObj.IsResizable) {
                    if (selMfObj.FindDragHandle(mouse, autoCanvas.ZoomPercentage) != DragHandle.None) { EditState = EditStateEnum.DragHandle; }
                }

                var selFLow = selectedObj as Flow;
                if (selFLow != null) {
                    // The selected flow becomes editFlow even when no end is hit, so a new flow
                    // started from a connection point takes its type.
                    editFlow = selFLow;
                    if (nearestConnectionObject == editFlow.Origin && nearestConnIndex == editFlow.OriginConnectionIndex) {
                        EditState = EditStateEnum.DragOriginConnection;
                        flowEndPoint = FlowEndPoint.Origin;
                    }
                    else if (nearestConnectionObject == editFlow.Destination && nearestConnIndex == editFlow.DestinationConnectionIndex) {
                        EditState = EditStateEnum.DragDestinationConnection;
                        flowEndPoint = FlowEndPoint.Destination;
                    }
                    else if (editFlow.IsCurved && flowEndPoint != FlowEndPoint.None) { EditState = EditStateEnum.DragBezierPoint; }
                }

                // A connection point in range starts a new flow from it with no destination yet;
                // the mouse-move prototype in editFlow decides sequence or annotation.
                if (EditState == EditStateEnum.None && nearestConnectionObject != null) {
                    if (editFlow is SequenceFlow) { editFlow = new SequenceFlow(microflow, nearestConnectionObject, nearestConnIndex, null, 0); }
                    else if (editFlow is AnnotationFlow) { editFlow = new AnnotationFlow(microflow, nearestConnectionObject, nearestConnIndex, null, 0); }
                    EditState = EditStateEnum.DragLine;
                    flowEndPoint = FlowEndPoint.Destination;
                }

                if (EditState == EditStateEnum.None) {
                    // A flow wins over empty space or a loop body, but not over any other object.
                    if (clickedFlow != null && (clickedObj == null || clickedObj is LoopedActivity)) { Selection.Set(clickedFlow); }
                    else if (clickedObj != null) {
                        // Clicking an already selected object keeps the selection so the whole
                        // group can be dragged; with Ctrl it removes the object instead.
                        if (Selection.Contains(clickedObj)) {
                            if (KeysUtil.ControlPressed()) { Selection.Remove(clickedObj); }
                            else {
                                // The grip offset and outline are taken now so the drag preview
                                // starts exactly under the object.
                                var middle = clickedObj.GetMiddlePoint();
                                clickOffset.Width = mouse.X - middle.X;
                                clickOffset.Height = mouse.Y - middle.Y;
                                outlineRectangle = ComputeOutline(clickedObj, gridMouse);
                                leftMouseDownPoint = mouse;
                                EditState = EditStateEnum.LeftMouseDown;
                                dragObj = clickedObj;
                            }
                        }
                        else if (KeysUtil.ControlPressed()) { Selection.Add(clickedObj); }
                        else {
                            SelectMicroFlowObject(clickedObj);
                            leftMouseDownPoint = mouse;
                            EditState = EditStateEnum.LeftMouseDown;
                            dragObj = clickedObj;
                        }
                        FilterSelection();
                    }
                    else if (Selection.Objects.FirstOrDefault() is MicroFlowObject && KeysUtil.ControlPressed()) {
                        dragSelectionStartPoint = mouse;
                        EditState = EditStateEnum.DragSelectionRectangle;
                    }
                    else {
                        Selection.Clear();
                        dragSelectionStartPoint = mouse;
                        EditState = EditStateEnum.DragSelectionRectangle;
                    }
                }
            }
            canvas.Invalidate();
        }

        /// <summary>
        /// Records the grip offset from the object's middle before making it the only selection.
        /// </summary>
        private void SelectMicroFlowObject(MicroFlowObject flowObj) {
            var middle = flowObj.GetMiddlePoint();
            clickOffset.Width = mouse.X - middle.X;
            clickOffset.Height = mouse.Y - middle.Y;
            Selection.Set(flowObj);
        }

        /// <summary>
        /// Corner handles get diagonal resize cursors; anything else gets the arrow.
        /// </summary>
        private static Cursor HandleToCursor(DragHandle handle) {
            switch (handle) {
                case DragHandle.TopLeft:
                case DragHandle.BottomRight:
                    return Cursors.SizeNWSE;
                case DragHandle.TopRight:
                case DragHandle.BottomLeft:
                    return Cursors.SizeNESW;
                default:
                    return Cursors.Arrow;
            }
        }

        /// <summary>
        /// Each move first refreshes the nearest connection point and resets the cursor, then
        /// updates the state's preview fields and repaints.
        /// </summary>
        private void canvas_MouseMove(object sender, MouseEventArgs e) {
            FindNearestConnection(out nearestConnectionObject, out nearestConnIndex, e.Location);
            Canvas.Cursor = Cursors.Arrow;

            mouse = e.Location;
            gridMouse = Util.SnapToGrid(e.Location);

            var selObj = Selection.GetSingle() as MicroFlowObject;
            switch (EditState) {
                // Idle: finds the resize handle under the mouse, which end of a selected flow is
                // hovered, and prepares a prototype flow (annotation flow next to an annotation,
                // sequence flow otherwise) unless the hovered point is an end of the selected
                // flow.
                case EditStateEnum.None:
                    editFlow = null;
                    if (selObj != null) {
                        nearestHandle = selObj.IsResizable ? selObj.FindDragHandle(e.Location, autoCanvas.ZoomPercentage) : DragHandle.None;
                        if (nearestHandle != DragHandle.None) { Canvas.Cursor = HandleToCursor(nearestHandle); }
                    }
                    var selFlow = Selection.GetSingle() as Flow;
                    if (selFlow != null) {
                        flowEndPoint = selFlow.GetFlowEndPoint(e.Location, autoCanvas.ZoomPercentage);
                        editFlow = selFlow;
                    }
                    else { flowEndPoint = FlowEndPoint.None; }

                    if (nearestConnectionObject != null) {
                        if (selFlow == null || CanConnect(nearestConnectionObject, nearestConnIndex, selFlow)) {
                            if (nearestConnectionObject is Annotation) { editFlow = new AnnotationFlow(microflow); }
                            else { editFlow = new SequenceFlow(microflow); }
                        }
                    }
                    break;
                case EditStateEnum.LeftMouseDown:
                    // An armed click becomes a drag once the mouse moves more than 5 screen units,
                    // converted to canvas units through the zoom, along either axis.
                    var minSize = Util.UnZoomLength(autoCanvas.ZoomPercentage, 5);
                    if (Math.Abs(leftMouseDownPoint.X - mouse.X) > minSize || Math.Abs(leftMouseDownPoint.Y - mouse.Y) > minSize) {
                        EditState = EditStateEnum.DragMicroFlowObject;
                    }
                    break;
                case EditStateEnum.DrawMicroFlowObject:
                    outlineRectangle = ComputeOutline(newMicroFlowObj, gridMouse);
                    break;
                case EditStateEnum.DragMicroFlowObject:
                    outlineRectangle = ComputeOutline(dragObj, gridMouse);
                    break;
                case EditStateEnum.DragHandle:
                    // A resize is bounded by the rectangle of the object's enclosing container
                    // owner.
                    if (selObj != null) {
                        var containerRect = selObj.Container.Container.GetRectangle();
                        outlineRectangle = ComputeOutlineDragHandle(selObj, containerRect);
                    }
                    break;
            }

            autoCanvas.ViewPort.Invalidate();
        }

        /// <summary>
        /// False only when the point is the flow's origin point, or, when obj is not the origin,
        /// its destination point.
        /// </summary>
        private static bool CanConnect(MicroFlowObject obj, int connIndex, Flow flow) {
            if (flow.Origin == obj) {
                if (flow.OriginConnectionIndex == connIndex) { return false; }
            }
            else if (flow.Destination == obj && flow.DestinationConnectionIndex == connIndex) { return false; }
            return true;
        }

        private void canvas_MouseUp(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left) { LeftMouseUp(e); }
        }

        /// <summary>
        /// Commits the gesture for the current state, resets the grip offset and repaints; the
        /// collection under the outline's middle is where a new object is added.
        /// </summary>
        private void LeftMouseUp(MouseEventArgs e) {
            var selectedObject = Selection.Objects.FirstOrDefault() as MicroFlowObject;
            var collectionUnderMouse = microflow.FindCollectionAt(Util.GetMiddlePoint(outlineRectangle) - clickOffset, selectedObject);

            switch (EditState) {
                // A click without movement keeps the new selection and returns to the pointer
                // tool.
                case EditStateEnum.LeftMouseDown:
                    SelectPointer();
                    break;
                case EditStateEnum.DrawMicroFlowObject:
                    // A copy of the template is added, so the template stays reusable; an object
                    // placed on a sequence flow is inserted into it when it accepts that flow both
                    // incoming and outgoing.
                    var copyable = (ICopyable) newMicroFlowObj;
                    if (copyable != null) {
                        var tempFlowObj = (MicroFlowObject) copyable.GetCopy();
                        UndoManager.Do(ObjectCollection, "add " + tempFlowObj.Type(true), () => {
                            collectionUnderMouse.AddMicroFlowObject(tempFlowObj, outlineRectangle);
                            var insertFlow = microflow.FindFlowAt(outlineRectangle, null) as SequenceFlow;
                            if (insertFlow != null && tempFlowObj.AcceptsIncomingFlow(insertFlow) && tempFlowObj.AcceptsOutgoingFlow(insertFlow)) {
                                insertFlow.InsertFlowObject(Util.GetMiddlePoint(outlineRectangle), tempFlowObj);
                            }
                        });
                        // Parameters open their dialog at once; holding Shift stays in placement
                        // mode for another object of the same kind.
                        if (tempFlowObj is MicroflowParameter) { tempFlowObj.OnDoubleClick(); }
                        Selection.Set(tempFlowObj);
                        if (!KeysUtil.ShiftPressed()) {
                            SelectPointer();
                        }
                    }
                    break;

                case EditStateEnum.DragMicroFlowObject:
                    var draggedObjects = Selection.Objects.OfType<MicroFlowObject>().ToList();
                    if (draggedObjects.Any()) {
                        var dragRect = dragObj.GetRectangle();
                        var offset = new Size(outlineRectangle.X - dragRect.X, outlineRectangle.Y - dragRect.Y);
                        // Every dragged object gets the offset used by the preview, inside one
                        // undo step.
                        UndoManager.Do(ObjectCollection, "drag selection", delegate {
                            foreach (MicroFlowObject obj in draggedObjects) {
                                var position = obj.GetMiddlePoint() + offset;
                                var newRectangle = Util.GetRectangle(position, obj.Size);

                                // Objects whose loop is also dragged are skipped because they move
                                // with it.
                                if (!(obj.Container.Container is LoopedActivity && draggedObjects.Contains((LoopedActivity)obj.Container.Container)))
                                {
                                    // The object changes collection only when it lands in a
                                    // different one that is not inside a dragged loop.
                                    var targetCollection = microflow.FindCollectionAt(position, obj);
                                    if (obj.Container != targetCollection && !draggedObjects.Contains(targetCollection.Container as LoopedActivity)) {
                                        obj.MoveToProcess(targetCollection, newRectangle);
                                    }
                                    obj.SetMiddlePoint(newRectangle.GetMiddlePoint());
                                    SequenceFlow possibleFlow;
                                    // Loops ignore their own internal flows when looking for a
                                    // flow to be inserted into.
                                    if (obj is LoopedActivity) {
                                        var nested = (LoopedActivity) obj;
                                        possibleFlow = microflow.FindFlowAt(newRectangle, nested.GetInternalFlows()) as SequenceFlow;
                                        if (nested.IsInternalFlow(possibleFlow)) { continue; }
                                    }
                                    else { possibleFlow = microflow.FindFlowAt(newRectangle, null) as SequenceFlow; }
                                    // Insertion into a flow also needs both flow ends outside the
                                    // dragged set, so moving a connected group does not splice it
                                    // into its own flows.
                                    if (possibleFlow != null && obj.AcceptsIncomingFlow(possibleFlow) && obj.AcceptsOutgoingFlow(possibleFlow) && !draggedObjects.Contains(possibleFlow.Origin) && !draggedObjects.Contains(possibleFlow.Destination)) {
                                        possibleFlow.InsertFlowObject(Util.GetMiddlePoint(newRectangle), obj);    
                                    }
                                }
                            }
                        });
                    }
                    SelectPointer();
                    break;
                case EditStateEnum.DragHandle:
                    if (selectedObject != null) {
                        // Resizes to the previewed outline; Shift is passed on as in
                        // ComputeOutlineDragHandle.
                        UndoManager.Do(ObjectCollection, "resize flow object", delegate {
                                                                                    selectedObject.Resize(outlineRectangle, nearestHandle,
                                                                                                          KeysUtil.ShiftPressed());
                                                                                    EditState = EditStateEnum.None;
                                                                                });
                        SelectPointer();
                    }
                    break;
                case EditStateEnum.DragLine:
                    // Dropping on a connection point of another object completes the flow in one
                    // undo step; sequence flows then fix their case values.
                    if (nearestConnectionObject != null) {
                        if (editFlow != null && nearestConnectionObject != editFlow.Origin) {
                            UndoManager.Do(Document, "add flow", delegate {
                                editFlow.SetDestination(nearestConnectionObject, nearestConnIndex);
                                editFlow.Init();
                                microflow.AddFlow(editFlow);
                                Selection.Clear();
                                if (editFlow is SequenceFlow) { ((SequenceFlow) editFlow).FixCaseValues(); }
                            });
                        }
                    }
                    else if (editFlow is SequenceFlow) {
                        editFlow = new SequenceFlow(microflow, editFlow.Origin, editFlow.OriginConnectionIndex, null, 0);
                        ShowNewDestinationContextMenu(gridMouse, editFlow);
                    }
                    SelectPointer();
                    break;
                case EditStateEnum.DragDestinationConnection:
                    // Reconnection is skipped when the target is the object at the flow's other
                    // end.
                    var flow = (Flow) Selection.GetSingle();
                    if (nearestConnectionObject != null && flow.Origin != nearestConnectionObject) {
                        flow.SetDestination(nearestConnectionObject, nearestConnIndex);
                    }
                    SelectPointer();
                    break;
                case EditStateEnum.DragOriginConnection:
                    flow = (Flow) Selection.GetSingle();
                    if (nearestConnectionObject != null && flow.Destination != nearestConnectionObject) {
                        flow.SetOrigin(nearestConnectionObject, nearestConnIndex);
                    }
                    SelectPointer();
                    break;
                // The dragged control point is stored as a vector from its connection point to the
                // snapped mouse.
                case EditStateEnum.DragBezierPoint:
                    if (flowEndPoint == FlowEndPoint.Origin) {
                        var p1 = editFlow.Origin.GetConnectionPoints()[editFlow.OriginConnectionIndex];
                        editFlow.OriginBezierVector = SubtractPoints(gridMouse, p1);
                    }
                    else if (flowEndPoint == FlowEndPoint.Destination) {
                        var p2 = editFlow.Destination.GetConnectionPoints()[editFlow.DestinationConnectionIndex];
                        editFlow.DestinationBezierVector = SubtractPoints(gridMouse, p2);
                    }
                    SelectPointer();
                    break;
                // Ctrl adds the enclosed top-level objects. An empty band selects the loop under
                // the cursor, since clicks in a loop body start a band, or clears; otherwise the
                // enclosed objects replace the selection.
                case EditStateEnum.DragSelectionRectangle:
                    var rect = Util.GetRectangle(dragSelectionStartPoint, mouse);
                    var objects = microflow.ObjectCollection.GetObjectInsideRectangle(rect);
                   
                    if (KeysUtil.ControlPressed()) { Selection.AddMany(objects); }
                    else if (objects.Count == 0) {
                        var loop = FindObjectAt(e.Location) as LoopedActivity;
                        if (loop != null) { Selection.Set(loop); }
                        else { Selection.Clear(); }
                    }
                    else { Selection.SetMany(objects); }
                    FilterSelection();
                    SelectPointer();
                    break;
            }
            clickOffset = Size.Empty;
            canvas.Invalidate();
        }

        /// <summary>
        /// Microflow objects can always be dropped; other data needs a target that accepts it, or
        /// empty space and a registered action creator for it.
        /// </summary>
        private void canvas_DragOver(object sender, DragEventArgs e) {
            var dropped = DragDropUtil.GetModelerData(e.Data);
            var objDroppedOn = FindObjectAt(new Point(e.X, e.Y));
            if (dropped is MicroFlowObject) { e.Effect = DragDropEffects.Move; }
            else {
                if (objDroppedOn is IDragDropTarget) {
                    if (((IDragDropTarget) objDroppedOn).Accepts(dropped).Successful) { e.Effect = DragDropEffects.Move; }
                    else { e.Effect = DragDropEffects.None; }
                }
                else if (objDroppedOn == null && PluginBase<ActionCreatorRegistry>.Instance.CanCreateAction(dropped)) { e.Effect = DragDropEffects.Move; }
                else { e.Effect = DragDropEffects.None; }
            }
        }

        private void canvas_DragDrop(object sender, DragEventArgs e) {
            // Activate this tab as needed for eg. drag selection 
            ModelerGui.Instance.MainForm.ActivateTab(this);

            // Data with an action creator dropped on empty space becomes a new action activity
            // wrapping the created action.
            var model = DragDropUtil.GetModelerData(e.Data);
            var position = new Point(e.X, e.Y);
            var objectDropped = FindObjectAt(position);

            // Try creating action and intermediate activity if not dropped on top of something else yet
            if (objectDropped == null && PluginBase<ActionCreatorRegistry>.Instance.CanCreateAction(model)) {
                MicroflowAction action = PluginBase<ActionCreatorRegistry>.Instance.CreateAction(model);
                model = new ActionActivity(null) { Action = action };
            }

            // Drop activity
            if (model is MicroFlowObject) {
                // A copy is placed at the snapped drop point in the collection there and, as with
                // toolbox placement, inserted into a sequence flow it lands on when it accepts it
                // both ways.
                var tempFlowObj = ((MicroFlowObject) model).MakeCopy(microflow.ObjectCollection);
                var snappedLocation = Util.SnapToGrid(position);
                var collectionUnderMouse = microflow.FindCollectionAt(snappedLocation, tempFlowObj);
                UndoManager.Do(ObjectCollection, "add " + tempFlowObj.Type(true), () => {
                    collectionUnderMouse.AddMicroFlowObject(tempFlowObj, snappedLocation);
                    var flow = microflow.FindFlowAt(Util.GetRectangle(snappedLocation, tempFlowObj.Size), null) as SequenceFlow;
                    if (flow != null && tempFlowObj.AcceptsIncomingFlow(flow) && tempFlowObj.AcceptsOutgoingFlow(flow)) {
                        flow.InsertFlowObject(snappedLocation, tempFlowObj);
                    }
                });
                if (tempFlowObj is MicroflowParameter) { tempFlowObj.OnDoubleClick(); }
                Selection.Set(tempFlowObj);
            }

                // Drag onto activity
            else if (objectDropped is IDragDropTarget) { ((IDragDropTarget) objectDropped).Drop(model, position); }
        }

        #endregion

        /// <summary>
        /// Canvas bounds come from the top-level object rectangles plus CANVAS_MARGIN;
        /// retainViewPort chooses whether the current scroll position is kept.
        /// </summary>
        private void UpdateCanvasDimensions(bool retainViewPort) {
            var objects = new List<MicroFlowObject>(microflow.ObjectCollection.Objects);
            var rects = objects.ConvertAll(obj => obj.GetRectangle());

            autoCanvas.DetermineCanvasDimensions(rects, CANVAS_MARGIN, retainViewPort);
        }

        #region Focus Element Event Handler

        /// <summary>
        /// Only objects stored within this microflow (third argument true) are selected and
        /// centred.
        /// </summary>
        public override void FocusElement(IDocumentObject obj) {
            if (StorageUtil.Contains<IStorageObject>(microflow, obj, true)) { SelectAndCenter(obj); }
        }

        /// <summary>
        /// Objects and flows are centred on their middle; any other object type centres on the
        /// origin.
        /// </summary>
        private void SelectAndCenter(IDocumentObject focusObject) {
            Selection.Set(focusObject);
            var midPoint = Point.Empty;
            if (focusObject is MicroFlowObject) { midPoint = (focusObject as MicroFlowObject).GetMiddlePoint(); }
            else if (focusObject is Flow) { midPoint = (focusObject as Flow).GetMiddlePoint(); }
            autoCanvas.CenterOn(midPoint);
        }

        #endregion

        /// <summary>
        /// Returns the first connection point in range, not the closest. The range is 4 screen
        /// units when the point is inside the object's shape and 10 outside, leaving most of the
        /// interior for selecting and dragging.
        /// </summary>
        private void FindNearestConnection(out MicroFlowObject flowObj, out int connIndex, Point point) {
            foreach (MicroFlowObject microflowObject in microflow.GetAllMicroFlowObjects(true)) {
                var detectionDistance = microflowObject.GetPath(microflowObject.GetRectangle()).IsVisible(point) ? Util.UnZoomLength(autoCanvas.ZoomPercentage, 4) : Util.UnZoomLength(autoCanvas.ZoomPercentage, 10);
                var connPoints = microflowObject.GetConnectionPoints();
                for (var j = 0; j < connPoints.Count; j++) {
                    if (Util.Distance(connPoints[j], point) < detectionDistance) {
                        flowObj = microflowObject;
                        connIndex = j;
                        return;
                    }
                }
            }
            flowObj = null;
            connIndex = 0;
        }

        /// <summary>
        /// Difference of two points as a Size, used for Bezier vectors.
        /// </summary>
        private static Size SubtractPoints(Point p0, Point p1) {
            return new Size(p0.X - p1.X, p0.Y - p1.Y);
        }

        #region Drag handle

        /// <summary>
        /// Leaves every edit mode, checks the pointer button and repaints.
        /// </summary>
        private void SelectPointer() {
            EditState = EditStateEnum.None;
            CheckToolStrips(btnPointer);
            canvas.Invalidate();
        }
        
        /// <summary>
        /// Alignment guides: middles of all other objects, nested ones included, that share exactly
        /// the X or the Y of the point; none without an object.
        /// </summary>
        private IEnumerable<Point> ComputeSnapPoints(Point point, MicroFlowObject _dragObj) {
            var candidates = new List<Point>();
            if (_dragObj == null) { return candidates; }
            foreach (MicroFlowObject flowObj in microflow.GetAllMicroFlowObjects(true)) {
                var objPoint = flowObj.GetMiddlePoint();
                if (flowObj != _dragObj) {
                    if (objPoint.X == point.X || objPoint.Y == point.Y) { candidates.Add(objPoint); }
                }
            }
            return candidates;
        }

        /// <summary>
        /// A single selected object uses MicroflowBase.ComputeOutline; otherwise the rectangle
        /// keeps the object's size centred on the snapped (location - clickOffset), so a 100 by 60
        /// object centred at (200,120) gives left 150, top 90.
        /// </summary>
        private Rectangle ComputeOutline(MicroFlowObject flowObj, Point location) {
            if (Selection.GetSingle() == flowObj) { return MicroflowBase.ComputeOutline(Util.SnapToGrid(location - clickOffset), flowObj.Size); }
            var rect = flowObj.GetRectangle();
            var left = Util.SnapToGrid(location - clickOffset).X - (rect.Width / 2);
            var top = Util.SnapToGrid(location - clickOffset).Y - (rect.Height / 2);
            return new Rectangle(left, top, rect.Width, rect.Height);
        }

        /// <summary>
        /// Computes the resized rectangle for the handle drag, staying inside the container and no
        /// smaller than the object's minimum rectangle.
        /// </summary>
        private Rectangle ComputeOutlineDragHandle(MicroFlowObject obj, Rectangle containerRect) {
            var shiftPressed = KeysUtil.ShiftPressed();
            var origRect = obj.GetRectangle();
            var minimumRect = obj.GetMinimumRectangle(shiftPressed, nearestHandle);
            int left = origRect.X,
                width = origRect.Width,
                top = origRect.Y,
                height = origRect.Height;
            int midX = origRect.GetMiddlePoint().X,
                midY = origRect.GetMiddlePoint().Y;

            // With Shift the middle stays fixed and each side is twice the mouse's distance from
            // it. Example: X 100, width 80 (middle 140) in a container from 0 to 400 gives
            // maxDistL min(100,220)=100, so at most 280; mouse at X 200 gives width 120 and left
            // 80. The minimum is applied last and wins.
            if (shiftPressed) {
                var maxDistL = Math.Min(origRect.X - containerRect.X, containerRect.Right - origRect.Right);
                var minDistL = Math.Min(minimumRect.Left - origRect.Left, origRect.Right - minimumRect.Right);
                var maxL = origRect.Width + 2 * maxDistL;
                var minL = origRect.Width - 2 * minDistL;
                width = Math.Min(maxL, Math.Abs(midX - gridMouse.X) * 2);
                if (width < minL) { width = minL; }
                left = midX - width / 2;

                var maxDistH = Math.Min(origRect.Y - containerRect.Y, containerRect.Bottom - origRect.Bottom);
                var minDistH = Math.Min(minimumRect.Top - origRect.Top, origRect.Bottom - minimumRect.Bottom);
                var maxH = origRect.Height + 2 * maxDistH;
                var minH = origRect.Height - 2 * minDistH;
                height = Math.Min(maxH, Math.Abs(midY - gridMouse.Y) * 2);
                if (height < minH) { height = minH; }
                top = midY - height / 2;
            }
            else {
                // Without Shift the corner opposite the handle stays fixed; each size is snapped
                // to twice the grid, at least the minimum and at most the distance to the
                // container edge reduced to twice the grid.
                if (nearestHandle == DragHandle.TopLeft || nearestHandle == DragHandle.TopRight) {
                    var maxH = Util.DecreaseToTwiceGrid(origRect.Bottom - containerRect.Top);
                    var minH = origRect.Bottom - minimumRect.Top;
                    height = Math.Min(maxH, Util.SnapToTwiceGrid(Math.Max(origRect.Bottom - gridMouse.Y, minH)));
                    top = origRect.Bottom - height;
                }
                if (nearestHandle == DragHandle.BottomLeft || nearestHandle == DragHandle.BottomRight) {
                    var maxH = Util.DecreaseToTwiceGrid(containerRect.Bottom - origRect.Top);
                    var minH = minimumRect.Bottom - origRect.Top;
                    height = Math.Min(maxH, Util.SnapToTwiceGrid(Math.Max(gridMouse.Y - origRect.Top, minH)));
                }
                if (nearestHandle == DragHandle.BottomLeft || nearestHandle == DragHandle.TopLeft) {
                    var maxW = Util.DecreaseToTwiceGrid(origRect.Right - containerRect.Left);
                    var minW = origRect.Right - minimumRect.Left;
                    width = Math.Min(maxW, Util.SnapToTwiceGrid(Math.Max(origRect.Right - gridMouse.X, minW)));
                    left = origRect.Right - width;
                }
                if (nearestHandle == DragHandle.BottomRight || nearestHandle == DragHandle.TopRight) {
                    var maxW = Util.DecreaseToTwiceGrid(containerRect.Right - origRect.Left);
                    var minW = minimumRect.Right - origRect.Left;
                    width = Math.Min(maxW, Util.SnapToTwiceGrid(Math.Max(gridMouse.X - origRect.Left, minW)));
                }
            }
            return new Rectangle(left, top, width, height);
        }

        /// <summary>
        /// First flow closer than 10 screen units, converted through the zoom.
        /// </summary>
        private Flow FindFlowAt(Point location) {
            var detectionDistance = Util.UnZoomLength(autoCanvas.ZoomPercentage, 10);
            foreach (var flow in microflow.Flows) {
                if (flow.GetDistance(location) < detectionDistance) { return flow; }
            }
            return null;
        }

        /// <summary>
        /// Ordinary objects are searched before the nested activities, so an object inside a loop
        /// wins over the loop around it.
        /// </summary>
        private MicroFlowObject FindObjectAt(Point location) {
            foreach (MicroFlowObject flowObject in microflow.GetAllMicroFlowObjects(false)) {
                if (flowObject.Contains(location)) { return flowObject; }
            }
            foreach (var loopedActivity in microflow.GetAllNestedActivities(false)) {
                if (loopedActivity.Contains(location)) { return loopedActivity; }
            }
            return null;
        }

        private LoopedActivity FindLoopAt(Point location) {
            foreach (var loopedActivity in microflow.GetAllNestedActivities(false)) {
                if (loopedActivity.Contains(location)) { return loopedActivity; }
            }
            return null;
        }

        /// <summary>
        /// Offers objects to create at the drop point joined to the new flow, plus Cancel; closing
        /// the menu in any way returns to the pointer tool. Without a collection there only Cancel
        /// is shown.
        /// </summary>
        private void ShowNewDestinationContextMenu(Point location, Flow newFlow) {
            var items = new List<ToolStripItem>();
            if (newFlow is SequenceFlow) {
                var collection = microflow.FindCollectionAt(location, null);
                if (collection != null) {
                    foreach (var item in AddObjectAndFlowMenuItems(newFlow, collection, location)) { items.Add(item); }
                }
            }
            items.Add(new ToolStripSeparator());
            items.Add(new ToolStripMenuItem("Cancel", imgDelete, delegate { SelectPointer(); }));

            var menu = new SingleUseContextMenuStrip();
            menu.Closed += delegate { SelectPointer(); };
            foreach (var item in items) { menu.Items.Add(item); }
            autoCanvas.ShowContextMenu(menu, location);
        }

        /// <summary>
        /// Each item builds its object with the top-level collection but adds it, with the flow, to
        /// the collection found at the drop point, then selects it.
        /// </summary>
        private IEnumerable<ToolStripItem> AddObjectAndFlowMenuItems(Flow newFlow, MicroFlowObjectCollection collection, Point location) {
            return new List<ToolStripItem> {
                new ToolStripMenuItem("End event", imgEventEnd, delegate {
                    var endEvent = new EndEvent(ObjectCollection, location);
                    collection.AddObjectAndFlow(endEvent, newFlow, location);
                    Selection.Set(endEvent);
                }),
                new ToolStripMenuItem("Error event", imgEventError, delegate {
                    var errorEvent = new ErrorEvent(ObjectCollection, location);
                    collection.AddObjectAndFlow(errorEvent, newFlow, location);
                    Selection.Set(errorEvent);
                }),
                new ToolStripMenuItem("Activity", imgActivity, delegate {
                    var actionActivity = new ActionActivity(ObjectCollection, location, "Activity");
                    collection.AddObjectAndFlow(actionActivity, newFlow, location);
                    Selection.Set(actionActivity);
                }),
                new ToolStripSeparator(),
                new ToolStripMenuItem("Exclusive split", imgSplit, delegate {
                    var split = new ExclusiveSplit(ObjectCollection, location);
                    collection.AddObjectAndFlow(split, newFlow, location);
                    Selection.Set(split);
                }),
                new ToolStripMenuItem("Merge", imgMerge, delegate {
                    var merge = new ExclusiveMerge(ObjectCollection, location);
                    collection.AddObjectAndFlow(merge, newFlow, location);
                    Selection.Set(merge);
                }),
                new ToolStripMenuItem("Inheritance split", imgInheritence, delegate {
                    var inhSplit = new InheritanceSplit(ObjectCollection, location);
                    collection.AddObjectAndFlow(inhSplit, newFlow, location);
                    Selection.Set(inhSplit);
                }),
                new ToolStripSeparator(),
                new ToolStripMenuItem("Loop", imgLoop, delegate {
                    var loop = new LoopedActivity(ObjectCollection, location);
                    collection.AddObjectAndFlow(loop, newFlow, location);
                    Selection.Set(loop);
                }),
                new ToolStripMenuItem("Continue event", imgContinue, delegate {
                    var continueEvent = new ContinueEvent(ObjectCollection, location);
                    collection.AddObjectAndFlow(continueEvent, newFlow, location);
                    Selection.Set(continueEvent);
                }),
                new ToolStripMenuItem("Break event", imgBreak, delegate {
                    var breakEvent = new BreakEvent(ObjectCollection, location);
                    collection.AddObjectAndFlow(breakEvent, newFlow, location);
                    Selection.Set(breakEvent);
                })
            };
        }

        #endregion

        // Clipboard management
        public override void EditProperties(object obj) {
            // Objects and the microflow itself use their own property editing; anything else falls
            // back to the base control.
            if (obj is MicroFlowObject) { ((MicroFlowObject) obj).EditProperties(); }
            else if (obj is MicroflowBase) { ((MicroflowBase) obj).EditProperties(); }
            else { base.EditProperties(obj); }
        }

        protected override bool CanCopy() {
            // Copying needs a non-empty selection as well as the base conditions.
            return Selection.Objects.Any() && base.CanCopy();
        }

        protected override List<ICopyable> Copy() {
            // The selected objects are cropped into one microflow, which becomes the only
            // clipboard entry.
            return ListUtil.New<ICopyable>(microflow.Crop(Selection.GetAll<MicroFlowObject>()));
        }

        protected override bool CanPaste(List<ICopyable> clipboard) {
            // Pasting accepts only a clipboard holding exactly one microflow, as produced by Copy.
            return clipboard.Count == 1 && clipboard[0] is MicroflowBase;
        }

        protected override void Paste(List<ICopyable> clipBoard) {
            // Pastes a fresh copy, so the clipboard can be pasted again, at the snapped mouse, in
            // one undo step.
            var mfClipboard = (MicroflowBase) clipBoard[0].GetCopy();
            var pasteLocation = Util.SnapToGrid(mouse);
            UndoManager.Do(ObjectCollection, "paste", delegate {
                // The anchor takes the smallest middle X and smallest middle Y separately; middles
                // (100,200) and (160,120) give (100,120), so pasting at (300,300) places them at
                // (300,380) and (360,300).
                var clipboardLocation = new Point(int.MaxValue, int.MaxValue);
                foreach (MicroFlowObject element in mfClipboard.ObjectCollection.Objects) {
                    var middlePoint = element.GetMiddlePoint();
                    if (middlePoint.X < clipboardLocation.X) { clipboardLocation.X = middlePoint.X; }
                    if (middlePoint.Y < clipboardLocation.Y) { clipboardLocation.Y = middlePoint.Y; }
                }

                // Clashing variable names are renamed in the pasted copy, both in the definitions
                // and in every use, before anything joins this microflow.
                var existingVariableNames = microflow.GetVariableNames();
                var allVariableNames = existingVariableNames.Concat(mfClipboard.GetVariableNames()).ToList();
                var variableDefinitions = mfClipboard.GetAllMicroFlowObjects(true).SelectNotNull(VariableSourceUtil.GetVariableDefinition)
                                                     .ToList();

                foreach (string originalName in mfClipboard.GetVariableNames()) {
                    if (existingVariableNames.Contains(originalName)) {
                        //Determine a unique new name for the variable
                        var newName = GetUniqueVariableName(allVariableNames, originalName);

                        //Update name of variable definitions
                        var name = originalName;
                        foreach (var variable in variableDefinitions.Where(variable => variable.Name == name)) { variable.Name = newName; }

                        //Change all occurances of the variable in the microflow
                        mfClipboard.RenameVariable(originalName, newName);
                    }
                }

                // The pasted objects become the new selection; each goes into the collection found
                // at its new position.
                Selection.Clear();
                // Move paste to correct location
                foreach (MicroFlowObject obj in mfClipboard.ObjectCollection.Objects) {
                    var newPosition = pasteLocation;
                    var objPosition = obj.GetMiddlePoint();
                    newPosition.X += objPosition.X - clipboardLocation.X;
                    newPosition.Y += objPosition.Y - clipboardLocation.Y;
                    microflow.FindCollectionAt(newPosition, obj).AddMicroFlowObject(obj, newPosition);
                    Selection.Add(obj);
                }

                // Flows are added after all objects have been placed.
                foreach (Flow flow in mfClipboard.Flows) { microflow.AddFlow(flow); }

                Canvas.Invalidate();
            });
        }

        /// <summary>
        /// Appends _1, _2 and so on until the name is free: with "Order" and "Order_1" taken,
        /// "Order_2" is returned; an unused name comes back unchanged.
        /// </summary>
        private static string GetUniqueVariableName(List<string> existingVariableNames, string prefix) {
            var suffix = prefix;
            var tryIndex = 1;
            while (existingVariableNames.Contains(suffix)) { suffix = prefix + "_" + tryIndex++; }
            return suffix;
        }

        // Other menu items
        public Image CreateImage() {
            // Renders the microflow into a bitmap sized to the top-level objects plus twice
            // CANVAS_MARGIN, with the bounding box's top-left translated to (160,160).
            var objects = new List<MicroFlowObject>(microflow.ObjectCollection.Objects);
            var rects = objects.ConvertAll(obj => obj.GetRectangle());

            var dim = DrawUtil.CalculateDimensions(rects);

            var img = new Bitmap(dim.Width + 320, dim.Height + 320);
            var gfx = Graphics.FromImage(img);

            gfx.TranslateTransform(CANVAS_MARGIN - dim.X, CANVAS_MARGIN - dim.Y);

            // The background is light blue for rules and white otherwise; drawing goes through
            // DrawMicroFlow, so the current edit state and selection are drawn as on screen.
            var brush = microflow is Rule ? Brushes.LightBlue : Brushes.White;
            gfx.FillRectangle(brush, new Rectangle(dim.X - CANVAS_MARGIN, dim.Y - CANVAS_MARGIN, dim.Width + 320, dim.Height + 320));
            DrawMicroFlow(gfx);
            return img;
        }

        #region Zoom

        /// <summary>
        /// Empty text falls back to the selected item; a trailing percent sign is removed, so
        /// "150%" gives 150. Only whole numbers from 10 to 400 are applied and resize the canvas;
        /// other text is ignored.
        /// </summary>
        private void cmbZoom_TextChanged(object sender, EventArgs e) {
            string text = cmbZoom.Text == "" ? (string) cmbZoom.SelectedItem : cmbZoom.Text;
            if (text == null) { return; }
            if (text.Length > 0 && text[text.Length - 1] == '%') { text = text.Substring(0, text.Length - 1); }

            var zoomFactor = 1;
            var valid = int.TryParse(text, out zoomFactor);
            if (!valid || zoomFactor < 10 || zoomFactor > 400) { return; }
            autoCanvas.ZoomPercentage = zoomFactor;
            UpdateCanvasDimensions(false);
        }

        #endregion

        /// <summary>
        /// With includeActions the action tools from ActionActivity replace the single generic
        /// Activities category; gateways, other objects and events are always added, in that order.
        /// </summary>
        private List<ToolboxCategory> GetToolboxCategories(bool includeActions) {
            var categories = new List<ToolboxCategory>();

            var container = microflow.ObjectCollection;

            if (includeActions) {
                foreach (var category in ActionActivity.GetTools(microflow)) { categories.Add(category); }
            }
            else {
                var activityCategory = new ToolboxCategory("Activities");
                activityCategory.Tools.Add(new ToolboxTool("Action activity", activityIcon, () => new ActionActivity(container)));
                categories.Add(activityCategory);
            }

            var gatewayCategory = new ToolboxCategory("Gateways");
            gatewayCategory.Tools.Add(GetTool<ExclusiveSplit>(microflow, "Exclusive split", gatewayIcon));
            gatewayCategory.Tools.Add(GetTool<InheritanceSplit>(microflow, "Inheritance split", gatewayInheritanceIcon));
            gatewayCategory.Tools.Add(GetTool<ExclusiveMerge>(microflow, "Merge", gatewayMergeIcon));
            categories.Add(gatewayCategory);

            var otherCategory = new ToolboxCategory("Other");
            otherCategory.Tools.Add(GetTool<Annotation>(microflow, "Annotation", commentIcon));
            otherCategory.Tools.Add(GetTool<MicroflowParameter>(microflow, "Parameter", inputObjectIcon));
            otherCategory.Tools.Add(GetTool<LoopedActivity>(microflow, "Loop", loopIcon));
            categories.Add(otherCategory);

            var eventsCategory = new ToolboxCategory("Events");
            eventsCategory.Tools.Add(GetTool<StartEvent>(microflow, "Start event", startIcon));
            eventsCategory.Tools.Add(GetTool<EndEvent>(microflow, "End event", endIcon));
            eventsCategory.Tools.Add(GetTool<ErrorEvent>(microflow, "Error event", errorIcon));
            eventsCategory.Tools.Add(GetTool<ContinueEvent>(microflow, "Continue event", continueIcon));
            eventsCategory.Tools.Add(GetTool<BreakEvent>(microflow, "Break event", breakIcon));
            categories.Add(eventsCategory);

            return categories;
        }

        /// <summary>
        /// Each call of the factory builds a new TObj through its constructor taking a
        /// MicroFlowObjectCollection, passing the top-level collection, so every tool type needs
        /// such a constructor.
        /// </summary>
        private static ToolboxTool GetTool<TObj>(MicroflowBase microflow, string caption, Image icon) where TObj : MicroFlowObject {
            return new ToolboxTool(caption, icon, () => (MicroFlowObject) TypeUtil.InvokeConstructor(typeof (TObj), new[] { typeof (MicroFlowObjectCollection) },
                                                                                         new object[] { microflow.ObjectCollection }));
        }

        /// <summary>
        /// External toolbox requests get the categories including action tools.
        /// </summary>
        public override List<ToolboxCategory> GetTools() { return GetToolboxCategories(true); }

        private void btnPointer_Click(object sender, EventArgs e) {
            SelectPointer();
        }
    }
}
