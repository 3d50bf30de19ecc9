/*
 * Menu bar control: Init takes an optional main form, and GetElement returns the UI.
 */
using System.Windows;

namespace Zenranix.Modeler.WindowsGui
{
    public interface IMenuBarControl
    {
        void Init(IMainForm _mainForm = null);
        UIElement GetElement();
    }
}
