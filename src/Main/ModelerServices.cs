using System;
using System.Collections.Generic;
using Zenranix.Modeler.AppStoreConnector;
using Zenranix.Modeler.AppStoreIntegration;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.UserManagement;
using Zenranix.Modeler.Utility.DIContainer;

namespace Zenranix.Modeler.Main
{
  /// <summary>
  /// The services that the App Store views resolve through ServiceLocator, over the main version's
  /// ModelerGui. Each service is made when it is first resolved, so the plug-ins are in place by then.
  /// </summary>
  internal class ModelerServices : IContainer
  {
    readonly Dictionary<Type, Lazy<object>> services = new Dictionary<Type, Lazy<object>>();

    /// <summary>
    /// Sets ServiceLocator to the services of the given GUI.
    /// </summary>
    internal static void Init(ModelerGui modelerGui)
    {
      var container = new ModelerServices();
      container.Add<IAppStoreDataManagerFactory>(() => new AppStoreDataManagerFactory(PluginBase<AppStoreContainer>.Instance));
      container.Add<ISignInManager>(() => new SignInManager(modelerGui.MxIDConnector));
      container.Add<IUrlOpener>(() => new UrlOpener());
      ServiceLocator.Initialize(container);
    }

    void Add<T>(Func<object> create)
    {
      services.Add(typeof(T), new Lazy<object>(create));
    }

    public T Resolve<T>()
    {
      return (T)services[typeof(T)].Value;
    }
  }
}
