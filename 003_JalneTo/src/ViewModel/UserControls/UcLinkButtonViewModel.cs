/*
 * Holds the text shown by the link button control.
 */
using System.Runtime.CompilerServices;

namespace JalneTo.ViewModel.UserControls
{
    public class UcLinkButtonViewModel : ViewModelBase
    {

        private string _linkButtonText;

        public string LinkButtonText
        {
            get
            {
                return _linkButtonText;
            }

            set
            {
                _linkButtonText = value;
                // Called on every assignment, including when the new text equals the old one.
                NotifyPropertyChanged();
            }
        }

    }
}
