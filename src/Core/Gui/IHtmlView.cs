/*
 * Describes a browser view hosted in a Windows Forms control, with calls to load, reload and move
 * through history, read-only address, title and history state, and events raised when each of
 * those changes.
 */
using System;
using System.Windows.Forms;

namespace Zenranix.Modeler.Core.Gui
{
    public interface IHtmlView
    {
        event Action CanGoBackChanged;

        event Action CanGoForwardChanged;

        event Action AddressChanged;

        event Action TitleChanged;

        /// <summary>
        /// Handlers receive the pressed key and return a bool.
        /// </summary>
        event Func<Keys, bool> BrowserKey;

        event Action FileDownload;

        bool CanGoBack
        {
            get;
        }

        bool CanGoForward
        {
            get;
        }

        string Address
        {
            get;
        }

        string Title
        {
            get;
        }

        void Back();

        void Forward();

        void Load(string url);

        void Reload();

        Control GetControl();
    }
}
