/*
 * Two app store group box display styles, list or tile.
 */
namespace Zenranix.Modeler.WindowsGui.AppStore
{
    public enum MxAppStoreGroupBoxStyle { List = 0, Tile = 1 }
}
