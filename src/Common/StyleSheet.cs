/*
 * Provides one shared set of drawing resources (colors, pens, brushes, fonts, syntax coloring
 * styles, button captions and padding sizes) that the modeler's painting and layout code reads by
 * static access. Private readonly colors are declared first, and the pens and brushes built from
 * them follow, so each group's color is already set when its pen or brush is created. All pens,
 * brushes and fonts are single shared instances: whatever one caller changes on them, or disposes,
 * affects every other drawing that uses them. The static constructor only adjusts one pen after
 * all fields exist.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using System.Drawing;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Common
{
    /// <summary>
    /// Every member is static, so the field initializers and the static constructor run once, on
    /// first access to any non-const member, and the objects they create are shared by all callers.
    /// </summary>
    public class StyleSheet
    {
        // Text editor syntax coloring styles.
        public static readonly Zenranix.Modeler.Utility.TextEditor.SyntaxColoringStyle DefaultStyle = 
            new Zenranix.Modeler.Utility.TextEditor.SyntaxColoringStyle(System.Drawing.Color.Black);
        /// <summary>
        /// FromArgb with three arguments gives a fully opaque color with those red, green and blue
        /// components; the same holds for every FromArgb call in this class.
        /// </summary>
        public static readonly Zenranix.Modeler.Utility.TextEditor.SyntaxColoringStyle LiteralStyle = 
            new Zenranix.Modeler.Utility.TextEditor.SyntaxColoringStyle(System.Drawing.Color.FromArgb(163, 21, 21));
        /// <summary>
        /// Only KeywordStyle passes a FontStyle to the SyntaxColoringStyle constructor; the other
        /// styles pass a color alone.
        /// </summary>
        public static readonly Zenranix.Modeler.Utility.TextEditor.SyntaxColoringStyle KeywordStyle = 
            new Zenranix.Modeler.Utility.TextEditor.SyntaxColoringStyle(System.Drawing.Color.Blue, System.Drawing.FontStyle.Bold);
        public static readonly Zenranix.Modeler.Utility.TextEditor.SyntaxColoringStyle IdentifierStyle = 
            new Zenranix.Modeler.Utility.TextEditor.SyntaxColoringStyle(System.Drawing.Color.FromArgb(43, 145, 175));
        public static readonly Zenranix.Modeler.Utility.TextEditor.SyntaxColoringStyle VariableStyle = 
            new Zenranix.Modeler.Utility.TextEditor.SyntaxColoringStyle(System.Drawing.Color.DarkOrange);
        public static readonly Zenranix.Modeler.Utility.TextEditor.SyntaxColoringStyle FunctionStyle = 
            new Zenranix.Modeler.Utility.TextEditor.SyntaxColoringStyle(System.Drawing.Color.DarkGreen);
        public static readonly Zenranix.Modeler.Utility.TextEditor.SyntaxColoringStyle XasTokenStyle =
            new Zenranix.Modeler.Utility.TextEditor.SyntaxColoringStyle(System.Drawing.Color.DarkMagenta);

        /// <summary>
        /// Const values are copied into every caller when it is compiled, so changing this or
        /// GridDefaultRowCount takes effect only after the code that uses them is rebuilt.
        /// </summary>
        public const int SCROLL_BAR_WIDTH = 15;

        public const int GridDefaultRowCount = 20;

        //
        // Constants and pens for the data view.
        //

        private readonly static Color dataViewBorderColor = Color.FromArgb(70, 70, 100);
        /// <summary>
        /// Static fields are initialized in textual order, so each color must stay above the pen or
        /// brush built from it; a color moved below its pen would still hold the default
        /// Color.Empty (all components zero) when the pen is created.
        /// </summary>
        private readonly static Color dataViewBackGroundColor = Color.FromArgb(245, 245, 253);

        /// <summary>
        /// This pen is public and not readonly, so any code may replace it or change its width or
        /// color, and the change shows in every later drawing that uses it.
        /// </summary>
        public static Pen dataViewBorderPen = new Pen(dataViewBorderColor, 1.0f);
        public static Brush dataViewBackGroundBrush = new SolidBrush(dataViewBackGroundColor);

        /// <summary>
        /// These captions are plain, non-readonly strings, so assemblies that can see internal
        /// members may reassign them at run time.
        /// </summary>
        internal static System.String dataViewOkButtonCaption = "OK";
        internal static System.String dataViewCancelButtonCaption = "Cancel";
        internal static System.String dataViewCloseButtonCaption = "Close";

        /// <summary>
        /// Unlike the consts above, these sizes are ordinary static fields read at run time, so a
        /// new value reaches callers without recompiling them.
        /// </summary>
        internal static int dataViewButtonPadding = 5;
        internal static int dataViewDefaultHeight = 200;

        //
        // Constants and pens for the split pane.
        //

        private readonly static Color splitPaneBorderColor = Color.FromArgb(70, 70, 100);

        public static Pen splitPaneBorderPen = new Pen(splitPaneBorderColor, 1.0f);
        /// <summary>
        /// Uses the same color as the border pen but is 3.0 wide instead of 1.0, so the split line
        /// draws heavier than the pane outline.
        /// </summary>
        public static Pen splitPaneSplitPen = new Pen(splitPaneBorderColor, 3.0f);

        //
        // Constants and pens for drop zones.
        //

        private readonly static Color dropZoneBorderColor = Color.LightGray;

        public static System.Int32 dropZonePadding = 5;

        /// <summary>
        /// Created as a solid pen; the static constructor below turns it into a dashed one.
        /// </summary>
        public static Pen dropZoneBorderPen = new Pen(dropZoneBorderColor);
        /// <summary>
        /// The static constructor body runs after every static field initializer in the class,
        /// including those written below it, so dropZoneBorderPen already exists here, and no
        /// caller can use it before it is dashed.
        /// </summary>
        static StyleSheet()
        {
            // Since the pen is shared, this dash style applies to every drop zone outline drawn
            // with it.
            dropZoneBorderPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
        }

        //
        // Constants and pens for text boxes
        //

        private readonly static Color textBoxBorderColor = Color.Black;
        private readonly static Color textBoxBackGroundColor = Color.White;

        internal static int textBoxPadding = 2;

        internal static Pen textBoxBorderPen = new Pen(textBoxBorderColor);
        internal static Brush textBoxBackGroundBrush = new SolidBrush(textBoxBackGroundColor);

        private readonly static Color dropDownBorderColor = Color.Black;
        private readonly static Color dropDownBackGroundColor = Color.White;
        private readonly static Color dropDownFontColor = Color.Black;

        internal static int dropDownPadding = 2;

        internal static Pen dropDownBorderPen = new Pen(dropDownBorderColor);
        internal static Brush dropDownBackGroundBrush = new SolidBrush(dropDownBackGroundColor);
        internal static Brush dropDownFontBrush = new SolidBrush(dropDownFontColor);

        //
        // Constants and pen for buttons.
        //

        private readonly static Color buttonBorderColor = Color.Black;
        /// <summary>
        /// Three button backgrounds are kept apart: default buttons, close buttons and all other
        /// buttons, each with its own brush below.
        /// </summary>
        private readonly static Color defaultButtonBackGroundColor = Color.PaleGreen;
        private readonly static Color closeButtonBackGroundColor = Color.LightPink;
        /// <summary>
        /// Unlike its neighbors this color is internal, so other code can use the raw color as well
        /// as the brush built from it.
        /// </summary>
        internal readonly static Color buttonBackGroundColor = Color.LightBlue;
        private readonly static Color buttonFontColor = Color.Black;

        /// <summary>
        /// A separate gray border, background and font set for invisible buttons, matching the pens
        /// and brushes at the end of this group.
        /// </summary>
        private readonly static Color buttonInvisibleBorderColor = Color.Gray;
        private readonly static Color buttonInvisibleBackGroundColor = Color.LightGray;
        private readonly static Color buttonInvisibleFontColor = Color.DarkGray;

        internal static int buttonTextPadding = 2;

        internal static Pen buttonBorderPen = new Pen(buttonBorderColor);
        public static Brush defaultButtonBackGroundBrush = new SolidBrush(defaultButtonBackGroundColor);
        internal static Brush closeButtonBackgroundBrush = new SolidBrush(closeButtonBackGroundColor);
        internal static Brush buttonBackGroundBrush = new SolidBrush(buttonBackGroundColor);
        internal static Brush buttonFontBrush = new SolidBrush(buttonFontColor);

        internal static Pen buttonInvisibleBorderPen = new Pen(buttonInvisibleBorderColor);
        internal static Brush buttonInvisibleBackGroundBrush = new SolidBrush(buttonInvisibleBackGroundColor);
        internal static Brush buttonInvisibleFontBrush = new SolidBrush(buttonInvisibleFontColor);

        internal static System.String fileUploaderButtonCaption = "File...";
        internal static System.String imageUploaderButtonCaption = "Image...";

        //
        // Constants and pens for text areas
        //

        private readonly static Color textAreaBorderColor = Color.Black;
        private readonly static Color textAreaBackgroundColor = Color.White;

        public static int textAreaTextPadding = 2;

        internal static Pen textAreaBorderPen = new Pen(textAreaBorderColor);
        internal static Brush textAreaBackGroundBrush = new SolidBrush(textAreaBackgroundColor);

        //
        // Constants and brushes for Grid.
        //

        public static readonly Brush ScrollBarBackGroundBrush = Brushes.Gray;
        /// <summary>
        /// These brushes come from System.Drawing.Brushes instead of new SolidBrush objects, and
        /// the fields are readonly.
        /// </summary>
        public static readonly Brush ScrollBarSliderBrush = Brushes.White;
        public static readonly Brush ScrollBarButtonBrush = Brushes.White;

        private readonly static Color TableCellHeaderBackGroundColor = Color.Beige;
        public static Brush TableCellHeaderBackGroundBrush = new SolidBrush(TableCellHeaderBackGroundColor);

        //
        // Constants and pens for the tab control.
        //

        private readonly static Color activeTabBackGroundColor = Color.White;
        private readonly static Color tabControlBorderColor = Color.Black;
        private readonly static Color inActiveTabColor = Color.LightGray;
        private readonly static Color tabControlFontColor = Color.Black;


        /// <summary>
        /// The active tab's pen and brush are both built from the same white, so its outline and
        /// fill match.
        /// </summary>
        public static Pen activeTabBackGroundGroundPen = new Pen(activeTabBackGroundColor);
        internal static Pen tabControlBorderPen = new Pen(tabControlBorderColor);

        public static Brush inActiveTabBrush = new SolidBrush(inActiveTabColor);
        public static Brush activeTabBackGroundBrush = new SolidBrush(activeTabBackGroundColor);
        internal static Brush tabControlFontBrush = new SolidBrush(tabControlFontColor);

        //
        // Constants and pens for associations.
        //

        private readonly static Color associationLineColor = Color.Black;
        private readonly static Color associationLineReadOnlyColor = Color.Gray;
        private readonly static Color associationNameBorderColor = Color.Black;
        private readonly static Color associationFontColor = Color.Black;
        private readonly static Color associationNameBackGroundColor = Color.White;
        /// <summary>
        /// Ordinary associations fill their arrow with white, while strong associations use the
        /// black brush built from the next color.
        /// </summary>
        private readonly static Color associationArrowColor = Color.White;
        private readonly static Color strongAssociationArrowColor = Color.Black;

        /// <summary>
        /// With this constructor the 7.0 size is taken in points.
        /// </summary>
        internal static Font associationFont = new Font("Verdana", 7.0f);

        internal static Pen associationLinePen = new Pen(associationLineColor);
        /// <summary>
        /// Selected lines use a 2.0 pen width against the default 1.0; the read-only and
        /// name-border pens below follow the same one-and-two pair.
        /// </summary>
        internal static Pen associationLineSelectedPen = new Pen(associationLineColor, 2.0f);

        /// <summary>
        /// Read-only association lines swap black for gray but keep the same width pair.
        /// </summary>
        internal static Pen associationLineReadOnlyPen = new Pen(associationLineReadOnlyColor);
        internal static Pen associationLineSelectedReadOnlyPen = new Pen(associationLineReadOnlyColor, 2.0f);

        internal static Pen associationNameBorderPen = new Pen(associationNameBorderColor);
        internal static Pen associationNameBorderSelectedPen = new Pen(associationNameBorderColor, 2.0f);

        internal static Brush associationFontBrush = new SolidBrush(associationFontColor);
        internal static Brush associationNameBackGroundBrush = new SolidBrush(associationNameBackGroundColor);
        internal static Brush strongAssociationArrowFillBrush = new SolidBrush(strongAssociationArrowColor);
        internal static Brush associationArrowFillBrush = new SolidBrush(associationArrowColor);

        //
        // Constants and pens for images.

        private readonly static Color imageViewerBorderColor = Color.Black;

        internal static Pen imageViewerBorderPen = new Pen(imageViewerBorderColor);

        //
        // Constants and brushes for the deriving label of meta objects.
        //

        private readonly static Color metaObjectDeriveLabelBackgroundColor = Color.FromArgb(24, 140, 215);
        private readonly static Color metaObjectDeriveLabelTextColor = Color.White;

        /// <summary>
        /// Same family and size as associationFont, but a separate Font object.
        /// </summary>
        internal static Font metaObjectDeriveLabelFont = new Font("Verdana", 7.0f); // For deriving label
        internal static int metaObjectDeriveLabelSpacing = 3;

        internal static Brush metaObjectDeriveLabelBackgroundBrush = new SolidBrush(metaObjectDeriveLabelBackgroundColor);
        internal static Brush metaObjectDeriveLabelTextBrush = new SolidBrush(metaObjectDeriveLabelTextColor);

        /// <summary>
        /// Unlike most colors here, these meta object colors are plain static fields, not private
        /// readonly, so other code may read and reassign them directly.
        /// </summary>
        internal static Color metaObjectBackgroundColorTop = Color.White;
        public static Color metaObjectBackgroundColorBottom = Color.FromArgb(205, 225, 251);
        /// <summary>
        /// Kept next to the current bottom color as another bottom color in the same group.
        /// </summary>
        internal static Color metaObjectBackgroundColorBottomOld = Color.FromArgb(242, 216, 167);
        internal static Color metaObjectUnresolvedBackgroundColor= Color.Pink;
        //
        // Constant and pens for data grids
        //



        private readonly static Color GridStripingColor = Color.FromArgb(244, 244, 244);            // The striping color of the grid.
        /// <summary>
        /// Public and readonly so other code can read the search field color; the brush below is
        /// built once from it.
        /// </summary>
        public readonly static Color GridSearchFieldBackgroundColor = Color.FromArgb(215, 230, 245); // The background color of the search field
        private readonly static Color GridSearchBarBackgroundColor = Color.White; // The background color of the search bar
        private readonly static Color GridBackgroundColor = Color.White;            // The color of the background of the grid.
        private readonly static Color GridControlBarColor = Color.White;            // The color of the background of the title.
        public readonly static Color GridSearchFieldTextColor = Color.Black;

        /// <summary>
        /// Verdana fonts in descending sizes 9, 8 and 7 points, with bold 9 and title 14 variants
        /// following.
        /// </summary>
        public static Font normalFont = new Font("Verdana", 9.0f);
        public static Font smallFont = new Font("Verdana", 8.0f);
        public static Font evenSmallerFont = new Font("Verdana", 7.0f);
        /// <summary>
        /// subtleBrush, normalTextBrush and backgroundBrush reuse System.Drawing.Brushes rather
        /// than creating new brushes.
        /// </summary>
        public static Brush subtleBrush = Brushes.Gray;
        public static Brush normalTextBrush = Brushes.Black;
        public static Font boldFont = new Font("Verdana", 9.0f, FontStyle.Bold);
        public static Font titleFont = new Font("Verdana", 14.0f, FontStyle.Bold);
        public static Brush backgroundBrush = Brushes.White;

        public static int GridSearchFieldInnerPadding = 5;
        internal static int GridSearchFieldOuterPadding = 5;
        public static Brush GridSearchFieldBackgroundBrush = new SolidBrush(GridSearchFieldBackgroundColor);
        public static Brush GridSearchBarBackgroundBrush = new SolidBrush(GridSearchBarBackgroundColor);
        internal static Brush GridSearchFieldTextBrush = new SolidBrush(GridSearchFieldTextColor);

        /// <summary>
        /// Built straight from an inline color, with no named color field behind it.
        /// </summary>
        public static Brush headerBackgroundBrush = new SolidBrush(Color.FromArgb(40, 80, 120));
        public static Brush headerTextBrush = new SolidBrush(Color.White);

        public static Brush GridBackgroundBrush = new SolidBrush(GridBackgroundColor);
        /// <summary>
        /// Grid rows use either the white background brush or this light gray striping brush.
        /// </summary>
        public static Brush GridStripingBrush = new SolidBrush(GridStripingColor);

        internal static Brush GridControlBarBackgroundBrush = new SolidBrush(GridControlBarColor);

        //
        // Constant and pens for the database view.
        //        

        // The database table band

        internal static Color databaseTableBackgroundColorTop = Color.White;
        /// <summary>
        /// Database tables get their own top and bottom color pair, separate from the meta object
        /// pair.
        /// </summary>
        internal static Color databaseTableBackgroundColorBottom = Color.LightGray;

        //
        // Constants and pens for the page resize view.
        //

        public static Pen normalPen = new Pen(Color.Black);
        /// <summary>
        /// The resize divider is 2.0 wide and the selection pen 3.0, so a selection draws heavier
        /// than a divider.
        /// </summary>
        public static Pen resizeDividerPen = new Pen(Color.Blue, 2.0f);
        public static Pen selectionPen = new Pen(Color.Orange, 3.0f);

        /// <summary>
        /// Internal and readonly so other code can read the bound object text color;
        /// BoundObjectTextBrush is built from it.
        /// </summary>
        internal readonly static Color BoundObjectTextColor = Color.Blue;
        private readonly static Color boundObjectBackGroundColor = Color.Cornsilk;
        private readonly static Color readOnlyBackGroundColor = Color.LightGray;
        private readonly static Color readOnlyBorderColor = Color.Gray;


        /// <summary>
        /// Uses a different family from the Verdana fonts elsewhere in this class.
        /// </summary>
        public static readonly Font BoundObjectFont = new Font("MS Sans Serif", 8.0f);
        public static readonly Brush BoundObjectTextBrush = new SolidBrush(BoundObjectTextColor);
        public static readonly Brush BoundObjectBackGroundBrush = new SolidBrush(boundObjectBackGroundColor);
        /// <summary>
        /// The read-only brush and pen share a gray family with the read-only association lines,
        /// lighter fill and darker border.
        /// </summary>
        public static readonly Brush ReadOnlyBackGroundBrush = new SolidBrush(readOnlyBackGroundColor);
        internal static readonly Pen ReadOnlyBorderPen = new Pen(readOnlyBorderColor);
    }
}
