namespace Zenranix.Modeler.Utility.Grids
{
    /// <summary>
    /// How a grid with editable columns shows the cells that cannot be edited.
    /// </summary>
    public enum ReadOnlyCellMarkMode
    {
        /// <summary>Read-only cells look like editable ones.</summary>
        None,

        /// <summary>Read-only cells get the grid's read-only background colour.</summary>
        BackColor
    }
}
