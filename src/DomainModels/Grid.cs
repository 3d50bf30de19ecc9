using System.Drawing;

namespace Zenranix.Modeler.DomainModels
{
    /// <summary>
    /// Snaps positions to the grid of the domain model editor.
    /// </summary>
    internal static class Grid
    {
        private const int SIZE = 10;

        public static Point Snap(Point point)
        {
            return new Point(Snap(point.X), Snap(point.Y));
        }

        public static int Snap(int coordinate)
        {
            // Division truncates toward zero, so negatives need the offset in the opposite
            // direction to round symmetrically.
            if (coordinate >= 0)
            {
                coordinate += 5;
            }
            else
            {
                coordinate -= 5;
            }
            // Adding or subtracting half the grid size before integer division rounds to the
            // nearest grid line, away from zero on ties: 14 gives 10, 15 gives 20, -15 gives -20.
            return SIZE * (coordinate / SIZE);
        }
    }
}
