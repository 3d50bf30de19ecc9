/*
 * Hosts modeler dock controls: it activates one and sets its title or its tab text.
 */
namespace Zenranix.Modeler.DockControls
{
	public interface IDockControlContainer
	{
		void ActivateDock(ModelerDockControl dockControl);
		void SetDockTitle(ModelerDockControl dockControl, string title);
        void SetDockTabText(ModelerDockControl dockControl, string tabText);
    }
}
