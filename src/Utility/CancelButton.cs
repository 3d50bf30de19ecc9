using Zenranix.Modeler.Utility.Forms;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// Closes a form without committing it; Escape presses it unless isCancel is false.
    /// </summary>
    public class CancelButton : ButtonSpec
    {
        public CancelButton(string caption = "Cancel", bool isCancel = true, bool isDefault = false)
            : base(caption, isDefault, true)
        {
            IsCancel = isCancel;
        }

        public bool IsCancel { get; private set; }
    }
}
