namespace JalneTo.ViewModel.UserControls
{
    //Xaml View model class for extended entry user control
    public class UcExtendedEntryViewModel: BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Text shown in the label next to the entry.
        /// </summary>
        private string _labelName;
        /// <summary>
        /// Image source kept as a string for the view to resolve.
        /// </summary>
        private string _imageSource;
        /// <summary>
        /// Text typed into the entry, bound both ways through SetValue.
        /// </summary>
        private string _entryText;

        #endregion

        #region Properties
        //Property for label name
        public string LabelName
        {
            get
            {
                return _labelName;
            }
            set
            {
                SetValue(ref _labelName, value);
            }
        }

        //Property for image source
        public string ImageSource
        {
            get
            {
                return _imageSource;
            }
            set
            {
                SetValue(ref _imageSource, value);
            }
        }

        //Property for entry text
        public string EntryText
        {
            get
            {
                return _entryText;
            }
            set
            {
                SetValue(ref _entryText, value);
            }
        }

        #endregion
    }
}
