using System;

namespace Zenranix.Modeler.Utility.OldGrid
{
    /// <summary>
    /// Shows the property as a column of an OldGrid: caption, width (a proportion of the grid's
    /// width) and whether the cells can be edited when the property has a setter. A bool property
    /// is a check box column unless RenderAsDropDown asks for a Yes/No drop-down.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class GridEditorColumnAttribute : Attribute
    {
        public GridEditorColumnAttribute(string caption, int width = 10, bool editable = true)
        {
            Caption = caption;
            Width = width;
            Editable = editable;
        }

        public string Caption { get; }
        public int Width { get; }
        public bool Editable { get; }
        public bool RenderAsDropDown { get; set; }
    }
}
