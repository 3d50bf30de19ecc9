// Stand-in written for this project for the node controls of the Aga tree-grid control
// (Aga.Controls.Tree.NodeControls): each draws one value of a row, read by reflection from the property of the
// node's model object that DataPropertyName names.
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Aga.Controls.Tree.NodeControls
{
    public abstract class NodeControl
    {
        /// <summary>The property of the model object that this control shows.</summary>
        public string DataPropertyName { get; set; }

        /// <summary>Space in pixels before this control in its cell.</summary>
        public int LeftMargin { get; set; }

        /// <summary>The column the control is drawn in (when the tree uses columns).</summary>
        public TreeColumn ParentColumn { get; set; }

        internal object GetValue(TreeNodeAdv node)
        {
            var property = GetProperty(node);
            return property == null ? null : property.GetValue(node.Tag, null);
        }

        internal void SetValue(TreeNodeAdv node, object value)
        {
            var property = GetProperty(node);
            if (property != null && property.CanWrite)
                property.SetValue(node.Tag, value, null);
        }

        private PropertyInfo GetProperty(TreeNodeAdv node)
        {
            if (node.Tag == null || string.IsNullOrEmpty(DataPropertyName))
                return null;
            return node.Tag.GetType().GetProperty(DataPropertyName);
        }

        internal abstract int MeasureWidth(TreeNodeAdv node, Font font);

        internal abstract void Draw(TreeNodeAdv node, Graphics graphics, Rectangle bounds, Font font, Color foreColor);
    }

    /// <summary>Shows the value as text. Editing in place is not supported (EditEnabled is only kept).</summary>
    public class NodeTextBox : NodeControl
    {
        public NodeTextBox()
        {
            Trimming = StringTrimming.None;
        }

        public bool EditEnabled { get; set; }

        /// <summary>Typing on the tree selects the next row whose text here starts with the typed letters.</summary>
        public bool IncrementalSearchEnabled { get; set; }

        public StringTrimming Trimming { get; set; }

        internal string GetLabel(TreeNodeAdv node)
        {
            return Convert.ToString(GetValue(node)) ?? "";
        }

        internal override int MeasureWidth(TreeNodeAdv node, Font font)
        {
            return TextRenderer.MeasureText(GetLabel(node), font).Width + 2;
        }

        internal override void Draw(TreeNodeAdv node, Graphics graphics, Rectangle bounds, Font font, Color foreColor)
        {
            using (var format = new StringFormat(StringFormatFlags.NoWrap) { Trimming = Trimming, LineAlignment = StringAlignment.Center })
            using (var brush = new SolidBrush(foreColor))
                graphics.DrawString(GetLabel(node), font, brush, bounds, format);
        }
    }

    /// <summary>Shows the value as an image.</summary>
    public class NodeIcon : NodeControl
    {
        internal override int MeasureWidth(TreeNodeAdv node, Font font)
        {
            var image = GetValue(node) as Image;
            return image == null ? 16 : image.Width;
        }

        internal override void Draw(TreeNodeAdv node, Graphics graphics, Rectangle bounds, Font font, Color foreColor)
        {
            var image = GetValue(node) as Image;
            if (image != null)
                graphics.DrawImage(image, bounds.X, bounds.Y + (bounds.Height - image.Height) / 2, image.Width, image.Height);
        }
    }

    /// <summary>Shows a bool value as a check box; a click flips the value in the model object.</summary>
    public class NodeCheckBox : NodeControl
    {
        private const int Size = 13;

        internal override int MeasureWidth(TreeNodeAdv node, Font font)
        {
            return Size;
        }

        internal override void Draw(TreeNodeAdv node, Graphics graphics, Rectangle bounds, Font font, Color foreColor)
        {
            var state = true.Equals(GetValue(node)) ? ButtonState.Checked : ButtonState.Normal;
            ControlPaint.DrawCheckBox(graphics, bounds.X, bounds.Y + (bounds.Height - Size) / 2, Size, Size, state | ButtonState.Flat);
        }

        internal void Toggle(TreeNodeAdv node)
        {
            SetValue(node, !true.Equals(GetValue(node)));
        }
    }
}
