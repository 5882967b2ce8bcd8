using System.Windows.Input;

namespace JalneTo.ViewModel.UserControls
{
    //Xaml View model class for white rounded button user control
    public class UcWhiteRoundedButtonViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// False by default; callers must enable the button explicitly.
        /// </summary>
        private bool _isButtonEnabled;
        private string _buttonText;
        /// <summary>
        /// The + icon is hidden unless a caller turns it on.
        /// </summary>
        private bool _isAddButtonVisible = false;

        #endregion

        #region Commands
        //Button command
        public ICommand ButtonCommand { get; set; }
        #endregion

        #region Properties
        //Property to check if the button is enabled
        public bool IsButtonEnabled
        {
            get
            {
                return _isButtonEnabled;
            }
            set
            {
                this.SetValue(ref _isButtonEnabled, value);
            }
        }

        //Property to check if the + icon is visible
        public bool IsAddButtonVisible
        {
            get
            {
                return _isAddButtonVisible;
            }
            set
            {
                this.SetValue(ref _isAddButtonVisible, value);
            }
        }

        //Property for button text
        public string ButtonText
        {
            get
            {
                return _buttonText;
            }
            set
            {
                this.SetValue(ref _buttonText, value);
            }
        }
        #endregion
    }
}
