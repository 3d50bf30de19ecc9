/*
 * Property form for an item that may come from the App Store. A checkbox toggles that flag, and
 * labels show the version and the two Guids as links that open the App Store page through the
 * shell container.
 */
using System;
using Zenranix.Modeler.Projects.ProjectExplorers;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.WindowsShell.AppStoreService;
using Zenranix.Modeler.WindowsShell;

namespace Zenranix.Modeler.Projects.ProjectExplorers
{
	public class AppstorePropertiesForm : FormObject
	{
		private readonly IFromAppstore fromAppstore;
    	public AppstorePropertiesForm(IFromAppstore fromAppstore)
    	{
    		this.fromAppstore = fromAppstore;

    		authentication aut = new authentication
    		                     	{
    		                     		username =
    		                     			WindowsModeler.Container.MxID.UserName,
    		                     		password =
    		                     			WindowsModeler.Container.MxID.Password
    		                     	};
    	}

        public override void CollectControls(FormSpec form)
        {
        	// Changing the flag raises a structure change on the owning project, so views of the
        	// project tree update.
        	form.AddCheckBox("From App Store").Get(() => fromAppstore.FromAppStore).Set(delegate(bool v)
        	{
        		fromAppstore.FromAppStore = v;
        		fromAppstore.GetProject().RaiseStructureChanged();
        	});

			form.AddLabel("Version " + fromAppstore.AppStoreVersion);

        	form.AddLabel("App Store Guid");
        	// Editability is fixed from the flag's value at the moment the controls are collected,
        	// so toggling the checkbox alone does not change it.
        	form.AddLinkLabel(" " + fromAppstore.AppStoreGuid, GotoAppstore).Editable(fromAppstore.FromAppStore);

        	form.AddLabel("App Store Version Guid");
			form.AddLinkLabel(" " + fromAppstore.AppStoreVersionGuid, GotoAppstoreVersion).Editable(fromAppstore.FromAppStore);
        }

		private void GotoAppstore()
		{
			WindowsModeler.Container.ShowAppStoreApp(fromAppstore.AppStoreGuid);
		}
		private void GotoAppstoreVersion()
		{
			WindowsModeler.Container.ShowAppStoreApp(fromAppstore.AppStoreVersionGuid);
		}
	}
}
