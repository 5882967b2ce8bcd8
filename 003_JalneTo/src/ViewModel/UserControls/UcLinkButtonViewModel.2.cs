using System.Windows.Input;

namespace JalneTo.ViewModel.UserControls
{
    //Xaml View model class for link button user control
    public class UcLinkButtonViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// False by default, so the link starts disabled until set.
        /// </summary>
        private bool _isLinkButtonEnabled;
        private string _linkbuttonText;

        #endregion
        #region Commands

        //Button command
        public ICommand LinkButtonCommand { get; set; }
        #endregion

        #region Properties
        //UcLinkButton binds this through inverseBool, so true disables the link
        public bool IsLinkButtonEnabled
        {
            get
            {
                return _isLinkButtonEnabled;
            }
            set
            {
                this.SetValue(ref _isLinkButtonEnabled, value);
            }
        }
        //Property for button text
        public string LinkButtonText
        {
            get
            {
                return _linkbuttonText;
            }
            set
            {
                this.SetValue(ref _linkbuttonText, value);
            }
        }
        #endregion
    }
}
