/*
 * Common base for plugins, using the derived type as its type parameter to offer a typed static
 * Instance. IPlugin.Init stores the modeler core before calling the overridable Init, so
 * ModelerCore is null until then.
 */
using System.Linq;
using Zenranix.Modeler.Core;

namespace Zenranix.Modeler.Plugins
{
	public abstract class PluginBase<TSelf> : IPlugin
		where TSelf : PluginBase<TSelf>
	{
		private IModelerCore modelerCore;

		public static TSelf Instance
		{
			get
			{
				// Matches on the exact runtime type, so a loaded subclass of TSelf is not found.
				// First throws when no such plugin is loaded.
				return (TSelf) Zenranix.Modeler.ModelerCore.Instance.PluginManager.Plugins.First(r => r.GetType() == typeof (TSelf));
			}
		}

		void IPlugin.Init(IModelerCore newModelerCore)
		{
			modelerCore = newModelerCore;
			Init();
		}

		protected IModelerCore ModelerCore
		{
			get
			{
				return modelerCore;
			}
		}

		public virtual void Init()
		{ }

		public virtual void HandleProjectOpened(IProject project)
		{ }

		public virtual void HandleProjectClosed(IProject project)
		{ }
	}
}
