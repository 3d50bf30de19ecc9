/*
 * Process-wide core object. The constructor records itself as the static instance, then creates
 * the transaction manager and the plugin manager. It initializes the plugins, sets up storage with
 * the plugins' storage assemblies, and finally loads the system module. Because the instance is
 * stored first, Instance already works during plugin and storage setup. SetProject records the
 * current project, post-processes it and then notifies ProjectChanged subscribers.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Undo;

namespace Zenranix.Modeler
{
	public class ModelerCore : IModelerCore
	{
		static ModelerCore instance;

		/// <summary>
		/// Lazy&lt;T&gt; computes the directory once, on first access, and caches it for the rest
		/// of the process.
		/// </summary>
		static readonly Lazy<string> cachedModelerDirectory = new Lazy<string>(DetermineModelerDirectory);

		protected readonly GlobalTransactionManager globalTransactionManager;

		public static bool IsInitalized { get { return ! (instance == null); } }

		public static ModelerCore Instance
		{
			get
			{
				// Fails while no ModelerCore has been constructed. Each new ModelerCore replaces
				// the stored instance.
				Validate.Precondition(instance != null, "Modeler is not initialized yet");
				return instance;
			}
		}

		/// <summary>
		/// The directory where the modeler is located.
		/// </summary>
		public static string ModelerDirectory
		{
			get
			{
				return cachedModelerDirectory.Value;
			}
		}

		static string DetermineModelerDirectory()
		{
			var path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			// Path.GetDirectoryName returns null for a root path, which is rejected here.
			if (path == null)
				throw new InvalidOperationException();
			return Path.GetFullPath(path);
		}

		public ModelerCore(IAssemblySource assemblySource)
		{
			instance = this;
			this.globalTransactionManager = new GlobalTransactionManager();
			PluginManager = new PluginManager(assemblySource);
			// Storage setup below asks PluginManager for storage assemblies, so the plugins must
			// be initialized before InitStorage runs.
			PluginManager.Init(this);

			InitStorage();
			SystemModule = Projects.SystemModule.LoadSystemModule();
		}

		public static GlobalTransactionManager GlobalTransactionManager
		{
			// Goes through Instance, so this property also fails before initialization.
			get { return ObjectUtil.Apply(Instance, i => i.globalTransactionManager); ; }
		}

		internal PluginManager PluginManager { get; private set; }

		
		public IProject Project { get; set; }
		public event Action<IProject> ProjectChanged;

		internal IModule SystemModule { get; private set; }

		void InitStorage()
		{
			// Init database
			Database.Init(PluginManager.GetStorageAssemblies(), typeof(Project), StorageTypeConverterRegistry.Instance.ModelerConverters,
						SummaryProviderRegistry.Instance.Providers.SelectMany(p => p.GetSummaries()), ModelerVersion.GetVersionText(), ModelerVersion.GetBuildVersion().ToString());
		}


		public virtual void SetProject(IProject project)
		{
			Validate.ArgumentNotNull(project, "project");
			// Project is assigned before post-processing and the event, so handlers already see
			// the new project.
			Project = project;
			ProjectUtil.PostprocessProject(project);
			RaiseProjectChanged(project);
		}

		public virtual void CreateDirectory(IProject project, DirectoryInfo directory)
		{
			Directory.CreateDirectory(directory.FullName);
		}

		public virtual Problems GetProblems(IProject project)
		{
			return ProjectUtil.Check(project);
		}

		private void RaiseProjectChanged(IProject openedProject)
		{
			// The event is null when nothing is subscribed; invoking it without this check would
			// throw.
			if (null != ProjectChanged)
			{
				ProjectChanged(openedProject);
			}
		}
	}
}
