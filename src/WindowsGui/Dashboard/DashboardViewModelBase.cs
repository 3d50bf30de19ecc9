/*
 * Base class for dashboard view models. Derived classes call OnPropertyChanged with a property
 * name so WPF bindings read the new value.
 */
#region

using Zenranix.Modeler.Utility;

#endregion

namespace Zenranix.Modeler.WindowsGui.Dashboard {
    internal abstract class DashboardViewModelBase : System.ComponentModel.INotifyPropertyChanged {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected void OnPropertyChanged(string propertyName) {
            // The handler is copied to a local first, so a subscriber that leaves between the null
            // check and the call cannot cause a null dereference.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
