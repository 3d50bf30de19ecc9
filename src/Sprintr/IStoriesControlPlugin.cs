/*
 * Plugin set up on a StoriesControl through Init; it picks the cursor for a tree node and its node
 * control.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Sprintr;
using Aga.Controls.Tree;
using System.Windows.Forms;

namespace Zenranix.Modeler.Sprintr
{
    public interface IStoriesControlPlugin
    {
        void Init(StoriesControl control);

        Cursor GetDesiredCursor(TreeNodeAdv node, NodeControlInfo nodeControlInfo);
    }
}
