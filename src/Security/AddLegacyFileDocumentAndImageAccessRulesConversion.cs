using Zenranix.Modeler.Core;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Projects.Security;
using Zenranix.Modeler.Projects.Conversions;

namespace Zenranix.Modeler.Security
{
    /// <summary>
    /// One-time conversion that adds the system module's legacy access rule to both the
    /// file-document and image access settings of a project's security.
    /// </summary>
    internal class AddLegacyFileDocumentAndImageAccessRulesConversion : OneTimeConversionBase
    {
        public override string Name
        {
            get { return "AddLegacyFileDocumentAndImageAccessRules"; }
        }

        public override void Convert(IProject project)
        {
            var projectSecutiry = project.Security;
            
            // Each legacy rule is built from the access object it will be added to.
            var fileDocAccessRule = SystemModule.GetLegacyFileDocumentAccessRule(projectSecutiry.FileDocumentAccess);
            projectSecutiry.FileDocumentAccess.AccessRules.Add(fileDocAccessRule);

            // Same pattern as the file document rule above, this time for image access.
            var imageAccessRule = SystemModule.GetLegacyImageAccessRule(projectSecutiry.ImageAccess);
            projectSecutiry.ImageAccess.AccessRules.Add(imageAccessRule);

            // Fix ID's of new access rules
            FixIDs(projectSecutiry);
        }
    }
}
