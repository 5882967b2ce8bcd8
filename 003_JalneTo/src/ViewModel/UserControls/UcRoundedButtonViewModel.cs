using System.Windows.Input;

namespace JalneTo.ViewModel.UserControls
{
    //Xaml View model class for rounded button user control
    public class UcRoundedButtonViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// False by default; a new button starts disabled.
        /// </summary>
        private bool _isButtonEnabled;
        private string _buttonText;
        /// <summary>
        /// The + icon is hidden and the button itself visible unless changed.
        /// </summary>
        private bool _isAddButtonVisible = false;
        private bool _isButtonVisible = true;
        /// <summary>
        /// The next image is hidden by default.
        /// </summary>
        private bool _isNextButtonVisible = false;
        #endregion

        #region Commands

        //Button command
        public ICommand ButtonCommand { get; set; }
        #endregion

        #region Properties
        //UcRoundedButton binds this through inverseBool, so true disables the button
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
        //Property to check if the button is visible
        public bool IsButtonVisible
        {
            get
            {
                return _isButtonVisible;
            }
            set
            {
                this.SetValue(ref _isButtonVisible, value);
            }
        }

        //Property to check if the next image button is visible
        public bool IsNextButtonVisible
        {
            get
            {
                return _isNextButtonVisible;
            }
            set
            {
                this.SetValue(ref _isNextButtonVisible, value);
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
