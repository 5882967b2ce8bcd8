using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace JalneTo.ViewModel
{
    /// <summary>
    /// Base of every view model: raises PropertyChanged for the property a setter changes.
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void SetValue<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
