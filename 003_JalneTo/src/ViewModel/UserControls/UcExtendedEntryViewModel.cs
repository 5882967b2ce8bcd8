using System.Runtime.CompilerServices;
using Xamarin.Forms;
using static Xamarin.Essentials.Permissions;

namespace JalneTo.ViewModel.UserControls
{
    /// <summary>
    /// View model behind UcExtendedEntry. Every setter stores the value and raises a change
    /// notification on each assignment, even when the value is unchanged.
    /// </summary>
    public class UcExtendedEntryViewModel : ViewModelBase
    {

        private string _imageSource;
        public string ImageSource
        {
            get => _imageSource;
            set
            {
                _imageSource = value;
                NotifyPropertyChanged();
            }
        }

        private string _entryText;
        /// <summary>
        /// Entry.Text binds two-way by default, so text typed into the field is written back here.
        /// </summary>
        public string EntryText
        {
            get => _entryText;
            set
            {
                _entryText = value;
                NotifyPropertyChanged();
            }
        }

        private string _labelName;
        public string LabelName
        {
            get => _labelName;
            set
            {
                _labelName = value;
                NotifyPropertyChanged();
            }
        }

        private bool _isTapable;
        public bool IsTapable
        {
            get => _isTapable;
            set
            {
                _isTapable = value;
                NotifyPropertyChanged();
            }
        }

        private Command _tapGestureCommand;
        public Command TapGestureCommand
        {
            get => _tapGestureCommand;
            set
            {
                _tapGestureCommand = value;
                NotifyPropertyChanged();
            }
        }

    }
}
