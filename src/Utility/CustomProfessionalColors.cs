/*
 * Replaces the gradient colours of ProfessionalColorTable with five fixed colours and white, so
 * whatever paints from this table gets flat bars and solid highlights; the private constructor
 * makes Instance the only instance.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// The colour table of the modeler's tool strips, menus and grids: flat light grey bars with a
    /// soft blue for selected and pressed items.
    /// </summary>
    public class CustomProfessionalColors : ProfessionalColorTable
    {
        public static readonly CustomProfessionalColors Instance = new CustomProfessionalColors();

        private static readonly Color barColor = Color.FromArgb(240, 240, 240);
        private static readonly Color borderColor = Color.FromArgb(204, 206, 219);
        private static readonly Color selectedColor = Color.FromArgb(201, 222, 245);
        private static readonly Color selectedBorderColor = Color.FromArgb(51, 153, 255);
        private static readonly Color pressedColor = Color.FromArgb(153, 204, 255);

        private CustomProfessionalColors()
        {
            // With system colours off, colours this class does not override come from the table's
            // own professional palette instead of the Windows theme.
            UseSystemColors = false;
        }

        /// <summary>
        /// Begin, middle and end are equal, so tool strips paint flat; the border has the bar's
        /// colour too, so no outline shows.
        /// </summary>
        public override Color ToolStripGradientBegin { get { return barColor; } }
        public override Color ToolStripGradientMiddle { get { return barColor; } }
        public override Color ToolStripGradientEnd { get { return barColor; } }
        public override Color ToolStripBorder { get { return barColor; } }
        public override Color MenuStripGradientBegin { get { return barColor; } }
        public override Color MenuStripGradientEnd { get { return barColor; } }
        /// <summary>
        /// Drop-downs are white while their image margin stays bar grey, so icons sit on a grey
        /// strip.
        /// </summary>
        public override Color ToolStripDropDownBackground { get { return Color.White; } }
        public override Color ImageMarginGradientBegin { get { return barColor; } }
        public override Color ImageMarginGradientMiddle { get { return barColor; } }
        public override Color ImageMarginGradientEnd { get { return barColor; } }
        public override Color MenuBorder { get { return borderColor; } }
        /// <summary>
        /// Hovered menu items get the soft blue fill inside a strong blue border.
        /// </summary>
        public override Color MenuItemBorder { get { return selectedBorderColor; } }
        public override Color MenuItemSelected { get { return selectedColor; } }
        public override Color MenuItemSelectedGradientBegin { get { return selectedColor; } }
        public override Color MenuItemSelectedGradientEnd { get { return selectedColor; } }
        /// <summary>
        /// A pressed menu item, such as a top-level menu whose drop-down is open, falls back to bar
        /// grey instead of blue.
        /// </summary>
        public override Color MenuItemPressedGradientBegin { get { return barColor; } }
        public override Color MenuItemPressedGradientEnd { get { return barColor; } }
        public override Color ButtonSelectedBorder { get { return selectedBorderColor; } }
        public override Color ButtonSelectedGradientBegin { get { return selectedColor; } }
        public override Color ButtonSelectedGradientMiddle { get { return selectedColor; } }
        public override Color ButtonSelectedGradientEnd { get { return selectedColor; } }
        /// <summary>
        /// Pressed buttons use the deeper blue, so a click shows against the hover colour.
        /// </summary>
        public override Color ButtonPressedGradientBegin { get { return pressedColor; } }
        public override Color ButtonPressedGradientMiddle { get { return pressedColor; } }
        public override Color ButtonPressedGradientEnd { get { return pressedColor; } }
        /// <summary>
        /// Checked buttons share the hover colour.
        /// </summary>
        public override Color ButtonCheckedGradientBegin { get { return selectedColor; } }
        public override Color ButtonCheckedGradientMiddle { get { return selectedColor; } }
        public override Color ButtonCheckedGradientEnd { get { return selectedColor; } }
        /// <summary>
        /// Separators are a border-grey line with a white line beside it.
        /// </summary>
        public override Color SeparatorDark { get { return borderColor; } }
        public override Color SeparatorLight { get { return Color.White; } }
    }
}
