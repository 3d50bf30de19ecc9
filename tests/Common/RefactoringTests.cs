using System.Collections.Generic;
using System.Linq;
using Xunit;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Projects;

namespace Zenranix.Modeler.Tests.Common
{
    /// <summary>
    /// Refactoring.ApplyRenames, which points the usages of old names at the new ones, as an update
    /// does with the renames that it reads from the new revision.
    /// </summary>
    public class RefactoringTests
    {
        private static MicroflowIdentifier Microflow(string name)
        {
            return new MicroflowIdentifier(new ModuleIdentifier("Sales"), name);
        }

        [Fact]
        public void SwappedNamesPointEachUsageAtTheOtherName()
        {
            var callsLog = new Usage(null, Microflow("ACT_Log"), "Microflow");
            var callsSave = new Usage(null, Microflow("ACT_Save"), "Microflow");
            var renames = new List<IdentifierRename>
            {
                new IdentifierRename(Microflow("ACT_Log"), Microflow("ACT_Save")),
                new IdentifierRename(Microflow("ACT_Save"), Microflow("ACT_Log"))
            };

            Refactoring.ApplyRenames(renames, new[] { callsLog, callsSave });

            Assert.Equal(new[] { "ACT_Save", "ACT_Log" }, new[] { callsLog, callsSave }.Select(u => u.Identifiers.Last().Name));
        }
    }
}
