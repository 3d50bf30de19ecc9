/*
 * Internal contract for the deployment work itself: checking errors, preparing, cleaning the
 * directory, writing files, checking the project jar, compiling Java and building the package. It
 * also declares a builder that adds run, deploy, clean or package steps to an IProcess.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Progress;

namespace Zenranix.Modeler.Deployment
{
	internal interface ICoreDeploymentWork
	{
		void CheckForErrors(IProject project, IProgressInfo info);
		void PrepareDeployment(IProject project, DeploymentConfig config, IProgressInfo info);
		void CleanDeploymentDirectory(IProject project, DeploymentSettings settings, IProgressInfo info);
		void WriteFiles(IProject project, DeploymentSettings settings, IProgressInfo info, bool generateForLocalDeployment);
		/// <summary>
		/// Takes the changed file names from the caller and answers with a bool.
		/// </summary>
		bool ProjectJarUpToDate(IProject project, IEnumerable<string> changedFiles);
		void BuildDeploymentPackage(IProject project, string mdaFilePath, IProgressInfo info);
		Result CompileJava(IProject project, DeploymentSettings settings, bool cleanClassFiles);
	}

	public interface IDeploymentProcessBuilder
	{
		void AddRunSteps(IProcess process);
		void AddDeploySteps(IProcess process);
		void AddCleanSteps(IProcess process);
		/// <summary>
		/// The package steps are the only steps that need a target, the mdaFilePath, which is the
		/// same kind of path that BuildDeploymentPackage takes.
		/// </summary>
		void AddPackageSteps(IProcess process, string mdaFilePath);
	}
}
