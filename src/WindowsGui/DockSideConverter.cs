/*
 * Converts a DefaultDockPosition into a docking library side for a binding. Both left positions
 * map to Left, TopRightPane maps to Right and BottomRightTab maps to Bottom.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using ActiproSoftware.Windows.Controls;

using Zenranix.Modeler.Core.Gui;

namespace Zenranix.Modeler.WindowsGui
{
  public class DockSideConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      DefaultDockPosition defaultDockPosition = (DefaultDockPosition) value;
      switch (defaultDockPosition)
      {
        case DefaultDockPosition.TopLeftPane:
        case DefaultDockPosition.BottomLeftTab:
          return Side.Left;
        case DefaultDockPosition.TopRightPane:
          return Side.Right;
        case DefaultDockPosition.BottomRightTab:
          return Side.Bottom;
        default:
          // Any other enum value throws. ConvertBack leaves the source unchanged, so the binding
          // works one way in effect.
          throw new ArgumentOutOfRangeException("defaultDockPosition", defaultDockPosition, null);
      }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return Binding.DoNothing;
    }
  }
}
