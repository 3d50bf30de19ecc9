// Stand-in written for this project for the dock containers and layout systems of the SandDock docking library
// (TD.SandDock): a DockContainer sits on one side of the main form and shows its docked windows in tab groups
// (ControlLayoutSystem) split by SplitLayoutSystem, built from Windows Forms SplitContainer and TabControl.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TD.SandDock
{
    public abstract class LayoutSystemBase
    {
        /// <summary>Relative size of this part; its share along a split decides the splitter position.</summary>
        internal SizeF WorkingSize;

        internal LayoutSystemBase(SizeF workingSize)
        {
            WorkingSize = workingSize;
        }

        internal abstract IEnumerable<ControlLayoutSystem> Groups { get; }
    }

    public class SplitLayoutSystem : LayoutSystemBase
    {
        internal readonly Orientation SplitMode;
        internal readonly LayoutSystemBase[] Parts;

        public SplitLayoutSystem(SizeF workingSize, Orientation splitMode, LayoutSystemBase[] layoutSystems) : base(workingSize)
        {
            SplitMode = splitMode;
            Parts = layoutSystems;
        }

        internal override IEnumerable<ControlLayoutSystem> Groups
        {
            get { return Parts.SelectMany(p => p.Groups); }
        }
    }

    /// <summary>A tab group of dock controls.</summary>
    public class ControlLayoutSystem : LayoutSystemBase
    {
        internal readonly List<DockControl> Controls;
        internal DockControl SelectedControl;
        internal DockContainer Container;

        public ControlLayoutSystem(SizeF workingSize, DockControl[] controls, DockControl selectedControl) : base(workingSize)
        {
            Controls = controls.ToList();
            SelectedControl = selectedControl;
        }

        internal override IEnumerable<ControlLayoutSystem> Groups
        {
            get { yield return this; }
        }
    }

    /// <summary>Holds the docked windows on one side of the form. The inner edge is a grip that resizes it.</summary>
    public class DockContainer : ContainerControl
    {
        private const int GripSize = 4;
        private const int StripSize = 26;

        private int contentSize = 200;
        private bool collapsed;
        private SplitLayoutSystem layoutSystem;
        private SandDockManager manager;
        private Control content;
        private FlowLayoutPanel strip;
        private bool dragging;
        private Point dragStart;
        private int dragStartSize;

        /// <summary>Width (left, right) or height (top, bottom) of the content, without the grip.</summary>
        public int ContentSize
        {
            get { return contentSize; }
            set
            {
                contentSize = value;
                ApplySize();
            }
        }

        public SplitLayoutSystem LayoutSystem
        {
            get { return layoutSystem; }
            set
            {
                layoutSystem = value;
                foreach (var group in value.Groups)
                {
                    group.Container = this;
                    foreach (var control in group.Controls)
                    {
                        control.Group = group;
                        control.DockSituation = DockSituation.Docked;
                        control.LastSituation = DockSituation.Docked;
                        if (manager != null)
                            control.Manager = manager;
                    }
                }
                Rebuild();
            }
        }

        public SandDockManager Manager
        {
            get { return manager; }
            set
            {
                manager = value;
                manager.AddContainer(this);
                if (layoutSystem != null)
                {
                    foreach (var control in layoutSystem.Groups.SelectMany(g => g.Controls))
                        control.Manager = value;
                }
                Rebuild();
            }
        }

        internal IEnumerable<ControlLayoutSystem> Groups
        {
            get { return layoutSystem == null ? Enumerable.Empty<ControlLayoutSystem>() : layoutSystem.Groups; }
        }

        internal bool Collapsed
        {
            get { return collapsed; }
            set
            {
                collapsed = value;
                ApplySize();
                Rebuild();
            }
        }

        /// <summary>Shows the open docked windows again after one was opened, closed or moved. Empty groups are left
        /// out and the container hides when none is open.</summary>
        internal void Rebuild()
        {
            if (layoutSystem == null || (manager != null && manager.Updating))
                return;
            SuspendLayout();
            var old = content;
            if (old != null)
            {
                foreach (var tabs in Descendants(old).OfType<TabControl>())
                    SandDockManager.ParkFocus(tabs);
            }
            content = Build(layoutSystem);
            if (old != null)
                Release(old);
            if (strip != null)
            {
                Controls.Remove(strip);
                strip.Dispose();
                strip = null;
            }
            if (content != null)
            {
                content.Dock = DockStyle.Fill;
                content.Visible = !collapsed;
                Controls.Add(content);
                if (collapsed)
                    BuildStrip();
            }
            Visible = content != null;
            ResumeLayout(true);
        }

        private Control Build(LayoutSystemBase layout)
        {
            var group = layout as ControlLayoutSystem;
            if (group != null)
            {
                var open = group.Controls.Where(c => c.DockSituation == DockSituation.Docked && !c.IsDisposed).ToList();
                return open.Count == 0 ? null : new DockGroup(manager, group, open);
            }
            var split = (SplitLayoutSystem) layout;
            var parts = split.Parts.Select(p => new KeyValuePair<LayoutSystemBase, Control>(p, Build(p))).Where(p => p.Value != null).ToList();
            if (parts.Count == 0)
                return null;
            Control result = parts[parts.Count - 1].Value;
            float rest = Extent(parts[parts.Count - 1].Key, split.SplitMode);
            for (int i = parts.Count - 2; i >= 0; i--)
            {
                var part = parts[i].Key;
                float extent = Extent(part, split.SplitMode);
                float restOfSplit = rest;
                var container = new RatioSplit(extent / (extent + rest), split.SplitMode, parts[i].Value, result);
                // A splitter moved by the user changes the part's working size, so the next rebuild keeps it.
                container.RatioChanged += ratio => SetExtent(part, split.SplitMode, ratio * restOfSplit / Math.Max(0.01f, 1 - ratio));
                rest += extent;
                result = container;
            }
            return result;
        }

        private static float Extent(LayoutSystemBase layout, Orientation splitMode)
        {
            return Math.Max(1f, splitMode == Orientation.Horizontal ? layout.WorkingSize.Height : layout.WorkingSize.Width);
        }

        private static void SetExtent(LayoutSystemBase layout, Orientation splitMode, float extent)
        {
            if (splitMode == Orientation.Horizontal)
                layout.WorkingSize.Height = extent;
            else
                layout.WorkingSize.Width = extent;
        }

        /// <summary>Takes the windows that were not placed again out of the old pages before disposing those, so
        /// the windows live on.</summary>
        private void Release(Control old)
        {
            foreach (var page in Descendants(old).OfType<TabControl>().SelectMany(t => t.TabPages.Cast<TabPage>()).ToList())
                ((DockControl) page.Tag).ReleasePage(page);
            Controls.Remove(old);
            old.Dispose();
        }

        private static IEnumerable<Control> Descendants(Control control)
        {
            yield return control;
            if (control is TabControl)
                yield break;
            foreach (Control child in control.Controls)
            {
                foreach (var descendant in Descendants(child))
                    yield return descendant;
            }
        }

        /// <summary>The strip of a collapsed container: one button per open window, which expands the container
        /// and activates the window.</summary>
        private void BuildStrip()
        {
            // Unlike SandDock, whose auto-hide tabs slide a window out over the form while the
            // container stays collapsed, each button here calls Activate, which sets Collapsed to
            // false, so the whole container expands and stays expanded.
            bool across = Dock == DockStyle.Top || Dock == DockStyle.Bottom;
            strip = new FlowLayoutPanel
                        {
                            Dock = DockStyle.Fill,
                            FlowDirection = across ? FlowDirection.LeftToRight : FlowDirection.TopDown,
                            WrapContents = false,
                            BackColor = manager?.Renderer.StripColor ?? SystemColors.Control
                        };
            var toolTip = new ToolTip();
            strip.Disposed += (s, e) => toolTip.Dispose();
            foreach (var window in Groups.SelectMany(g => g.Controls).Where(c => c.DockSituation == DockSituation.Docked))
            {
                var button = new Button
                                 {
                                     Image = window.TabImage,
                                     Text = across ? window.TabText : "",
                                     TextImageRelation = TextImageRelation.ImageBeforeText,
                                     AutoSize = across,
                                     Size = new Size(StripSize - 4, StripSize - 4),
                                     FlatStyle = FlatStyle.Flat,
                                     TabStop = false
                                 };
                button.FlatAppearance.BorderSize = 0;
                toolTip.SetToolTip(button, window.TabText);
                var target = window;
                button.Click += (s, e) => target.Activate();
                strip.Controls.Add(button);
            }
            Controls.Add(strip);
        }

        private void ApplySize()
        {
            int size = collapsed ? StripSize : contentSize + GripSize;
            int grip = collapsed ? 0 : GripSize;
            switch (Dock)
            {
                case DockStyle.Left:
                    Width = size;
                    Padding = new Padding(0, 0, grip, 0);
                    break;
                case DockStyle.Right:
                    Width = size;
                    Padding = new Padding(grip, 0, 0, 0);
                    break;
                case DockStyle.Top:
                    Height = size;
                    Padding = new Padding(0, 0, 0, grip);
                    break;
                case DockStyle.Bottom:
                    Height = size;
                    Padding = new Padding(0, grip, 0, 0);
                    break;
            }
        }

        protected override void OnDockChanged(EventArgs e)
        {
            base.OnDockChanged(e);
            ApplySize();
        }

        private bool InGrip(Point p)
        {
            if (collapsed)
                return false;
            switch (Dock)
            {
                case DockStyle.Left:
                    return p.X >= Width - GripSize;
                case DockStyle.Right:
                    return p.X < GripSize;
                case DockStyle.Top:
                    return p.Y >= Height - GripSize;
                case DockStyle.Bottom:
                    return p.Y < GripSize;
            }
            return false;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left && InGrip(e.Location))
            {
                dragging = true;
                dragStart = Cursor.Position;
                dragStartSize = contentSize;
                Capture = true;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!dragging)
            {
                Cursor = !InGrip(e.Location) ? Cursors.Default : Dock == DockStyle.Left || Dock == DockStyle.Right ? Cursors.VSplit : Cursors.HSplit;
                return;
            }
            int dx = Cursor.Position.X - dragStart.X, dy = Cursor.Position.Y - dragStart.Y;
            int delta = Dock == DockStyle.Left ? dx : Dock == DockStyle.Right ? -dx : Dock == DockStyle.Top ? dy : -dy;
            int max = manager != null ? manager.MaximumDockContainerSize : int.MaxValue;
            ContentSize = Math.Max(30, Math.Min(max, dragStartSize + delta));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            dragging = false;
            Capture = false;
        }
    }

    /// <summary>A tab group on screen: a caption with the selected window's title and a close button, above the
    /// tabs of the group's open windows.</summary>
    internal class DockGroup : Panel
    {
        private readonly ControlLayoutSystem group;
        private readonly DockTabControl tabs;
        private readonly Label caption;

        public DockGroup(SandDockManager manager, ControlLayoutSystem group, List<DockControl> windows)
        {
            this.group = group;
            Dock = DockStyle.Fill;
            tabs = new DockTabControl(manager, false) { Dock = DockStyle.Fill, Alignment = TabAlignment.Bottom };
            foreach (var window in windows)
                tabs.TabPages.Add(window.HostPage());
            if (group.SelectedControl == null || !windows.Contains(group.SelectedControl))
                group.SelectedControl = windows[0];
            tabs.SelectedTab = group.SelectedControl.CurrentPage;
            tabs.SelectedIndexChanged += (s, e) =>
                                         {
                                             var selected = Selected;
                                             if (selected == null)
                                                 return;
                                             group.SelectedControl = selected;
                                             UpdateCaption();
                                             manager?.SetActive(selected);
                                         };

            var captionColor = manager?.Renderer.CaptionColor ?? SystemColors.ActiveCaption;
            var captionBar = new Panel { Dock = DockStyle.Top, Height = 20, BackColor = captionColor };
            caption = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, AutoEllipsis = true };
            caption.MouseUp += (s, e) =>
                               {
                                   if (e.Button == MouseButtons.Right && Selected != null && manager != null)
                                       manager.RaiseContextMenu(Selected, Selected.PointToClient(caption.PointToScreen(e.Location)));
                               };
            var close = new Label { Dock = DockStyle.Right, Width = 18, Text = "\u00d7", TextAlign = ContentAlignment.MiddleCenter, Cursor = Cursors.Hand };
            // Closing rebuilds the container and disposes this group, so it runs after the click is handled.
            close.Click += (s, e) =>
                           {
                               var selected = Selected;
                               if (selected != null)
                                   group.Container.BeginInvoke(new Action(selected.Close));
                           };
            captionBar.Controls.Add(caption);
            captionBar.Controls.Add(close);
            Controls.Add(tabs);
            Controls.Add(captionBar);
            UpdateCaption();
        }

        private DockControl Selected
        {
            get { return tabs.SelectedTab?.Tag as DockControl; }
        }

        internal void UpdateCaption()
        {
            caption.Text = Selected?.Text ?? "";
        }
    }

    /// <summary>A SplitContainer that puts its splitter at a share of its length and reports a share moved by
    /// the user.</summary>
    internal class RatioSplit : SplitContainer
    {
        private float ratio;
        private bool applying;

        public event Action<float> RatioChanged;

        public RatioSplit(float ratio, Orientation orientation, Control first, Control second)
        {
            this.ratio = ratio;
            Orientation = orientation;
            Dock = DockStyle.Fill;
            first.Dock = DockStyle.Fill;
            second.Dock = DockStyle.Fill;
            Panel1.Controls.Add(first);
            Panel2.Controls.Add(second);
            SplitterMoved += (s, e) =>
                             {
                                 if (applying || Length <= 0)
                                     return;
                                 this.ratio = SplitterDistance / (float) Length;
                                 RatioChanged?.Invoke(this.ratio);
                             };
        }

        private int Length
        {
            get { return Orientation == Orientation.Horizontal ? Height : Width; }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            int distance = (int) (Length * ratio);
            if (distance > Panel1MinSize && distance < Length - Panel2MinSize - SplitterWidth)
            {
                applying = true;
                SplitterDistance = distance;
                applying = false;
            }
        }
    }
}
