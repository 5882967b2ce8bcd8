using System.Windows.Input;

namespace JalneTo.ViewModel.UserControls
{
    //Xaml View model class for link button user control
    public class UcLinkButtonViewModel : BaseViewModel
    {
        /// <summary>
        /// False by default, so the link starts disabled until set.
        /// </summary>
        private bool _isLinkButtonEnabled;
        private string _linkButtonText;

        //Button command
        public ICommand LinkButtonCommand { get; set; }

        //Property to check if the button is enabled
        public bool IsLinkButtonEnabled
        {
            get => _isLinkButtonEnabled;
            set => SetValue(ref _isLinkButtonEnabled, value);
        }

        /// <summary>
        /// Shown as the link label's text.
        /// </summary>
        public string LinkButtonText
        {
            get => _linkButtonText;
            set => SetValue(ref _linkButtonText, value);
        }
    }
}
