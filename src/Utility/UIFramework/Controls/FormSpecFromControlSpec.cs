using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Forms;

namespace Zenranix.Modeler.Utility.UIFramework.Controls
{
    /// <summary>
    /// A control specification seen as a form specification (for a dialog or the properties view).
    /// </summary>
    public class FormSpecFromControlSpec : DefaultFormSpec
    {
        private readonly IFormsControlSpec spec;
        private readonly string title;

        public FormSpecFromControlSpec(IFormsControlSpec spec, string title)
        {
            this.spec = spec;
            this.title = title;
        }

        public override string Title
        {
            get { return title; }
        }

        public override void CollectControls(IGroup grp, IUIFrameworkForm uiForm)
        {
            var form = grp as FormSpec;
            if (form != null)
            {
                spec.CollectControls(form);
                return;
            }
            // Collected into a form of its own first, then its entries go into the group.
            var collected = new FormSpec();
            spec.CollectControls(collected);
            ((GroupSpec)grp).AddAll(collected);
        }
    }
}
