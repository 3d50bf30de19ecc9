using Zenranix.Modeler.Core;
using Zenranix.Modeler.DataSets;
using Zenranix.Modeler.JavaActions;

namespace Zenranix.Modeler.Common.JavaContext
{
	/// <summary>
	/// Writes the project's generated Java sources before a deployment: the proxies (entities,
	/// enumerations, microflows, constants), the Java action classes and the Java data set sources,
	/// which reuse the action code's parameter handling.
	/// </summary>
	public class JavaFileGenerator
	{
		private readonly IProject project;

		public JavaFileGenerator(IProject project)
		{
			this.project = project;
		}

		public void GenerateJavaFiles()
		{
			new ProxiesCode(project).GenerateJava();
			var actionsCode = new ActionsCode(project);
			actionsCode.GenerateJava();
			new DataSetCode(project, actionsCode).GenerateJava();
		}
	}
}
