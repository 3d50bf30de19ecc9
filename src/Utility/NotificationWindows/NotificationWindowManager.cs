using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace Zenranix.Modeler.Utility.NotificationWindows
{
    /// <summary>The icons a notification can show.</summary>
    public static class NotificationIcons
    {
        public static Image Failure
        {
            get
            {
                try
                {
                    return Properties.Resources.error;
                }
                catch (MissingManifestResourceException)
                {
                    return SystemIcons.Error.ToBitmap();
                }
            }
        }
    }

    /// <summary>
    /// Shows short notifications in a small window under a tool strip button of the main form: a
    /// message, optionally an icon and a link that runs an action. Only one notification is shown
    /// at a time; a new one replaces it.
    /// </summary>
    public static class NotificationWindowManager
    {
        private static NotificationWindow current;

        /// <param name="seconds">How long the window stays; 0 keeps it until the user closes it.</param>
        public static void ShowNotification(Form owner, ToolStripItem anchor, string message, string linkText,
            Action linkAction, Image icon, int seconds = 0)
        {
            if (current != null && !current.IsDisposed)
                current.Close();

            current = new NotificationWindow(message, linkText, linkAction, icon);
            current.Location = GetLocation(owner, anchor, current.Size);
            current.Show(owner);

            if (seconds > 0)
            {
                var window = current;
                var timer = new Timer { Interval = seconds * 1000 };
                timer.Tick += (s, e) =>
                {
                    timer.Stop();
                    timer.Dispose();
                    if (!window.IsDisposed)
                        window.Close();
                };
                timer.Start();
            }
        }

        /// <summary>Just under the anchor, kept inside the owner's screen.</summary>
        private static Point GetLocation(Form owner, ToolStripItem anchor, Size size)
        {
            Point location;
            if (anchor != null && anchor.Owner != null)
            {
                var bounds = anchor.Bounds;
                location = anchor.Owner.PointToScreen(new Point(bounds.Left, bounds.Bottom));
            }
            else
            {
                location = new Point(owner.Right - size.Width - 20, owner.Top + 80);
            }
            var screen = Screen.FromControl(owner).WorkingArea;
            location.X = Math.Max(screen.Left, Math.Min(location.X, screen.Right - size.Width));
            location.Y = Math.Max(screen.Top, Math.Min(location.Y, screen.Bottom - size.Height));
            return location;
        }

        private class NotificationWindow : Form
        {
            public NotificationWindow(string message, string linkText, Action linkAction, Image icon)
            {
                FormBorderStyle = FormBorderStyle.FixedToolWindow;
                ShowInTaskbar = false;
                StartPosition = FormStartPosition.Manual;
                ControlBox = true;
                MaximizeBox = false;
                MinimizeBox = false;
                BackColor = SystemColors.Info;
                Text = "";
                ClientSize = new Size(GraphicsUtil.FixForDpi(320), GraphicsUtil.FixForDpi(80));

                int left = 8;
                if (icon != null)
                {
                    Controls.Add(new PictureBox { Image = icon, Location = new Point(8, 8), Size = icon.Size, SizeMode = PictureBoxSizeMode.AutoSize });
                    left = icon.Width + 16;
                }
                var label = new Label
                {
                    Text = message,
                    Location = new Point(left, 8),
                    MaximumSize = new Size(ClientSize.Width - left - 8, 0),
                    AutoSize = true,
                    ForeColor = SystemColors.InfoText
                };
                Controls.Add(label);
                int bottom = label.Bottom;

                if (!string.IsNullOrEmpty(linkText))
                {
                    var link = new LinkLabel { Text = linkText, Location = new Point(left, label.Bottom + 8), AutoSize = true };
                    link.LinkClicked += (s, e) =>
                    {
                        Close();
                        if (linkAction != null)
                            linkAction();
                    };
                    Controls.Add(link);
                    bottom = link.Bottom;
                }
                ClientSize = new Size(ClientSize.Width, Math.Max(ClientSize.Height, bottom + 12));
            }

            protected override bool ShowWithoutActivation
            {
                get { return true; }
            }
        }
    }
}
