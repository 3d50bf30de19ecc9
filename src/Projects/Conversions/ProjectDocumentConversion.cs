/*
 * One-time conversion that adds the project's old security, settings and system text collection
 * objects to its ProjectDocuments collection.
 */
namespace Zenranix.Modeler.Projects.Conversions
{
	internal class ProjectDocumentConversion : IOneTimeConversion
	{
		public string Name
		{
			get { return "ProjectDocumentConversion"; }
		}

		public void Convert(Core.IProject project)
		{
			project.ProjectDocuments.Add(project.OldProjectSecurity);
			project.ProjectDocuments.Add(project.OldSettings);
			project.ProjectDocuments.Add(project.OldSystemTextCollection);
		}
	}
}
