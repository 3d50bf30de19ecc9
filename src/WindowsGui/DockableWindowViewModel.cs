/*
 * View model for one dockable window, filled by the dock manager from its provider. Titles and the
 * active, visible and selected flags raise change notifications through SetField, while the other
 * properties do not notify.
 */
using System.Windows;
using System.Windows.Media;
using Zenranix.Modeler.Core.Gui;

namespace Zenranix.Modeler.WindowsGui
{
  internal class DockableWindowViewModel : ViewModel, IDockableWindowViewModel
  {
    public string Id { get; set; }

    private string _dockTitle;

    public string DockTitle
    {
      get { return _dockTitle; }
      set { SetField(ref _dockTitle, value); }
    }

    private string _tabTitle;

    public string TabTitle
    {
      get { return _tabTitle; }
      set { SetField(ref _tabTitle, value); }
    }

    public ImageSource TabIcon { get; set; }

    private bool _isActive;

    public bool IsActive
    {
      get { return _isActive; }
      set { SetField(ref _isActive, value); }
    }

    private bool _isVisible;

    public bool IsVisible
    {
      get { return _isVisible; }
      set { SetField(ref _isVisible, value); }
    }

    private bool _isSelected;

    public bool IsSelected
    {
      get { return _isSelected; }
      set { SetField(ref _isSelected, value); }
    }

    public DefaultDockPosition DefaultDockPosition { get; set; }

    /// <summary>
    /// Width and height are readable only through DefaultSize, which combines them. For example,
    /// width 300 and height 200 give a Size of 300 by 200.
    /// </summary>
    public int DefaultDockWidth { private get; set; }

    public int DefaultDockHeight { private get; set; }

    public Size DefaultSize => new Size
    {
      Height = DefaultDockHeight,
      Width = DefaultDockWidth
    };

    public UIElement Element { get; set; }
  }
}
