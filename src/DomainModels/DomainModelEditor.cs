/*
 * Hosts a domain model on an AutoCanvas and sends each canvas mouse and key event to the current
 * EditState, then repaints. The editor switches states through EnterState, which also tells the
 * base class when the switch enters or leaves the pointer state. The zoom combo box and the canvas
 * zoom event keep each other in step. The canvas bounds are recomputed from the entity rectangles
 * plus a margin after zooming and on rebuild. Paste and hit testing use the selection and the
 * entity views built from it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DomainModels.GUI;
using Zenranix.Modeler.DomainModels.GUI.EditStates;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DomainModels
{
    /// <summary>
    /// The editor tab of a domain model: the entities with their attributes and the associations
    /// drawn by DomainModelView on an AutoCanvas, with a tool strip for the pointer and for placing
    /// new entities. All mouse and key input goes to the current edit state (GUI/EditStates), which
    /// starts as the PointerState and hands over to the specialised states; each state returns to
    /// the pointer through SelectPointer when it is done.
    /// </summary>
    public class DomainModelEditor : TabbedEditorControl, ICreateImage
    {
        /// <summary>
        /// Space kept around the entities' bounding rectangles. The first viewport starts 20 pixels
        /// inside this margin, at 140 on each axis.
        /// </summary>
        private const int CANVAS_MARGIN = 160;

        private readonly DomainModel domainModel;
        private readonly DomainModelView view;
        private readonly ToolStripContainer toolStripContainer;
        private readonly ToolStripEx toolStrip;
        private readonly ToolStripButton btnPointer;
        private readonly ToolStripButton btnEntity;
        private readonly ToolStripEx zoomBar;
        private readonly ToolStripComboBox cmbZoom;
        private readonly AutoCanvas autoCanvas;
        /// <summary>
        /// The EditState that receives all input; SelectPointer sets it in the constructor, so it
        /// is never null once events arrive.
        /// </summary>
        private EditState state;
        /// <summary>
        /// The last canvas mouse location, used as the position of a context menu opened from the
        /// keyboard.
        /// </summary>
        private Point mouse = Point.Empty;

        public DomainModelEditor(DomainModel domainModel)
            : base(domainModel)
        {
            this.domainModel = domainModel;
            view = new DomainModelView(domainModel);

            btnPointer = new ToolStripButton("Pointer", Resources.PointerHS) { DisplayStyle = ToolStripItemDisplayStyle.Image, ImageTransparentColor = Color.Black };
            btnPointer.Click += (s, e) => SelectPointer();
            btnEntity = new ToolStripButton("Entity", ImageRegistry.Get(typeof(Entity))) { DisplayStyle = ToolStripItemDisplayStyle.Image, ToolTipText = "Entity" };
            // The pointer stays usable on a read-only model, but new entities cannot be placed.
            btnEntity.Enabled = domainModel.Editable;
            btnEntity.Click += (s, e) => SelectEntityTool();
            toolStrip = new ToolStripEx { Dock = DockStyle.None, Location = new Point(3, 0) };
            toolStrip.Items.AddRange(new ToolStripItem[] { btnPointer, btnEntity });
            toolStrip.Renderer = new ToolStripProfessionalRenderer(CustomProfessionalColors.Instance);

            cmbZoom = new ToolStripComboBox { Size = new Size(75, 25) };
            cmbZoom.Items.AddRange(new object[] { "400%", "200%", "150%", "100%", "75%", "50%", "25%" });
            cmbZoom.TextChanged += cmbZoom_TextChanged;
            // The zoom bar follows the tool strip in the same row.
            zoomBar = new ToolStripEx { Dock = DockStyle.None, Location = new Point(toolStrip.Left + toolStrip.PreferredSize.Width, 0) };
            zoomBar.Items.AddRange(new ToolStripItem[] { new ToolStripLabel("Zoom:"), cmbZoom });
            zoomBar.Renderer = new ToolStripProfessionalRenderer(CustomProfessionalColors.Instance);

            autoCanvas = new AutoCanvas { Dock = DockStyle.Fill, BackColor = SystemColors.Control };
            autoCanvas.CanvasPaint += canvas_Paint;
            autoCanvas.CanvasMouseDown += canvas_MouseDown;
            autoCanvas.CanvasMouseMove += canvas_MouseMove;
            autoCanvas.CanvasMouseUp += canvas_MouseUp;
            autoCanvas.CanvasMouseDoubleClick += canvas_MouseDoubleClick;
            autoCanvas.CanvasKeyDown += canvas_KeyDown;
            autoCanvas.CanvasKeyPress += canvas_KeyPress;
            // Zoom changes made on the canvas itself are shown in the combo box.
            autoCanvas.CanvasZoom += (s, e) => cmbZoom.Text = autoCanvas.ZoomPercentage + "%";
            // Key-up is taken from the viewport directly; the other input comes through the
            // AutoCanvas events.
            autoCanvas.ViewPort.KeyUp += canvas_KeyUp;

            toolStripContainer = new ToolStripContainer { Dock = DockStyle.Fill };
            toolStripContainer.ContentPanel.Controls.Add(autoCanvas);
            toolStripContainer.TopToolStripPanel.Controls.Add(zoomBar);
            toolStripContainer.TopToolStripPanel.Controls.Add(toolStrip);
            Controls.Add(toolStripContainer);

            // Selecting the item changes the combo box text, so cmbZoom_TextChanged applies 100%
            // before the first sizing.
            cmbZoom.SelectedItem = "100%";
            UpdateCanvasDimensions(false);
            // The canvas bounds must exist before the viewport is placed: for a canvas starting at
            // (-300, -200) the view starts at (-160, -60).
            autoCanvas.ViewPortPosition = autoCanvas.CanvasDimensions.Location + new Size(CANVAS_MARGIN - 20, CANVAS_MARGIN - 20);

            // This sets the state that every input handler uses, and checks the pointer button.
            SelectPointer();
            // Painting highlights the selection, so every selection change repaints.
            Selection.Changed += () => Canvas.Invalidate();
        }

        public DomainModel DomainModel
        {
            get { return domainModel; }
        }

        public Canvas Canvas
        {
            get { return autoCanvas.ViewPort; }
        }

        public override string TabTitle
        {
            get { return "Domain Model '" + domainModel.GetModule().Name + "'"; }
        }

        public override bool IsInNeutralMode
        {
            // Return and the context-menu key act only in this mode; in other states they go to
            // the state.
            get { return state is PointerState; }
        }

        public override void RebuildContents()
        {
            // A rebuild keeps the current viewport position and only refits the canvas to the
            // entities.
            UpdateCanvasDimensions(true);
        }

        /// <summary>
        /// Back to the pointer tool: the PointerState takes the input again.
        /// </summary>
        public void SelectPointer()
        {
            EnterState(new PointerState(this));
            CheckToolStrips(btnPointer);
        }

        private void SelectEntityTool()
        {
            // A template entity; CreateEntityState places a copy of it at each click.
            var template = new Entity(domainModel, "Entity");
            Selection.Clear();
            EnterState(new CreateEntityState(this, template));
            CheckToolStrips(btnEntity);
        }

        internal void EnterState(EditState newState)
        {
            // The mode is read before the switch, so CanHandleEditActionChanged runs only when it
            // changes. Pointer to CreateEntityState calls it; pointer to a new pointer does not.
            bool wasNeutral = IsInNeutralMode;
            state = newState;
            state.Enter();
            if (wasNeutral != IsInNeutralMode)
            {
                CanHandleEditActionChanged();
            }
            Canvas.Invalidate();
        }

        private void CheckToolStrips(ToolStripButton checkedButton)
        {
            // Only the tool strip's buttons are affected, not the zoom bar, and only the given
            // button ends up checked.
            foreach (ToolStripItem item in toolStrip.Items)
            {
                var button = item as ToolStripButton;
                if (button != null)
                {
                    button.Checked = button == checkedButton;
                }
            }
        }

        /// <summary>
        /// The attribute, entity or association at the model point, in that order; null on empty
        /// canvas.
        /// </summary>
        public object GetObjectAt(Point point)
        {
            // When an entity is hit, its attribute (Item) wins over the entity (Object).
            // Associations are searched only when no entity is hit.
            ObjectFindResult found = ObjectPainter.FindObjectAt(point, domainModel.CreateEntityViews(Selection));
            if (found != null)
            {
                return found.Item ?? found.Object;
            }
            // The association search uses a temporary Graphics of the viewport, which the using
            // block disposes.
            using (Graphics g = Canvas.CreateGraphics())
            {
                return view.FindAssociationAt(g, point);
            }
        }

        public void ShowContextMenu(ContextMenuStrip menu, Point location)
        {
            // The canvas repaints when the menu closes, so hover or state drawing made for it goes
            // away.
            menu.Closed += (s, e) => Canvas.Invalidate();
            autoCanvas.ShowContextMenu(menu, location);
        }

        public override void EditProperties(object obj)
        {
            // Entities, attributes and associations open their own editors; anything else goes to
            // the base editor. All paths repaint afterwards.
            if (obj is IEntity)
            {
                EntityForm.ShowEntityForm((IEntity)obj);
            }
            else if (obj is Attr)
            {
                ((Attr)obj).Edit(false);
            }
            else if (obj is AbstractAssociation)
            {
                ((AbstractAssociation)obj).Edit();
            }
            else
            {
                base.EditProperties(obj);
            }
            Canvas.Invalidate();
        }

        public override void FocusElement(IDocumentObject obj)
        {
            // An attribute is focused through its entity. Objects of another domain model, or of
            // other kinds, are ignored.
            IEntity entity = obj as IEntity ?? (obj is Attr ? ((Attr)obj).Container : null);
            if (entity == null || entity.Container != domainModel)
            {
                return;
            }
            Selection.Set(obj);
            // The view centres on the entity's middle: an entity at (100, 50) with height 80
            // centres at y 90.
            autoCanvas.CenterOn(new Point(entity.Location.X + DomainModelView.ENTITY_WIDTH / 2,
                entity.Location.Y + DomainModelHelper.CalculateHeight(entity) / 2));
        }

        protected override bool CanPaste(List<ICopyable> clipboard)
        {
            var target = PasteTarget;
            // Paste needs an editable model, a non-empty clipboard and a target that accepts every
            // item. A selected object that is no IDragDropTarget gives a null target and refuses
            // it.
            return domainModel.Editable && clipboard.Any() && target != null && clipboard.All(c => target.Accepts(c).Successful);
        }

        protected override void Paste(List<ICopyable> clipboard)
        {
            // The pointer state drops on the selected target; with nothing selected that is the
            // domain model itself.
            if (!Selection.Objects.Any())
            {
                // This matches PasteTarget, which falls back to the domain model when nothing is
                // selected.
                Selection.Set(domainModel);
            }
            foreach (ICopyable copyable in clipboard)
            {
                // The current state handles each pasted item against the selection.
                state.Paste(copyable);
            }
            Canvas.Invalidate();
        }

        private IDragDropTarget PasteTarget
        {
            get { return Selection.Objects.Any() ? Selection.GetSingle() as IDragDropTarget : domainModel; }
        }

        public Image CreateImage()
        {
            // No selection is passed, so the exported image shows no highlighting.
            return view.CreateImage(domainModel.CreateEntityViews());
        }

        private void UpdateCanvasDimensions(bool retainViewPort)
        {
            // Each entity counts as ENTITY_WIDTH wide and as tall as its computed height.
            var rectangles = domainModel.Entities
                .Select(e => new Rectangle(e.Location, new Size(DomainModelView.ENTITY_WIDTH, DomainModelHelper.CalculateHeight(e))));
            autoCanvas.DetermineCanvasDimensions(rectangles, CANVAS_MARGIN, retainViewPort);
        }

        private void canvas_Paint(object sender, PaintEventArgs e)
        {
            // A model that cannot be edited gets a gray background.
            Canvas.BackColor = domainModel.Editable ? Color.White : Color.FromArgb(240, 240, 240);
            Graphics g = e.Graphics;
            // Entities and associations are drawn first, then the highlighted selected
            // associations, and the state's own drawing goes last, on top.
            view.Paint(g, domainModel.CreateEntityViews(Selection));
            // Selected associations are drawn again on top, highlighted.
            foreach (object selected in Selection.Objects)
            {
                if (selected is CrossAssociation)
                {
                    view.DrawCrossAssociation(g, (IAssociation)selected, true);
                }
                else if (selected is Association)
                {
                    view.DrawAssociation(g, (IAssociation)selected, true);
                }
            }
            state.Paint(g);
        }

        private void canvas_MouseDown(object sender, MouseEventArgs e)
        {
            // The location is kept for every button, so the keyboard context menu opens where the
            // mouse last pressed or moved.
            mouse = e.Location;
            if (e.Button == MouseButtons.Left)
            {
                state.MouseDown(e);
            }
            else if (e.Button == MouseButtons.Right)
            {
                // Buttons other than left and right reach no state and only cause a repaint.
                state.RightMouseDown(e);
            }
            Canvas.Invalidate();
        }

        private void canvas_MouseMove(object sender, MouseEventArgs e)
        {
            mouse = e.Location;
            state.MouseMove(e);
            // The states draw hints that follow the mouse.
            Canvas.Invalidate();
        }

        private void canvas_MouseUp(object sender, MouseEventArgs e)
        {
            mouse = e.Location;
            if (e.Button == MouseButtons.Left)
            {
                state.MouseUp(e);
            }
            Canvas.Invalidate();
        }

        private void canvas_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                state.MouseDoubleClick(e);
            }
        }

        private void canvas_KeyDown(object sender, KeyEventArgs e)
        {
            // Return opens the properties of a single selected object. The key is not passed on to
            // the state.
            if (IsInNeutralMode && e.KeyData == Keys.Return && Selection.GetSingle() != null)
            {
                EditProperties(Selection.GetSingle());
                return;
            }
            if (IsInNeutralMode && KeysUtil.IsContextMenuKey(e.KeyData))
            {
                // The context-menu key is sent to the state as a right click at the last mouse
                // location.
                state.RightMouseDown(new MouseEventArgs(MouseButtons.Right, 1, mouse.X, mouse.Y, 0));
                return;
            }
            state.KeyDown(e);
            Canvas.Invalidate();
        }

        private void canvas_KeyUp(object sender, KeyEventArgs e)
        {
            // Key-up goes to the state without a repaint.
            state.KeyUp(e);
        }

        private void canvas_KeyPress(object sender, KeyPressEventArgs e)
        {
            state.KeyPress(e);
        }

        /// <summary>
        /// As in the microflow editor: one trailing '%' is dropped and only whole numbers from 10
        /// to 400 are applied.
        /// </summary>
        private void cmbZoom_TextChanged(object sender, System.EventArgs e)
        {
            // An empty text falls back to the selected item. When nothing is selected either, the
            // change is ignored.
            string text = cmbZoom.Text == "" ? (string)cmbZoom.SelectedItem : cmbZoom.Text;
            if (text == null)
            {
                return;
            }
            // For example "150%" becomes "150" and is applied as 150. "5%", "abc" and a lone "%"
            // are rejected, which leaves the zoom unchanged.
            if (text.Length > 0 && text[text.Length - 1] == '%')
            {
                text = text.Substring(0, text.Length - 1);
            }
            int zoom;
            if (!int.TryParse(text, out zoom) || zoom < 10 || zoom > 400)
            {
                return;
            }
            autoCanvas.ZoomPercentage = zoom;
            // The canvas bounds are recomputed for the new zoom without keeping the old viewport
            // position.
            UpdateCanvasDimensions(false);
        }
    }
}
