/*
 * A project check, run after usage checking with weight 0, that visits the project's objects
 * implementing IHasCheck and lets each report into the shared problems list.
 */
using System.ComponentModel.Composition;
using Zenranix.Modeler.Common;

namespace Zenranix.Modeler.Projects
{
    [Export(typeof(IProjectCheck))]
    class CheckProjectGeneric : IProjectCheck
    {
        public void Check(Core.IProject project, Problems problems)
        {
            NamedDocument.ForEachObjectDo<IHasCheck>(project, hasCheck => {
                hasCheck.Check(problems);
                return true;
            });
        }

        public CheckOrder CheckOrder { get { return CheckOrder.AfterCheckUsages; } }

        public float Weight
        {
            get { return 0;  }
        }
    }
}
