// Stand-in written for this project: the renderer classes of the SandDock docking library
// (TD.SandDock.Rendering). A renderer here only supplies the colours of captions and tab strips.
using System.Drawing;

namespace TD.SandDock.Rendering
{
    public abstract class RendererBase
    {
        internal virtual Color CaptionColor
        {
            get { return SystemColors.ActiveCaption; }
        }

        internal virtual Color StripColor
        {
            get { return SystemColors.Control; }
        }
    }

    public enum Office2007ColorScheme
    {
        Blue,
        Silver
    }

    public class Office2007Renderer : RendererBase
    {
        private readonly Office2007ColorScheme colorScheme;

        public Office2007Renderer() : this(Office2007ColorScheme.Blue)
        {
        }

        public Office2007Renderer(Office2007ColorScheme colorScheme)
        {
            this.colorScheme = colorScheme;
        }

        internal override Color CaptionColor
        {
            get { return colorScheme == Office2007ColorScheme.Silver ? Color.FromArgb(208, 212, 221) : Color.FromArgb(191, 219, 255); }
        }

        internal override Color StripColor
        {
            get { return colorScheme == Office2007ColorScheme.Silver ? Color.FromArgb(235, 238, 242) : Color.FromArgb(227, 239, 255); }
        }
    }
}
