using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Zenranix.Modeler.Utility.Grids
{
    /// <summary>
    /// A button on a grid's tool strip. It works on the selected rows; which selections enable it
    /// depends on its kind (an edit button wants one row, a delete button at least one) and on an
    /// optional extra condition. The settings return the button, so they can be chained.
    /// </summary>
    public partial class GridToolButton<T>
    {
        private readonly Func<List<T>, string> selectionRule;
        private readonly Action<List<T>> action;
        private Func<List<T>, string> condition;
        private string caption;
        private Image image;

        internal GridToolButton(string caption, Image image, Func<List<T>, string> selectionRule, Action<List<T>> action)
        {
            this.caption = caption;
            this.image = image;
            this.selectionRule = selectionRule;
            this.action = action;
        }

        internal bool IsDefault { get; private set; }

        /// <summary>False for buttons that only open or show a row (edit buttons): those stay in a read-only grid.</summary>
        internal bool ChangesRows { get; set; } = true;

        internal ToolStripButton Item { get; private set; }

        public GridToolButton<T> Caption(string text)
        {
            caption = text;
            if (Item != null)
                Item.Text = text;
            return this;
        }

        public GridToolButton<T> Image(Image newImage)
        {
            image = newImage;
            if (Item != null)
                Item.Image = newImage;
            return this;
        }

        /// <summary>The default button is pressed by a double click or Enter on a row.</summary>
        public GridToolButton<T> DefaultButton(bool isDefault = true)
        {
            IsDefault = isDefault;
            return this;
        }

        internal ToolStripButton CreateItem(Action<GridToolButton<T>> click)
        {
            Item = new ToolStripButton(caption, image)
            {
                DisplayStyle = image == null ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.ImageAndText,
                ImageTransparentColor = Color.Magenta
            };
            Item.Click += (sender, e) => click(this);
            return Item;
        }

        /// <summary>Null if the button can work on the selection, otherwise the reason why not.</summary>
        internal string GetDisabledReason(List<T> selection, bool readOnly)
        {
            if (readOnly && ChangesRows)
                return "read-only";
            var reason = selectionRule == null ? null : selectionRule(selection);
            if (reason == null && condition != null)
                reason = condition(selection);
            return reason;
        }

        internal void UpdateEnabled(List<T> selection, bool readOnly)
        {
            if (Item == null)
                return;
            var reason = GetDisabledReason(selection, readOnly);
            Item.Enabled = reason == null;
            Item.ToolTipText = reason ?? caption;
        }

        internal void Execute(List<T> selection)
        {
            action(selection);
        }
    }
}
