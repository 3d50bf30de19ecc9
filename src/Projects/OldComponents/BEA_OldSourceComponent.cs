/*
 * Describes the stored shape of a legacy component: a source component owning an inline settings
 * document and a contained list of modules, and a settings document holding three microflow
 * identifiers. The attributes map each class and property to a stored model name and retention
 * kind. The settings document cannot answer module or project lookups and throws
 * InvalidOperationException for both.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Projects.OldComponents;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Projects.OldComponents
{
	[UINameAttribute("Component")]
	[ModelClassAttribute("Projects", "MxComponent")]
	public class OldSourceComponent : StorageUnit
	{
		public const string MAIN_COMPONENT_NAME = "MyFirstComponent";

		private OldComponentSettings componentSettings;

		/// <summary>
		/// Created once and exposed only through a getter, so callers change its contents rather
		/// than replacing the list.
		/// </summary>
		private readonly IList<Module> modules = new List<Module>();

		[UsedImplicitly]
		protected OldSourceComponent(Project container) : base(container)
		{
		}

		[ModelProperty("ComponentDocuments", RetentionType.Inline)]
		public OldComponentSettings ComponentSettings
		{
			get
			{
				return componentSettings;
			}
			set
			{
				componentSettings = value;
			}
		}

		[ModelProperty("Modules", RetentionType.Contained)]
		public IList<Module> Modules
		{
			get
			{
				return modules;
			}
		}
	}

	[ModelClassAttribute("Projects", "ComponentSettings")]
	public class OldComponentSettings : Common.Document
	{
		/// <summary>
		/// The container is the owning source component, handed to the document base.
		/// </summary>
		public OldComponentSettings(OldSourceComponent container) : base(container)
		{
		}

		[ModelProperty("AfterStartupMicroflow", RetentionType.Inline)]
		public MicroFlows.MicroflowIdentifier AfterStartupMicroflowId
		{
			get;
			set;
		}

		[ModelProperty("BeforeShutdownMicroflow", RetentionType.Inline)]
		public MicroFlows.MicroflowIdentifier BeforeShutdownMicroflowId
		{
			get;
			set;
		}

		[ModelProperty("HealthCheckMicroflow", RetentionType.Inline)]
		public MicroFlows.MicroflowIdentifier HealthCheckMicroflowId
		{
			get;
			set;
		}

		public override Core.IModule GetModule()
		{
			throw new System.InvalidOperationException();
		}

		public override Core.IProject GetProject()
		{
			throw new System.InvalidOperationException();
		}
	}
}
