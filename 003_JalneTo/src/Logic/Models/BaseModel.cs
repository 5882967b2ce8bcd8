using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace JalneTo.Logic.Models
{
    /// <summary>
    /// Observable base of the logic models and commands: SetValue stores a changed value and raises
    /// PropertyChanged for the calling property.
    /// </summary>
    public abstract class BaseModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void SetValue<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
