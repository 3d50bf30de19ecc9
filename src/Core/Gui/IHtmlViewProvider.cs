/*
 * A factory contract that hands callers a new IHtmlView.
 */
namespace Zenranix.Modeler.Core.Gui
{
    public interface IHtmlViewProvider
    {
        IHtmlView CreateHtmlView();
    }
}
