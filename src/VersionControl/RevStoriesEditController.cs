/*
 * Edit controller for a boolean value whose edit control is a RelatedStoriesControl, with false as
 * its initial value.
 */
using System.Windows.Forms;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Sprintr;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.Units;

namespace Zenranix.Modeler.VersionControl
{
    public class RevStoriesEditController : NormalEditController<bool>
    {
        public RevStoriesEditController()
            : base(false)
        {
        }

        protected override Control CreateEditControl()
        {
            return new RelatedStoriesControl();
        }

        /// <summary>
        /// Left empty, so the control is never refreshed from the edited value.
        /// </summary>
        protected override void UpdateEditControl()
        {
        }
    }
}
