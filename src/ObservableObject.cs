/*
 * Base for view models that raises PropertyChanged by name; callers pass the exact property name,
 * as none is checked.
 */
using System.ComponentModel;

namespace DeltaRuneITAnstaller
{
    internal class ObservableObject : System.ComponentModel.INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChangedEvent(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
