/*
 * Draws a domain model diagram with GDI+ and finds which association lies under a point. The
 * diagram has association lines with cardinality markers and name labels, cross-module association
 * stubs, and the entity boxes on top. Paint is the entry point: it rebuilds the entity-to-view
 * cache, draws local associations, gathers cross associations (outgoing from this model and
 * incoming from every module's model), draws them as horizontal lines to x = 0, and draws entities
 * last so boxes cover line ends. Association ends are stored as percentages of an entity box and
 * turned into pixels by PercentagesToPoint. The caches filled by Paint are read by
 * DrawAssociation, DrawCrossAssociation and FindAssociationAt, so these do nothing useful before
 * Paint has run with entity views.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.ArrowRenderer;
using Zenranix.Modeler.Utility.Images;
using Graphics = System.Drawing.Graphics;
using Image = System.Drawing.Image;
using ObjectView = Zenranix.Modeler.Common.ObjectView;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;

namespace Zenranix.Modeler.DomainModels
{
    /// <summary>
    /// Holds per-instance caches that are rebuilt on every Paint, while the fonts, pens and
    /// cardinality images are static and shared by all instances.
    /// </summary>
    public class DomainModelView
    {
        /// <summary>
        /// Inset in pixels between a name label's border and its text; label boxes add three times
        /// this to the text width and twice this to the text height.
        /// </summary>
        private const int TEXT_PADDING = 2;

        /// <summary>
        /// Pixel width used to convert horizontal connection percentages into points, so a
        /// connection X of 50 percent lands 75 pixels right of the entity's left edge.
        /// </summary>
        public const int ENTITY_WIDTH = 150;
        /// <summary>
        /// Side length of the square handle drawn at a selected association's ends;
        /// PercentagesToRectangle offsets by half of it (4) so the square is centered on the point.
        /// </summary>
        private const int ASSOCIATION_DRAG_RECT_WIDTH = 8;
        private readonly DomainModel domainModel;

        /// <summary>
        /// Cache for the entity views
        /// </summary>
        private readonly Dictionary<IEntity, Zenranix.Modeler.Common.ObjectView> entityViews = new Dictionary<IEntity, Zenranix.Modeler.Common.ObjectView>();
        /// <summary>
        /// Created on the first read through AssociationFont and then kept for the life of the
        /// process.
        /// </summary>
        private static Font _associationFont;
        private static Font _generalizationFont;

        /// <summary>
        /// Lazily creates the 7-point Verdana font used both for drawing association names and for
        /// sizing label boxes during hit testing.
        /// </summary>
        private static Font AssociationFont
        {
            get
            {
                if (_associationFont == null)
                    _associationFont = GraphicsUtil.GetFont("Verdana", 7f);
                    
                return _associationFont;
            }
        }

        /// <summary>
        /// Separate lazily created font for generalization labels; it has the same face and size as
        /// the association font but is a distinct object.
        /// </summary>
        private static Font GeneralizationFont
        {
            get
            {
                if (_generalizationFont == null)
                    _generalizationFont = GraphicsUtil.GetFont("Verdana", 7f);

                return _generalizationFont;
            }
        }

        //Initalize 
        private static readonly Pen normalAssocationPen = new Pen(Color.Black, 1f);
        /// <summary>
        /// Selected lines are drawn orange and two pixels wide; selection takes precedence over the
        /// read-only gray pen when the pen is chosen.
        /// </summary>
        private static readonly Pen selectedAssociationPen = new Pen(Brushes.Orange, 2f);
        /// <summary>
        /// Every call in this class passes false for isReadOnly, so this pen is reached only
        /// through that parameter.
        /// </summary>
        private static readonly Pen readonlyAssociationPen = new Pen(Color.Gray, 1f);

        //load images
        private enum CardinalityType { One, M, N, Zero }
        /// <summary>
        /// Images for the legacy notation (M, N, 0, 1) and for the current one (multiple, one);
        /// img0 is used by both cardinality drawing methods. All are loaded once when the type is
        /// initialized.
        /// </summary>
        private static readonly Image imgM = Resources.M;
        private static readonly Image imgN = Resources.N;
        private static readonly Image imgMultiple = Resources.multiple;
        private static readonly Image img0 = Resources._0;
        private static readonly Image img1 = Resources._1;
        private static readonly Image imgOne = Resources.one;

        /// <summary>
        /// Groups the cross associations of each entity in this model, outgoing ones keyed by
        /// parent and incoming ones keyed by child; a list's order fixes the vertical slot each
        /// line takes on that entity's left edge.
        /// </summary>
        private readonly Dictionary<IEntity, List<IAssociation>> crossAssociationsPerMetaObject = 
            new Dictionary<IEntity, List<IAssociation>>();
        /// <summary>
        /// Left-edge pixel anchor of each drawn cross association, recorded by DrawCrossAssociation
        /// and read by FindAssociationAt, because these lines have no stored connection
        /// percentages.
        /// </summary>
        private readonly Dictionary<IAssociation, Point> crossAssociationConnections = 
            new Dictionary<IAssociation, Point>();

        /// <summary>
        /// Association names and cross associations are both shown by default.
        /// </summary>
        public DomainModelView(DomainModel domainModel)
        {
            this.domainModel = domainModel;
            this.ShowAssocationNames = true;
            this.ShowCrossAssociations = true;
        }

        /// <summary>
        /// Readable only inside the class; DrawAssociation shows a name when this is true or the
        /// association is selected, while FindAssociationAt hit-tests names only when this is true.
        /// </summary>
        public bool ShowAssocationNames { private get;  set; }
        public bool ShowCrossAssociations { private get; set; }

        /// <summary>
        /// Renders the whole model off screen onto a bitmap 20 pixels larger in each direction than
        /// the model's minimum size. Because it goes through Paint, it also replaces this
        /// instance's caches with ones built from the given views.
        /// </summary>
        public Image CreateImage(ObjectViewCollection views)
        {
            Size size = domainModel.MinimumSize();
            var image = new Bitmap(size.Width + 20, size.Height + 20);
            Graphics g = Graphics.FromImage(image);

            Paint(g, views);

            return image;
        }

        public void Paint(Graphics graphics, ObjectViewCollection views)
        {            
            // Anti-aliasing stays set on the caller's Graphics after Paint returns.
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            // Only views whose object is an entity are cached; the association drawing below looks
            // up both ends of every association here, so this must run first.
            entityViews.Clear();
            foreach (Zenranix.Modeler.Common.ObjectView view in views)
            {
                IEntity entity = view.Object as IEntity;
                if (entity != null)
                {
                    entityViews[entity] = view;
                }
            }

            //Draw all the associations
            foreach (IAssociation ass in domainModel.Associations)
            {
                // Ordinary associations are drawn before the entities so the boxes painted last
                // cover the line ends.
                DrawAssociation(graphics, ass, false);
            }

            // Both cross-association caches are cleared even when cross associations are hidden,
            // so anchors from an earlier Paint cannot be hit by FindAssociationAt.
            crossAssociationsPerMetaObject.Clear();
            crossAssociationConnections.Clear();
            if (ShowCrossAssociations)
            {
                var allCrossAssociations = new List<IAssociation>();
                foreach (IAssociation ass in domainModel.CrossAssociations)
                {
                    // Outgoing cross associations are grouped under their parent, which belongs to
                    // this model.
                    if (!crossAssociationsPerMetaObject.ContainsKey(ass.Parent))
                    {
                        crossAssociationsPerMetaObject[ass.Parent] = new List<IAssociation>();
                    }
                    crossAssociationsPerMetaObject[ass.Parent].Add(ass);
                    allCrossAssociations.Add(ass); //needed for ordering
                }

                //Look for incomming cross associations
                foreach (Modeler.Core.IModule module in domainModel.Container.Container.AllModules)
                {
                    foreach (IAssociation ass in module.DomainModel.CrossAssociations)
                    {
                        // Incoming cross associations from any module are kept only when their
                        // child entity belongs to this model, and are grouped under that child.
                        if (ass.ChildEntity != null && ass.ChildEntity.Container == domainModel)
                        {
                            if (!crossAssociationsPerMetaObject.ContainsKey(ass.ChildEntity))
                            {
                                crossAssociationsPerMetaObject[ass.ChildEntity] = new List<IAssociation>();
                            }

                            crossAssociationsPerMetaObject[ass.ChildEntity].Add(ass);
                            allCrossAssociations.Add(ass); //needed for ordering
                        }
                    }
                }

                //Draw cross associations
                foreach (IAssociation ass in allCrossAssociations)
                {
                    // DrawCrossAssociation finds each association's slot from its index in the
                    // entity's list built above.
                    DrawCrossAssociation(graphics, ass, false);
                }
            }

            //Draw all the entities
            foreach (Zenranix.Modeler.Common.ObjectView view in views)
            {
                // Every view is drawn, including any the entity cache skipped; DrawMetaObject
                // expects each view's object to be an entity.
                DrawMetaObject(graphics, view);
            }
        }

        /// <summary>
        /// Converts a connection given in percent of the entity box to pixels: X scales
        /// ENTITY_WIDTH and Y the height from ObjectPainter, both with integer division. For a view
        /// at (100, 50) that is 80 pixels high, percentages (50, 100) give (175, 130), the middle
        /// of the bottom edge.
        /// </summary>
        public static Point PercentagesToPoint(Zenranix.Modeler.Common.ObjectView view, Point percentages)
        {
            Point base_ = new Point
            {
                X = view.Location.X + (percentages.X * ENTITY_WIDTH) / 100,
                Y = view.Location.Y + (percentages.Y * ObjectPainter.CalculateHeight(view)) / 100
            };
            return base_;
        }

        /// <summary>
        /// Linear interpolation with an integer percentage, truncated toward zero; from (0, 0) to
        /// (200, 100) at 25 percent it gives (50, 25). A percentage above 100 extrapolates past the
        /// end point.
        /// </summary>
        private static Point PercentageOfLineToPoint(Point start, Point end, int Percentage)
        {
            return new Point()
            {
                X = start.X + (end.X - start.X) * Percentage / 100,
                Y = start.Y + (end.Y - start.Y) * Percentage / 100
            };
        }

        /// <summary>
        /// Sizes a label box to the measured text plus padding and centers it on the point. Text
        /// measuring 40 by 12 gives a 46 by 16 box, which starts at (77, 92) when centered on (100,
        /// 100).
        /// </summary>
        private static Rectangle CalculateRectangleByMiddlePoint(Graphics graphics, string text, Font font, Point middlePoint)
        {
            SizeF textSize = graphics.MeasureString(text, font);
            var rectangle = new Rectangle()
            {
                Width = (int)textSize.Width + (TEXT_PADDING * 3),
                Height = (int)textSize.Height + (TEXT_PADDING * 2)
            };
            rectangle.X = middlePoint.X - rectangle.Width / 2;
            rectangle.Y = middlePoint.Y - rectangle.Height / 2;
            return rectangle;
        }

        /// <summary>
        /// Centers a rectangle of the given size on the point, used for cardinality images at their
        /// natural size; for an odd size the extra pixel falls to the right or bottom.
        /// </summary>
        private static Rectangle CalculateRectangleByMiddlePoint(Size size, Point middlePoint)
        {
            return new Rectangle()
            {
                Width = size.Width,
                Height = size.Height,
                X = middlePoint.X - (int)((size.Width) / 2),
                Y = middlePoint.Y - (int)((size.Height) / 2)
            };
        }

        /// <summary>
        /// Places a cardinality marker near basePoint. It moves toward the midpoint of the line by
        /// 1500 / d percent of the half-length d, which is about 15 pixels whatever the line
        /// length, then shifts 15 pixels sideways. Example: base (0, 0) and other side (200, 0)
        /// give midpoint (100, 0), d = 100, 15 percent, so (15, 0); on a horizontal line with a
        /// connection Y other than 100 it then moves up to (15, -15).
        /// </summary>
        private static Point ComputeCardinalityPoint(Point basePoint, Point baseConnection, bool isHorizontal, Point otherSidePoint)
        {
            var otherSideMiddlePoint = PercentageOfLineToPoint(basePoint, otherSidePoint, 50);
            int distanceToCardinality = (int) (1500f / Distance(basePoint, otherSideMiddlePoint));
            Point cardinalityPoint = PercentageOfLineToPoint(basePoint, otherSideMiddlePoint, distanceToCardinality);

            // A connection Y of 100 means the line leaves the bottom edge, so the marker goes
            // below; any other value, including the Point.Empty passed for cross associations,
            // puts it above.
            if (isHorizontal) // cardinality is above/below the base point
            {
                if (baseConnection.Y == 100)
                {
                    cardinalityPoint.Y = cardinalityPoint.Y + 15;
                }
                else
                {
                    cardinalityPoint.Y = cardinalityPoint.Y - 15;
                }
            }
            else // cardinality is left/right of the base point
            {
                // A connection X of 0 means the left edge, so the marker goes left; any other X
                // puts it right.
                if (baseConnection.X == 0)
                {
                    cardinalityPoint.X = cardinalityPoint.X - 15;
                }
                else
                {
                    cardinalityPoint.X = cardinalityPoint.X + 15;
                }
            }
            return cardinalityPoint;
        }

        /// <summary>
        /// Draws one cross association as a horizontal line from the left edge of this model's
        /// entity to x = 0 and records the left-edge point for hit testing. Returns without drawing
        /// when no views are cached, when the entity is not in the grouping built by Paint, or when
        /// that entity has no view.
        /// </summary>
        public void DrawCrossAssociation(Graphics graphics, IAssociation association, bool isSelected)
        {
            if (entityViews.Count == 0)
                return;

            //Check if there are cross associations
            IEntity entity = association.Parent.Container == domainModel ? association.Parent : association.ChildEntity;
            if (!crossAssociationsPerMetaObject.ContainsKey(entity))
            {
                return;
            }
            var crossAssociations = crossAssociationsPerMetaObject[entity];
            if (!entityViews.ContainsKey(entity))
            {
                return;
            }

            //Compute where to draw the cross association
            Zenranix.Modeler.Common.ObjectView objectView = entityViews[entity];
            int height = ObjectPainter.CalculateHeight(objectView);
            // Lines are spaced evenly down the left edge: n associations split the height into n +
            // 1 gaps. With height 90 and two associations, deltaY is 30 and the lines sit 30 and
            // 60 pixels below the top.
            int deltaY = height / (crossAssociations.Count + 1);
            int index = crossAssociations.IndexOf(association);
            int posY = objectView.Location.Y + ((index + 1) * deltaY);

            var secondSidePoint = new Point(0, posY);

            var basePoint = new Point(objectView.Location.X, posY);
            // Stored before drawing so FindAssociationAt can later hit-test the same line.
            crossAssociationConnections[association] = basePoint;

            // For an outgoing association the parent end is on the entity; for an incoming one the
            // ends are swapped so the parent end is the far point at x = 0. Both markers are
            // computed with Point.Empty as the connection on a horizontal line, so they sit above
            // it.
            if (association.Parent.Container == domainModel)
            {
                Point cardinalityPoint = ComputeCardinalityPoint(basePoint, Point.Empty, true, secondSidePoint);
                Point secondSideCardinalityPoint = ComputeCardinalityPoint(secondSidePoint, Point.Empty, true, basePoint);

                DrawAssociation(graphics, association, basePoint, secondSidePoint, isSelected, false, cardinalityPoint, secondSideCardinalityPoint);
            }
            else
            {
                Point cardinalityPoint = ComputeCardinalityPoint(secondSidePoint, Point.Empty, true, basePoint);
                Point secondSideCardinalityPoint = ComputeCardinalityPoint(basePoint, Point.Empty, true, secondSidePoint);

                DrawAssociation(graphics, association, secondSidePoint, basePoint, isSelected, false, cardinalityPoint, secondSideCardinalityPoint);
            }
        }

        /// <summary>
        /// Public entry for an ordinary association. Only the concrete Association type carries
        /// stored connection percentages, so other implementations, and calls made before Paint
        /// cached any views, draw nothing. Both ends are looked up in the view cache.
        /// </summary>
        public void DrawAssociation(Graphics graphics, IAssociation association, bool isSelected)
        {
            var realAssociation = association as Association;
            if (entityViews.Count == 0 || realAssociation == null)
                return;

            DrawAssociation(graphics, association,
                            entityViews[association.Parent], realAssociation.ParentConnection,
                            entityViews[association.ChildEntity], realAssociation.ChildConnection,
                            isSelected);
        }

        /// <summary>
        /// Turns the stored percentages into pixel points and picks marker positions before handing
        /// off to the point-based overload.
        /// </summary>
        private void DrawAssociation
            (Graphics graphics, IAssociation association,
             Zenranix.Modeler.Common.ObjectView parentView, Point parentConnection,
             Zenranix.Modeler.Common.ObjectView childView, Point childConnection,
             bool isSelected)
        {
            if (entityViews.Count == 0)
                return;

            // A selected association gets blue 8 by 8 handles at both connection points, drawn
            // before the line.
            if (isSelected)
            {
                Rectangle parentRect = PercentagesToRectangle(parentView, parentConnection);
                Rectangle childRect = PercentagesToRectangle(childView, childConnection);

                graphics.FillEllipse(new SolidBrush(Color.Blue), parentRect);
                graphics.FillEllipse(new SolidBrush(Color.Blue), childRect);
            }

            Point parentPoint = PercentagesToPoint(parentView, parentConnection);
            Point childPoint = PercentagesToPoint(childView, childConnection);
            var diffX = Math.Abs(parentPoint.X - childPoint.X);
            var diffY = Math.Abs(parentPoint.Y - childPoint.Y);
            // The line counts as horizontal when its X span exceeds its Y span; equal spans count
            // as vertical, which shifts the markers sideways rather than up or down.
            var isHorizontal = diffX > diffY;

            Point parentCardinalityPoint = ComputeCardinalityPoint(parentPoint, parentConnection, isHorizontal, childPoint); 
            Point childCardinalityPoint = ComputeCardinalityPoint(childPoint, childConnection, isHorizontal, parentPoint);

            DrawAssociation(graphics, association, parentPoint, childPoint, isSelected, false, parentCardinalityPoint, childCardinalityPoint);
        }

        /// <summary>
        /// Chooses the legacy or the current notation from the global setting; the legacy path
        /// computes its own marker positions and ignores the ones passed in.
        /// </summary>
        private void DrawAssociation(Graphics graphics, IAssociation association, Point parentPoint, Point childPoint, bool isSelected, bool isReadOnly, Point parentCardinalityPoint, Point childCardinalityPoint)
        {
            if (entityViews.Count == 0)
                return;
            
            if (ModelerGui.Instance.Settings.UseLegacyDomainModelNotation)
            {
                DrawAssociationOldStyle(graphics, association.Name, association.Type,
                    association.Owner, association.DeleteBehavior, parentPoint, childPoint, isSelected, isReadOnly);
            }
            else
            {
                DrawAssociation(graphics, association.Name, association.Type,
                    association.Owner, association.DeleteBehavior, parentPoint, childPoint, isSelected, isReadOnly, parentCardinalityPoint, childCardinalityPoint);   
            }
        }

        //Draw an association between two entities
        private void DrawAssociation(Graphics graphics, string name, AssociationType type,  AssociationOwner owner, AssociationDeleteBehavior deleteBehavior,
                                    Point parentPoint, Point childPoint,
                                    bool isSelected, bool isReadOnly, Point parentCardinalityPoint, Point childCardinalityPoint)
        {
            //Select Color and Pen
            Pen p = isSelected ? selectedAssociationPen : (isReadOnly ? readonlyAssociationPen : normalAssocationPen);
            
            // Owner Both is drawn as a plain line with a dot at each end; any other owner is drawn
            // as an arrow from parent to child with a dot only at the parent.
            if (owner == AssociationOwner.Both)
            {
                graphics.DrawLine(p, parentPoint, childPoint);
                
                graphics.FillEllipse(Brushes.Black, parentPoint.X - 3, parentPoint.Y - 3, 6, 6);
                graphics.FillEllipse(Brushes.Black, childPoint.X - 3, childPoint.Y - 3, 6, 6);
            }
            else
            {
                var arrowRender = new ArrowRenderer();
                arrowRender.SetThetaInDegrees(70.0f); //width of the arrow
                arrowRender.DrawArrow(graphics, p, Brushes.White, false, parentPoint, childPoint); // keep the line arrow empty
                
                graphics.FillEllipse(Brushes.Black, parentPoint.X - 3, parentPoint.Y - 3, 6, 6);
            }

            // calculate and draw cardinalities
            switch (type)
            {
                // Reference shows one at the child end and, at the parent end, one for Both owners
                // or many otherwise; ReferenceSet shows many at both ends. Other types draw no
                // marker.
                case AssociationType.Reference:
                    DrawCardinality(graphics, childCardinalityPoint, CardinalityType.One);
                    DrawCardinality(graphics, parentCardinalityPoint, owner == AssociationOwner.Both ? CardinalityType.One : CardinalityType.N);
                    break;
                case AssociationType.ReferenceSet:
                    DrawCardinality(graphics, parentCardinalityPoint, CardinalityType.N);
                    DrawCardinality(graphics, childCardinalityPoint, CardinalityType.M);
                    break;                
            }            

            if (ShowAssocationNames || isSelected)
            {
                // The label is centered on the midpoint of the line.
                Point middlePoint = PercentageOfLineToPoint(parentPoint, childPoint, 50);
                Rectangle textBox = CalculateRectangleByMiddlePoint(graphics, name, AssociationFont, middlePoint);
                graphics.FillRectangle(StyleSheet.associationNameBackGroundBrush, textBox);

                // A rectangle 4 pixels larger than the label is prepared for the delete-behavior
                // colour; after it is filled, the white label drawn on top leaves that colour
                // showing as a frame.
                Rectangle textBoxDeleteBehavior = MicroFlows.Util.GetRectangle(MicroFlows.Util.GetMiddlePoint(textBox), new Size(textBox.Width + 4, textBox.Height + 4));

                // "Delete if no references" on either side takes precedence over "delete as well" for the
                // border colour. Any other behaviour draws no border.
                if (deleteBehavior.ParentDeleteBehavior == DeletingBehavior.DeleteMeIfNoReferences ||
                    deleteBehavior.ChildDeleteBehavior == DeletingBehavior.DeleteMeIfNoReferences)
                {
                    graphics.FillRectangle(Brushes.Blue, textBoxDeleteBehavior);
                }
                else if (deleteBehavior.ParentDeleteBehavior == DeletingBehavior.DeleteMeAndReferences ||
                         deleteBehavior.ChildDeleteBehavior == DeletingBehavior.DeleteMeAndReferences)
                {
                    graphics.FillRectangle(Brushes.Red, textBoxDeleteBehavior);
                }
                // Paints over the background brush fill above, so the label interior ends up
                // white.
                graphics.FillRectangle(Brushes.White, textBox);
                graphics.DrawRectangle(StyleSheet.associationNameBorderPen, textBox);
                graphics.DrawString(name, AssociationFont, StyleSheet.associationFontBrush, textBox.X + TEXT_PADDING, textBox.Y + TEXT_PADDING);
            }
        }

        //Uses old cardinalities
        private void DrawAssociationOldStyle(Graphics graphics, string name, AssociationType type, AssociationOwner owner, AssociationDeleteBehavior deleteBehavior,
                                    Point parentPoint, Point childPoint,
                                    bool isSelected, bool isReadOnly)
        {
            // Legacy notation puts markers 25 pixels from the parent end and, from the child end,
            // 25 pixels for Both owners or 15 otherwise, by the same percentage method as
            // ComputeCardinalityPoint. For parent (0, 0) and child (200, 0) the middle is (100,
            // 0), the parent marker lands at (25, 0) and the child marker at (175, 0) or (185, 0).
            Point middlePoint = PercentageOfLineToPoint(parentPoint, childPoint, 50);
            var diffX = (int) (2500f / Distance(parentPoint, middlePoint));
            Point parenCardinalityPoint = PercentageOfLineToPoint(parentPoint, middlePoint, diffX);
            int distanceToCardinality = owner == AssociationOwner.Both ? 25 : 15;
            int percChildDouble = (int) (distanceToCardinality * 100 / Distance(childPoint, middlePoint));
            Point childCardinalityPoint = PercentageOfLineToPoint(
                childPoint, middlePoint, percChildDouble);

            //Select Color and Pen
            Pen p = new Pen(isReadOnly ? Color.Gray : Color.Black, isSelected ? 2 : 1);
            Brush b = StyleSheet.associationArrowFillBrush;
            var op = new ArrowRenderer();
            op.SetThetaInDegrees(70.0f);

            // Both owners draw two arrows from the middle out to each end; otherwise the child
            // half is a plain line ending in a dot and only the parent half carries an arrow.
            switch (owner)
            {
                case AssociationOwner.Both:
                    op.DrawArrow(graphics, p, b, true, middlePoint, parentPoint);
                    op.DrawArrow(graphics, p, b, true, middlePoint, childPoint);
                    break;
                default:
                    graphics.DrawLine(p, childPoint, middlePoint);
                    graphics.FillEllipse(Brushes.Black, childPoint.X - 3, childPoint.Y - 3, 6, 6);
                    op.DrawArrow(graphics, p, b, true, middlePoint, parentPoint);
                    break;
            }

            // calculate and draw cardinalities
            switch (type)
            {
                // Each marker is coloured by the delete behavior of the opposite end: the
                // parent-side marker uses the child's behavior and the child-side marker the
                // parent's. The child side shows 1 or M for Both owners and 0 otherwise.
                case AssociationType.Reference:
                    DrawCardinalityOldStyle(graphics, parenCardinalityPoint, CardinalityType.One, deleteBehavior.ChildDeleteBehavior);
                    DrawCardinalityOldStyle(graphics, childCardinalityPoint,
                                  owner == AssociationOwner.Both ? CardinalityType.One : CardinalityType.Zero, deleteBehavior.ParentDeleteBehavior);
                    break;
                case AssociationType.ReferenceSet:
                    DrawCardinalityOldStyle(graphics, parenCardinalityPoint, CardinalityType.N, deleteBehavior.ChildDeleteBehavior);
                    DrawCardinalityOldStyle(graphics, childCardinalityPoint,
                                  owner == AssociationOwner.Both ? CardinalityType.M : CardinalityType.Zero, deleteBehavior.ParentDeleteBehavior);
                    break;
            }

            if (ShowAssocationNames || isSelected)
            {
                Rectangle textBox = CalculateRectangleByMiddlePoint(graphics, name, AssociationFont, middlePoint);
                graphics.FillRectangle(StyleSheet.associationNameBackGroundBrush, textBox);
                // In this notation selection changes the label's border pen, while the current
                // notation frames the label by delete behavior instead.
                graphics.DrawRectangle(isSelected ? StyleSheet.associationNameBorderSelectedPen : StyleSheet.associationNameBorderPen, textBox);
                graphics.DrawString(name, AssociationFont, StyleSheet.associationFontBrush, textBox.X + TEXT_PADDING, textBox.Y + TEXT_PADDING);
            }
        }

        // given an ObjectView and connection point, calculate the rectangle around that point in pixels
        public static Rectangle PercentagesToRectangle(Zenranix.Modeler.Common.ObjectView objectView, Point connection) 
        {
            // Square for a connection point, 8 pixels wide and centered on it by the 4-pixel
            // offset, used for the selection handles.
            Point connectionPoint = PercentagesToPoint(objectView, connection);
            return new Rectangle
            {
                X = connectionPoint.X - 4, Y = connectionPoint.Y - 4,
                Height = ASSOCIATION_DRAG_RECT_WIDTH, Width = ASSOCIATION_DRAG_RECT_WIDTH
            };
        }

        //Draw the cardinality on the association
        private static void DrawCardinality(Graphics graphics, Point middlePoint, CardinalityType type)
        {
            // M and N both map to the same multiple image, so both ends of a reference set look
            // alike; Zero uses img0 and any other type uses imgOne.
            Image image;
            switch(type)
            {
                case CardinalityType.M:
                    image = imgMultiple;
                    break;
                case CardinalityType.N:
                    image = imgMultiple;
                    break;
                case CardinalityType.Zero:
                    image = img0;
                    break;
                default:
                    image = imgOne;
                    break;
            }

            // The image keeps its natural size and is centered on the computed point.
            Rectangle textBox = CalculateRectangleByMiddlePoint(image.Size, middlePoint);
            graphics.DrawImage(image, textBox);
        }

        //Draw old cardinalities
        private static void DrawCardinalityOldStyle(Graphics graphics, Point middlePoint, CardinalityType type, DeletingBehavior deleteBehavior)
        {
            // Legacy markers use separate M, N, 0 and 1 images.
            Image image;
            switch(type)
            {
                case CardinalityType.M:
                    image = imgM;
                    break;
                case CardinalityType.N:
                    image = imgN;
                    break;
                case CardinalityType.Zero:
                    image = img0;
                    break;
                default:
                    image = img1;
                    break;
            }

            Rectangle textBox = CalculateRectangleByMiddlePoint(image.Size, middlePoint);
            // The background is red by default, blue for DeleteMeIfNoReferences, and not drawn at
            // all for DeleteMeButKeepReferences.
            var brush = new SolidBrush(Color.Red);

            if (deleteBehavior == DeletingBehavior.DeleteMeIfNoReferences)
                brush = new SolidBrush(Color.Blue);

            // The background reaches 2 pixels past the image on the left and top but 1 pixel on
            // the right and bottom.
            if (deleteBehavior != DeletingBehavior.DeleteMeButKeepReferences)
                graphics.FillRectangle(brush, textBox.X - 2, textBox.Y - 2, textBox.Width + 3, textBox.Height + 3);
            
            graphics.DrawImage(image, textBox);
        }

        public static void DrawMetaObject(Graphics g, Zenranix.Modeler.Common.ObjectView view)
        {
            // The cast requires every view passed here to hold an entity.
            IEntity entity = (IEntity) view.Object;

            EntityIdentifier generalizationId = entity.GeneralizationBase.GeneralizationId;
            // When the entity has a generalization id, its text is drawn in a small box above the
            // view, right-aligned with the view's right edge and raised by the stylesheet's
            // spacing.
            if (generalizationId != null)
            {
                var size = g.MeasureString(generalizationId.ToString(), GeneralizationFont);
                var rectangle = new Rectangle(0, 0, (int) size.Width + 4, (int) size.Height + 4);
                rectangle.X = view.Location.X + view.Width - rectangle.Width;
                rectangle.Y = view.Location.Y - rectangle.Height - StyleSheet.metaObjectDeriveLabelSpacing;
                g.FillRectangle(StyleSheet.metaObjectDeriveLabelBackgroundBrush, rectangle);
                g.DrawString(generalizationId.ToString(), GeneralizationFont, StyleSheet.metaObjectDeriveLabelTextBrush, rectangle.X + 2, rectangle.Y + 2);
            }

            // An entity with an image id is treated as a dynamic image provider; a non-null image
            // becomes the view's right image, and a null one leaves any earlier image in place.
            if (entity.ImageId != null)
            {
                Image image = ((IDynamicImageProvider)entity).Image;
                if (image != null)
                {
                    view.RightImage = image;
                }
            }

            // The box is drawn after the label and image setup so it shows the updated right
            // image.
            ObjectPainter.DrawObject(g, view);
        }

        /// <summary>
        /// Returns the first association whose line passes within 5 pixels of the point, or whose
        /// name label contains it when names are shown. Ordinary associations are checked before
        /// cross associations, and null means no hit. It relies on the views and anchors from the
        /// last Paint, so it finds nothing before one.
        /// </summary>
        public IAssociation FindAssociationAt(Graphics g, Point point)
        {
            if (entityViews.Count == 0)
                return null;

            foreach (Association ass in domainModel.Associations.Cast<Association>())
            {
                Point parentCon = PercentagesToPoint(entityViews[ass.Parent], ass.ParentConnection);
                Point childCon = PercentagesToPoint(entityViews[ass.Child], ass.ChildConnection);

                if (DistanceToLine(point, parentCon, childCon) < 5f)
                    return ass;

                // Labels are hit-tested only when names are shown, even though a selected
                // association's label is drawn regardless.
                if (ShowAssocationNames)
                {
                    Point middlePoint = PercentageOfLineToPoint(parentCon, childCon, 50);
                    Rectangle textBox = CalculateRectangleByMiddlePoint(g, ass.Name, AssociationFont, middlePoint);
                    if (textBox.Contains(point))
                        return ass;
                }
            }

            foreach (var pair in crossAssociationConnections)
            {
                IAssociation association = pair.Key;
                Point basePoint = pair.Value;
                // A cross association line runs from x = 0 to its recorded anchor at the same
                // height, as DrawCrossAssociation draws it.
                var secondPoint = new Point(0, basePoint.Y);
                if (DistanceToLine(point, secondPoint, basePoint) < 5f)
                    return association;
            }
            return null;
        }

        //Compute the distance of the cursor to the line of the association
        private static float DistanceToLine(Point P, Point P0, Point P1)
        {
            // Projects the point onto the segment from P0 to P1 and measures to the nearest point
            // on it. c1 <= 0 means the projection falls before P0 and c2 <= c1 past P1, so the
            // distance to that end is used. Example: P0 (0, 0), P1 (10, 0), P (5, 3) give c1 = 50,
            // c2 = 100, b = 0.5, Pb = (5, 0) and distance 3. A zero-length segment gives c1 = 0
            // and returns the distance to P0.
            Vector v = new Vector(P1.X, P1.Y) - new Vector(P0.X, P0.Y);
            Vector w = new Vector(P.X, P.Y) - new Vector(P0.X, P0.Y);

            float c1;
            if ((c1 = InProduct(w, v)) <= 0)
                return Distance(P, P0);

            float c2;
            if ((c2 = InProduct(v, v)) <= c1)
                return Distance(P, P1);

            float b = c1 / c2;
            Vector scaled = MultiplyBy(b, v);
            // The projected offset is truncated to whole pixels, so the result can differ from the
            // exact distance by up to about a pixel.
            Point Pb = AddPoints(P0, new Point((int)scaled.X, (int)scaled.Y));
            return Distance(P, Pb);
        }

        private static Point AddPoints(Point p0, Point p1)
        {
            return new Point(p0.X + p1.X, p0.Y + p1.Y);
        }

        /// <summary>
        /// Scales only X and Y; the third component is set to zero.
        /// </summary>
        private static Vector MultiplyBy(float number, Vector v)
        {
            return new Vector(v.X * number, v.Y * number, 0f);
        }

        //Returns the distance between two points
        private static float Distance(Point p0, Point p1)
        {
            // Euclidean pixel distance, returned as a float.
            return (float)Math.Sqrt(Math.Pow(p0.X - p1.X, 2) + Math.Pow(p0.Y - p1.Y, 2));
        }

        //Computes the in product between two vectors
        private static float InProduct(Vector v0, Vector v1)
        {
            // Dot product over the X and Y components only.
            return v0.X * v1.X + v0.Y * v1.Y;
        }

    }
}
