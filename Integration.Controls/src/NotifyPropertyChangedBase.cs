using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Integration.Controls
{
    /// <summary>
    /// Base of the bindable classes: raises PropertyChanged for the property that changed.
    /// </summary>
    public class NotifyPropertyChangedBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
