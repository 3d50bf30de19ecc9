using Xunit;
using Zenranix.Modeler.Projects.Security;
using Zenranix.Modeler.Tests.Model;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Tests.Utility
{
    // A document type described as the editors it opens title themselves: by the name of its documents' type, which
    // the document type registry gives the program on start.
    public class DocumentTypeDescriptionTests
    {
        [Fact]
        public void ProjectSecurityEditorIsTitledByTheTypeOfItsDocuments()
        {
            ModelerCoreFixture.Start();
            // As ProjectSecurityType.CreateEditor titles its editor (the module's: tests/Settings/ProjectDocumentFormsTests).
            Assert.Equal("Security", new ProjectSecurityType().TypeAndName(false, true));
        }
    }
}
