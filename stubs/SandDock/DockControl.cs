// Stand-in written for this project for the dock controls of the SandDock docking library (TD.SandDock):
// DockControl and its kinds DockableWindow (a tool window that docks, floats or shows as a document) and
// TabbedDocument / UserTabbedDocument (a document tab). The windows are shown in Windows Forms TabPages and Forms.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TD.SandDock
{
    [ToolboxItem(false)]
    public abstract class DockControl : ContainerControl
    {
        private SandDockManager manager;
        private string tabText;
        private Image tabImage;
        private TabPage hostPage;
        private FloatForm floatForm;

        /// <summary>The tab group this control docks into (set from a DockContainer's layout system).</summary>
        internal ControlLayoutSystem Group;
        /// <summary>The last situation the control was open in, used when it is opened again.</summary>
        internal DockSituation LastSituation;
        internal Rectangle FloatBounds;

        /// <summary>Identifies the control in the layout string of GetLayout/SetLayout.</summary>
        public Guid Guid { get; set; } = Guid.NewGuid();

        public Image TabImage
        {
            get { return tabImage; }
            set
            {
                tabImage = value;
                RefreshTitles();
            }
        }

        /// <summary>The text on the tab; follows Text until it is set, and setting Text resets it.</summary>
        public string TabText
        {
            get { return tabText ?? Text; }
            set
            {
                tabText = value;
                RefreshTitles();
            }
        }

        public SandDockManager Manager
        {
            get { return manager; }
            set
            {
                if (manager == value)
                    return;
                manager?.Unregister(this);
                manager = value;
                manager?.Register(this);
            }
        }

        public DockControlCloseAction CloseAction { get; set; }

        public DockSituation DockSituation { get; internal set; }

        public void Open()
        {
            Open(WindowOpenMethod.OnScreenActivate);
        }

        public void Open(WindowOpenMethod method)
        {
            if (DockSituation == DockSituation.None)
                MoveTo(OpenSituation);
            Activate();
        }

        /// <summary>Brings the control to the front of its tab group, document strip or floating window and
        /// makes it the active one. A closed control is opened. The manager raises DockControlActivated also
        /// when the control was the active one already.</summary>
        public void Activate()
        {
            if (DockSituation == DockSituation.None)
            {
                Open();
                return;
            }
            var again = manager != null && manager.ActiveControl == this;
            if (DockSituation == DockSituation.Floating)
                floatForm.Activate();
            if (DockSituation == DockSituation.Docked)
            {
                Group.SelectedControl = this;
                if (Group.Container.Collapsed)
                    Group.Container.Collapsed = false;
            }
            var tabs = hostPage?.Parent as TabControl;
            if (tabs != null)
                tabs.SelectedTab = hostPage;
            if (!ContainsFocus)
                SelectNextControl(null, true, true, true, false);
            manager?.SetActive(this, again);
        }

        /// <summary>Raises the manager's DockControlClosing; unless cancelled, takes the control off the screen
        /// and, for CloseAction Dispose, disposes it.</summary>
        public void Close()
        {
            if (DockSituation == DockSituation.None || manager == null)
                return;
            if (!manager.RaiseClosing(this))
                return;
            MoveTo(DockSituation.None);
            manager.Closed(this);
            if (CloseAction == DockControlCloseAction.Dispose)
                Dispose();
        }

        internal virtual DockSituation OpenSituation
        {
            get { return DockSituation.Document; }
        }

        /// <summary>Takes the control from where it is shown now and shows it in the given situation.</summary>
        internal void MoveTo(DockSituation situation)
        {
            if (manager == null)
                throw new InvalidOperationException("The dock control '" + Text + "' has no Manager.");
            var old = DockSituation;
            if (old == situation)
                return;
            SandDockManager.ParkFocus(hostPage?.Parent);
            DockSituation = situation;
            if (situation != DockSituation.None)
                LastSituation = situation;

            switch (old)
            {
                case DockSituation.Docked:
                    Group.Container.Rebuild();
                    break;
                case DockSituation.Document:
                    manager.HideDocument(this);
                    break;
                case DockSituation.Floating:
                    FloatBounds = floatForm.Bounds;
                    floatForm.Hide();
                    break;
            }
            switch (situation)
            {
                case DockSituation.Docked:
                    if (Group == null)
                        manager.AdoptIntoGroup(this);
                    Group.Container.Rebuild();
                    break;
                case DockSituation.Document:
                    manager.ShowDocument(this);
                    break;
                case DockSituation.Floating:
                    ShowFloating();
                    break;
            }
        }

        /// <summary>Where the floating window is, or was when it last floated.</summary>
        internal Rectangle CurrentFloatBounds
        {
            get { return DockSituation == DockSituation.Floating ? floatForm.Bounds : FloatBounds; }
        }

        /// <summary>A new tab page that shows this control, for a tab group or the document strip. (Under Mono a
        /// page moved to another TabControl no longer draws its contents, so each placing gets a page of its own.)</summary>
        internal TabPage HostPage()
        {
            hostPage = new TabPage(TabText) { Tag = this };
            Dock = DockStyle.Fill;
            Visible = true;
            hostPage.Controls.Add(this);
            return hostPage;
        }

        /// <summary>The page this control is shown in now, if any.</summary>
        internal TabPage CurrentPage
        {
            get { return hostPage; }
        }

        /// <summary>Takes this control out of a page that is about to be disposed.</summary>
        internal void ReleasePage(TabPage page)
        {
            if (Parent == page)
                page.Controls.Remove(this);
            if (hostPage == page)
                hostPage = null;
        }

        private void ShowFloating()
        {
            if (floatForm == null || floatForm.IsDisposed)
                floatForm = new FloatForm(this);
            if (FloatBounds.IsEmpty)
                FloatBounds = new Rectangle(Cursor.Position.X - 20, Cursor.Position.Y - 10, Math.Max(Width, 250), Math.Max(Height, 200));
            floatForm.Bounds = FloatBounds;
            floatForm.Text = Text;
            Dock = DockStyle.Fill;
            Visible = true;
            floatForm.Controls.Add(this);
            floatForm.Owner = manager.OwnerForm;
            floatForm.Show();
        }

        internal void RefreshTitles()
        {
            if (hostPage != null)
            {
                hostPage.Text = TabText;
                hostPage.Parent?.Invalidate();
                (hostPage.Parent?.Parent as DockGroup)?.UpdateCaption();
            }
            if (floatForm != null)
                floatForm.Text = Text;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            tabText = null;
            base.OnTextChanged(e);
            RefreshTitles();
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            manager?.SetActive(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                manager?.Unregister(this);
                // The page and the floating form go too, unless they are being disposed already and dispose this.
                var page = hostPage;
                if (page != null && !page.Disposing && !page.IsDisposed)
                {
                    ReleasePage(page);
                    page.Dispose();
                }
                if (floatForm != null && !floatForm.Disposing && !floatForm.IsDisposed)
                {
                    if (Parent == floatForm)
                        floatForm.Controls.Remove(this);
                    floatForm.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>The form that shows a floating window; closing it closes the window.</summary>
        private class FloatForm : Form
        {
            private readonly DockControl window;

            public FloatForm(DockControl window)
            {
                this.window = window;
                FormBorderStyle = FormBorderStyle.SizableToolWindow;
                ShowInTaskbar = false;
                StartPosition = FormStartPosition.Manual;
            }

            protected override void OnFormClosing(FormClosingEventArgs e)
            {
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    e.Cancel = true;
                    window.Close();
                }
                base.OnFormClosing(e);
            }

            protected override void OnActivated(EventArgs e)
            {
                base.OnActivated(e);
                window.Manager?.SetActive(window);
            }
        }
    }

    /// <summary>A tool window: docked in a DockContainer's tab group, floating, or shown as a document.</summary>
    public class DockableWindow : DockControl
    {
        public DockableWindow()
        {
            CloseAction = DockControlCloseAction.HideOnly;
        }

        /// <summary>Auto hide: the window's dock container shrinks to a strip of buttons at the form's edge.</summary>
        public bool Collapsed
        {
            get { return DockSituation == DockSituation.Docked && Group.Container.Collapsed; }
            set
            {
                if (DockSituation == DockSituation.Docked)
                    Group.Container.Collapsed = value;
            }
        }

        public void OpenDocked()
        {
            MoveTo(DockSituation.Docked);
            Activate();
        }

        public void OpenFloating()
        {
            MoveTo(DockSituation.Floating);
            Activate();
        }

        public void OpenDocument(WindowOpenMethod method)
        {
            MoveTo(DockSituation.Document);
            Activate();
        }

        internal override DockSituation OpenSituation
        {
            get { return LastSituation == DockSituation.None ? DockSituation.Docked : LastSituation; }
        }
    }

    /// <summary>A document tab in the manager's document area.</summary>
    public class TabbedDocument : DockControl
    {
        public TabbedDocument()
        {
            CloseAction = DockControlCloseAction.Dispose;
        }
    }

    /// <summary>A TabbedDocument to derive from for designed document tabs.</summary>
    public class UserTabbedDocument : TabbedDocument
    {
    }
}
