// Stand-in written for this project for the manager of the SandDock docking library (TD.SandDock): it owns the
// dock containers on the sides of the main form and the document area (a Windows Forms TabControl filling the
// rest of the form), raises the docking events, and writes and restores the layout as an XML string.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using TD.SandDock.Rendering;

namespace TD.SandDock
{
    public class SandDockManager : Component
    {
        private readonly List<DockControl> dockControls = new List<DockControl>();
        private readonly List<DockContainer> containers = new List<DockContainer>();
        private Control dockSystemContainer;
        private Panel documentArea;
        private DockTabControl documentTabs;
        private Panel documentStrip;
        private Label listButton;
        private Label closeButton;
        private RendererBase renderer = new Office2007Renderer();
        private DocumentOverflowMode documentOverflow;
        private bool integralClose;
        private DockControl activeControl;
        private int updating;

        public event DockControlEventHandler DockControlActivated;
        public event DockControlClosingEventHandler DockControlClosing;
        public event ShowControlContextMenuEventHandler ShowControlContextMenu;
        public event ActiveFilesListEventHandler ShowActiveFilesList;

        /// <summary>This stand-in has no licence of its own: there is nothing to activate and no key is checked.</summary>
        public static void ActivateProduct(string licenseKey)
        {
        }

        /// <summary>The control (the main form) whose remaining space shows the document tabs.</summary>
        public Control DockSystemContainer
        {
            get { return dockSystemContainer; }
            set
            {
                dockSystemContainer = value;
                CreateDocumentArea();
            }
        }

        /// <summary>Owner of the floating windows.</summary>
        public Form OwnerForm { get; set; }

        public RendererBase Renderer
        {
            get { return renderer; }
            set
            {
                renderer = value;
                foreach (var container in containers)
                    container.Rebuild();
                UpdateDocumentStrip();
            }
        }

        public DocumentOverflowMode DocumentOverflow
        {
            get { return documentOverflow; }
            set
            {
                documentOverflow = value;
                UpdateDocumentStrip();
            }
        }

        /// <summary>True: every document tab has its own close button. False: one close button on the document
        /// strip closes the selected document.</summary>
        public bool IntegralClose
        {
            get { return integralClose; }
            set
            {
                integralClose = value;
                UpdateDocumentStrip();
            }
        }

        public int MaximumDockContainerSize { get; set; } = 500;

        public DockControl[] GetDockControls()
        {
            return dockControls.Where(c => !c.IsDisposed).ToArray();
        }

        /// <summary>Documents come in the order of their tabs.</summary>
        public DockControl[] GetDockControls(DockSituation dockSituation)
        {
            if (dockSituation == DockSituation.Document)
                return documentTabs == null ? new DockControl[0] : documentTabs.TabPages.Cast<TabPage>().Select(p => (DockControl) p.Tag).ToArray();
            return GetDockControls().Where(c => c.DockSituation == dockSituation).ToArray();
        }

        /// <summary>Writes the sizes of the dock containers and where each dockable window is (docked, floating,
        /// document or closed). Tabbed documents are not part of the layout.</summary>
        public string GetLayout()
        {
            var root = new XElement("Layout");
            foreach (var container in containers)
            {
                root.Add(new XElement("Container",
                                      new XAttribute("Dock", container.Dock),
                                      new XAttribute("ContentSize", container.ContentSize),
                                      new XAttribute("Collapsed", container.Collapsed)));
            }
            foreach (var window in GetDockControls().OfType<DockableWindow>())
            {
                var b = window.CurrentFloatBounds;
                root.Add(new XElement("Window",
                                      new XAttribute("Guid", window.Guid),
                                      new XAttribute("Situation", window.DockSituation),
                                      new XAttribute("Last", window.LastSituation),
                                      new XAttribute("Selected", window.Group != null && window.Group.SelectedControl == window),
                                      new XAttribute("Float", string.Join(",", b.X, b.Y, b.Width, b.Height))));
            }
            return root.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>Restores a layout from GetLayout. Open documents stay open; windows the layout does not name
        /// stay where they are. A string that is not such a layout changes nothing.</summary>
        public void SetLayout(string layout)
        {
            XElement root;
            try
            {
                root = XElement.Parse(layout ?? "");
            }
            catch (XmlException)
            {
                return;
            }
            if (root.Name != "Layout")
                return;

            updating++;
            try
            {
                foreach (var element in root.Elements("Container"))
                {
                    DockStyle dock;
                    var container = Enum.TryParse((string) element.Attribute("Dock"), out dock) ? containers.FirstOrDefault(c => c.Dock == dock) : null;
                    if (container == null)
                        continue;
                    int size;
                    if (int.TryParse((string) element.Attribute("ContentSize"), NumberStyles.Integer, CultureInfo.InvariantCulture, out size) && size > 0)
                        container.ContentSize = Math.Min(size, MaximumDockContainerSize);
                    container.Collapsed = (string) element.Attribute("Collapsed") == "true";
                }
                foreach (var element in root.Elements("Window"))
                {
                    Guid guid;
                    DockSituation situation, last;
                    if (!Guid.TryParse((string) element.Attribute("Guid"), out guid)
                        || !Enum.TryParse((string) element.Attribute("Situation"), out situation)
                        || !Enum.TryParse((string) element.Attribute("Last"), out last))
                        continue;
                    var window = GetDockControls().OfType<DockableWindow>().FirstOrDefault(w => w.Guid == guid);
                    if (window == null)
                        continue;
                    var bounds = ((string) element.Attribute("Float") ?? "").Split(',')
                        .Select(s => { int v; return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0; }).ToArray();
                    if (bounds.Length == 4)
                        window.FloatBounds = new Rectangle(bounds[0], bounds[1], bounds[2], bounds[3]);
                    if ((string) element.Attribute("Selected") == "true" && window.Group != null)
                        window.Group.SelectedControl = window;
                    window.MoveTo(situation);
                    window.LastSituation = last;
                }
            }
            finally
            {
                updating--;
            }
            foreach (var container in containers)
                container.Rebuild();
        }

        /// <summary>True while SetLayout applies a layout: containers are rebuilt once at the end and no events
        /// are raised.</summary>
        internal bool Updating
        {
            get { return updating > 0; }
        }

        internal void Register(DockControl control)
        {
            if (!dockControls.Contains(control))
                dockControls.Add(control);
        }

        internal void Unregister(DockControl control)
        {
            dockControls.Remove(control);
            if (activeControl == control)
                activeControl = null;
        }

        internal void AddContainer(DockContainer container)
        {
            if (!containers.Contains(container))
                containers.Add(container);
        }

        /// <summary>A dockable window with no tab group of its own docks into the first group there is.</summary>
        internal void AdoptIntoGroup(DockControl control)
        {
            var group = containers.SelectMany(c => c.Groups).FirstOrDefault();
            if (group == null)
                throw new InvalidOperationException("There is no dock container to dock '" + control.Text + "' in.");
            group.Controls.Add(control);
            control.Group = group;
        }

        internal bool RaiseClosing(DockControl control)
        {
            var e = new DockControlClosingEventArgs(control);
            DockControlClosing?.Invoke(this, e);
            return !e.Cancel;
        }

        internal void Closed(DockControl control)
        {
            if (activeControl == control)
                activeControl = null;
        }

        internal DockControl ActiveControl
        {
            get { return activeControl; }
        }

        /// <summary>Raises DockControlActivated when the control becomes the active one, and again for the active
        /// one when it is activated again (DockControl.Activate).</summary>
        internal void SetActive(DockControl control, bool again = false)
        {
            if (Updating || (control == activeControl && !again) || control.DockSituation == DockSituation.None)
                return;
            activeControl = control;
            DockControlActivated?.Invoke(this, new DockControlEventArgs(control));
        }

        internal void RaiseContextMenu(DockControl control, Point position)
        {
            ShowControlContextMenu?.Invoke(this, new ShowControlContextMenuEventArgs(control, position));
        }

        internal void ShowDocument(DockControl control)
        {
            if (documentTabs == null)
                throw new InvalidOperationException("The SandDockManager has no DockSystemContainer to show documents in.");
            documentTabs.TabPages.Add(control.HostPage());
            documentArea.Visible = true;
            documentArea.BringToFront();
        }

        internal void HideDocument(DockControl control)
        {
            ParkFocus(documentTabs);
            var page = control.CurrentPage;
            // The next document is shown and activated first: a page that slides into the selected index is not.
            if (page == documentTabs.SelectedTab && documentTabs.SelectedIndex < documentTabs.TabCount - 1)
                documentTabs.SelectedIndex++;
            documentTabs.TabPages.Remove(page);
            control.ReleasePage(page);
            page.Dispose();
            documentArea.Visible = documentTabs.TabPages.Count > 0;
        }

        /// <summary>Makes the tab control itself the active control where a page of it was, before pages are taken
        /// out: Mono's TabControl fails when the page it is removing holds the active control.</summary>
        internal static void ParkFocus(Control tabs)
        {
            if (tabs == null)
                return;
            for (var parent = tabs.Parent; parent != null; parent = parent.Parent)
            {
                var container = parent as ContainerControl;
                var active = container?.ActiveControl;
                if (active != null && active != tabs && tabs.Contains(active))
                {
                    tabs.Select();
                    return;
                }
            }
        }

        private void CreateDocumentArea()
        {
            documentArea?.Dispose();
            documentArea = new Panel { Dock = DockStyle.Fill, Visible = false };
            documentTabs = new DockTabControl(this, true) { Dock = DockStyle.Fill };
            documentTabs.SelectedIndexChanged += (s, e) =>
                                                 {
                                                     var selected = documentTabs.SelectedTab?.Tag as DockControl;
                                                     if (selected != null)
                                                         SetActive(selected);
                                                 };
            documentStrip = new Panel { Dock = DockStyle.Top, Height = 20 };
            listButton = StripButton("\u25bc");
            listButton.Click += (s, e) => ShowActiveFilesList?.Invoke(this, new ActiveFilesListEventArgs(GetDockControls(DockSituation.Document), listButton, new Point(0, listButton.Height)));
            closeButton = StripButton("\u00d7");
            closeButton.Click += (s, e) => (documentTabs.SelectedTab?.Tag as DockControl)?.Close();
            documentStrip.Controls.Add(listButton);
            documentStrip.Controls.Add(closeButton);
            documentArea.Controls.Add(documentTabs);
            documentArea.Controls.Add(documentStrip);
            dockSystemContainer.Controls.Add(documentArea);
            UpdateDocumentStrip();
        }

        private static Label StripButton(string text)
        {
            return new Label { Text = text, Dock = DockStyle.Right, Width = 20, TextAlign = ContentAlignment.MiddleCenter, Cursor = Cursors.Hand };
        }

        private void UpdateDocumentStrip()
        {
            if (documentArea == null)
                return;
            documentStrip.BackColor = renderer.StripColor;
            listButton.Visible = documentOverflow == DocumentOverflowMode.DropDown;
            closeButton.Visible = !integralClose;
            documentStrip.Visible = documentOverflow == DocumentOverflowMode.DropDown || !integralClose;
            documentTabs.Invalidate();
        }
    }

    /// <summary>The tabs of a tab group or of the document area: each tab shows the window's image and tab text,
    /// in the document area with a close button when IntegralClose is on. A right click on a tab raises
    /// ShowControlContextMenu.</summary>
    internal class DockTabControl : TabControl
    {
        /// <summary>Mono's TabControl scrolls a strip of more tabs than fit by drawing (and selecting on a press) only
        /// the tabs from its SliderPos on; the tabs scrolled out of sight keep rectangles that overlap the drawn ones.
        /// While it shows its scroll arrows (ShowSlider), it draws them over the tabs under them and takes a press there.</summary>
        private static readonly PropertyInfo sliderPos = typeof(TabControl).GetProperty("SliderPos", BindingFlags.Instance | BindingFlags.NonPublic);
        private static readonly PropertyInfo showSlider = typeof(TabControl).GetProperty("ShowSlider", BindingFlags.Instance | BindingFlags.NonPublic);
        private static readonly PropertyInfo[] scrollArrows = { typeof(TabControl).GetProperty("LeftScrollButtonArea", BindingFlags.Instance | BindingFlags.NonPublic), typeof(TabControl).GetProperty("RightScrollButtonArea", BindingFlags.Instance | BindingFlags.NonPublic) };
        private readonly SandDockManager manager;
        private readonly bool documents;
        private int pressedClose = -1;

        public DockTabControl(SandDockManager manager, bool documents)
        {
            this.manager = manager;
            this.documents = documents;
            DrawMode = TabDrawMode.OwnerDrawFixed;
            Padding = new Point(documents ? 18 : 12, 3);
        }

        private bool CloseButtons
        {
            get { return documents && manager != null && manager.IntegralClose; }
        }

        private IEnumerable<int> DrawnTabs(Point point)
        {
            bool onArrow = (bool?)showSlider?.GetValue(this) == true && scrollArrows.Any(arrow => ((Rectangle?)arrow?.GetValue(this))?.Contains(point) == true);
            return Enumerable.Range(0, onArrow ? 0 : TabCount).Skip((int?)sliderPos?.GetValue(this) ?? 0);
        }

        private static Rectangle CloseRectangle(Rectangle tab)
        {
            return new Rectangle(tab.Right - 16, tab.Y, 14, tab.Height);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
            var page = TabPages[e.Index];
            var window = page.Tag as DockControl;
            var bounds = e.Bounds;
            var back = e.Index == SelectedIndex ? SystemColors.Window : manager?.Renderer.StripColor ?? SystemColors.Control;
            using (var brush = new SolidBrush(back))
                e.Graphics.FillRectangle(brush, bounds);
            int x = bounds.X + 3;
            if (window?.TabImage != null)
            {
                e.Graphics.DrawImage(window.TabImage, x, bounds.Y + (bounds.Height - 16) / 2, 16, 16);
                x += 18;
            }
            var textBounds = Rectangle.FromLTRB(x, bounds.Y, bounds.Right - (CloseButtons ? 16 : 2), bounds.Bottom);
            const TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis;
            TextRenderer.DrawText(e.Graphics, page.Text, Font, textBounds, SystemColors.ControlText, flags);
            if (CloseButtons)
                TextRenderer.DrawText(e.Graphics, "\u00d7", Font, CloseRectangle(bounds), SystemColors.ControlDarkDark, flags | TextFormatFlags.HorizontalCenter);
        }

        /// <summary>A press on a tab's × leaves the selection as it is (Mono's TabControl selects the pressed tab
        /// from its MouseDown event), so that closing an unselected tab keeps the selected document active. The
        /// release closes only the tab whose × was pressed: a press on a label selects the tab, which may scroll the
        /// strip and bring another tab's × under the pointer.</summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            pressedClose = e.Button == MouseButtons.Left && CloseButtons ? DrawnTabs(e.Location).Where(i => CloseRectangle(GetTabRect(i)).Contains(e.Location)).DefaultIfEmpty(-1).First() : -1;
            if (pressedClose < 0)
                base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            int index = DrawnTabs(e.Location).Where(i => GetTabRect(i).Contains(e.Location)).DefaultIfEmpty(-1).First();
            if (index < 0)
                return;
            var window = TabPages[index].Tag as DockControl;
            if (window == null || manager == null)
                return;
            if (e.Button == MouseButtons.Right)
            {
                SelectedIndex = index;
                manager.RaiseContextMenu(window, window.PointToClient(PointToScreen(e.Location)));
            }
            else if (e.Button == MouseButtons.Left && index == pressedClose && CloseRectangle(GetTabRect(index)).Contains(e.Location))
                window.Close();
        }
    }
}
