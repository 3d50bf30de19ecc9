using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// A tool strip drop-down of check items that filter a list. No checked item means no
    /// filtering; every check or uncheck raises OnCheckedChanged.
    /// </summary>
    public class FilterMenuItem : ToolStripDropDownButton
    {
        private readonly List<ToolStripMenuItem> buttons = new List<ToolStripMenuItem>();

        public event Action OnCheckedChanged;

        public IEnumerable<ToolStripMenuItem> CheckedButtons
        {
            get { return buttons.Where(b => b.Checked); }
        }

        public void Init(List<ToolStripMenuItem> items)
        {
            foreach (var button in buttons)
                button.CheckedChanged -= Button_CheckedChanged;
            buttons.Clear();
            DropDownItems.Clear();

            foreach (var item in items)
            {
                item.CheckOnClick = true;
                item.CheckedChanged += Button_CheckedChanged;
                buttons.Add(item);
                DropDownItems.Add(item);
            }
        }

        private void Button_CheckedChanged(object sender, EventArgs e)
        {
            OnCheckedChanged?.Invoke();
        }
    }
}
