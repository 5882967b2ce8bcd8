/*
 * Holds the bindable state of the extended entry control: an image source, entry text, a label, a
 * tap flag and a tap command. Each setter passes its backing field by reference to the base
 * class's SetValue, which performs the store.
 */
using Xamarin.Forms;

namespace JalneTo.ViewModel.UserControls
{
    //Xaml View model class for extended entry user control
    public class UcExtendedEntryViewModel : BaseViewModel
    {
        private string _imageSource;
        public string ImageSource
        {
            get => _imageSource;
            set => SetValue(ref _imageSource, value);
        }

        private string _entryText;
        public string EntryText
        {
            get => _entryText;
            set => SetValue(ref _entryText, value);
        }

        private string _labelName;
        public string LabelName
        {
            get => _labelName;
            set => SetValue(ref _labelName, value);
        }

        private bool _isTapable;
        public bool IsTapable
        {
            get => _isTapable;
            set => SetValue(ref _isTapable, value);
        }

        /// <summary>
        /// The command has a public setter, so the code that owns the control can supply or swap
        /// its tap action.
        /// </summary>
        private Command _tapGestureCommand;
        public Command TapGestureCommand
        {
            get => _tapGestureCommand;
            set => SetValue(ref _tapGestureCommand, value);
        }
    }
}
