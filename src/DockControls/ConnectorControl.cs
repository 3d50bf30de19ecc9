using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Utility.Trees;

namespace Zenranix.Modeler.DockControls
{
    /// <summary>
    /// The Connector panel: for the object selected in the active editor it shows, as a tree, the
    /// things that can be connected to it (variables, attributes, ...), which the user drags onto the
    /// object. When there is nothing to connect, the tree is empty and disabled and the panel says why.
    /// </summary>
    public class ConnectorControl : ModelerDockControl
    {
        private readonly Tree tree;
        private readonly Label lblReason;

        public ConnectorControl()
        {
            tree = new Tree { Dock = DockStyle.Fill };
            lblReason = new Label
            {
                Dock = DockStyle.Top,
                AutoSize = false,
                Height = 40,
                Padding = new Padding(4),
                ForeColor = SystemColors.GrayText,
                Visible = false
            };
            Controls.Add(tree);
            Controls.Add(lblReason);
        }

        /// <summary>
        /// Shows the nodes that can be connected to the selected object; nodes the editor marks
        /// draggable can be dragged onto it.
        /// </summary>
        public void SetTree(List<Node> nodes)
        {
            lblReason.Visible = false;
            tree.BuildTree(nodes);
        }

        /// <summary>
        /// Empties and disables the tree and shows the reason there is nothing to connect.
        /// </summary>
        public void Disable(string reason)
        {
            tree.Disable();
            lblReason.Text = reason;
            lblReason.Visible = true;
        }
    }
}
