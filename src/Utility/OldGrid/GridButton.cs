using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace Zenranix.Modeler.Utility.OldGrid
{
    /// <summary>A button of an OldGrid's tool strip.</summary>
    public abstract class GridButton
    {
        protected GridButton(string caption, Image image, ToolStripItemDisplayStyle displayStyle)
        {
            Caption = caption;
            Image = image;
            DisplayStyle = displayStyle;
        }

        public string Caption { get; }
        public Image Image { get; }
        public ToolStripItemDisplayStyle DisplayStyle { get; }

        /// <summary>The button wants exactly one selected row.</summary>
        internal abstract bool NeedsSelection { get; }

        /// <summary>Runs the button; the result is the row to select afterwards, or null.</summary>
        internal abstract object Execute(object selected);

        protected static Image StandardImage(Func<Image> getImage)
        {
            // The standard images come from the program's resources; without them the buttons
            // show their text.
            try
            {
                return getImage();
            }
            catch (MissingManifestResourceException)
            {
                return null;
            }
        }
    }

    /// <summary>Adds a row: add returns the new object, or null when the user cancelled.</summary>
    public class AddButton : GridButton
    {
        private readonly Func<object> add;

        public AddButton(string caption, Func<object> add, ToolStripItemDisplayStyle displayStyle)
            : base(caption, StandardImage(() => Properties.Resources.Add), displayStyle)
        {
            this.add = add;
        }

        public AddButton(string caption, Func<object> add, Image image)
            : base(caption, image, ToolStripItemDisplayStyle.Image)
        {
            this.add = add;
        }

        internal override bool NeedsSelection
        {
            get { return false; }
        }

        internal override object Execute(object selected)
        {
            return add();
        }
    }

    /// <summary>Edits the selected row; it is also run by a double click or Enter on a row.</summary>
    public class EditButton : GridButton
    {
        private readonly Action<object> edit;

        public EditButton(string caption, Action<object> edit, ToolStripItemDisplayStyle displayStyle)
            : base(caption, StandardImage(() => Properties.Resources.Edit), displayStyle)
        {
            this.edit = edit;
        }

        public EditButton(string caption, Action<object> edit, Image image)
            : base(caption, image, ToolStripItemDisplayStyle.Image)
        {
            this.edit = edit;
        }

        internal override bool NeedsSelection
        {
            get { return true; }
        }

        internal override object Execute(object selected)
        {
            edit(selected);
            return selected;
        }
    }

    /// <summary>Deletes the selected row.</summary>
    public class DeleteButton : GridButton
    {
        private readonly Action<object> delete;

        public DeleteButton(string caption, Action<object> delete, ToolStripItemDisplayStyle displayStyle)
            : base(caption, StandardImage(() => Properties.Resources.Delete), displayStyle)
        {
            this.delete = delete;
        }

        public DeleteButton(string caption, Action<object> delete, Image image)
            : base(caption, image, ToolStripItemDisplayStyle.Image)
        {
            this.delete = delete;
        }

        internal override bool NeedsSelection
        {
            get { return true; }
        }

        internal override object Execute(object selected)
        {
            delete(selected);
            return null;
        }
    }
}
