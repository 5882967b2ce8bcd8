/*
 * Drives an error screen that shows a summary of device details and lets the user close it, mail
 * the summary, or unlock it for editing. The constructor reads only the first SystemInformation
 * entry and flattens its fields into one multi-line string. The mail body is built from the
 * SystemInformation property, so edits made after IsEditEnable turns true are carried into the
 * message. OK pops the top modal page from the navigation of the app's main page.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using JalneTo.Resources;
using JalneTo.Utility;

namespace JalneTo.ViewModel
{
    public class ErrorMessageViewModel : BaseViewModel
    {
        #region Constant Fields

        /// <summary>
        /// E-mail data format.
        /// </summary>
        private const string EMAIL_DATA_TEMPLATE = @"mailto:{0}&subject={1}&body={2}";

        #endregion Constant Fields

        #region Data Member

        /// <summary>
        /// Starts false so the details stay read-only until the edit command runs; nothing here
        /// sets it back to false.
        /// </summary>
        private bool _isEditEnable = false;
        private string _systemInformation = string.Empty;

        #endregion Data Member        

        #region Constructor

        public ErrorMessageViewModel(List<SystemInformation> sysInformation)
        {
            _isEditEnable = false;
            OkButtonCommand = new Command(async (obj) => await OkCommand());
            ShareDetailsButtonCommand = new Command(async (obj) => await ShareDetailsCommand());
            EditButtonCommand = new Command((obj) => EditDetailsCommand());
            // The list needs at least one element, because an empty list throws
            // ArgumentOutOfRangeException here; any further entries are ignored.
            _systemInformation = $"\n Machine Name : {sysInformation[0].MachineName}, \n Processor Count : {sysInformation[0].ProcessorCount}, \n OS Version: {sysInformation[0].OSVersion}, \n System Version : {sysInformation[0].Version}\n Device Platform : {sysInformation[0].Platform}\n DeviceType: {sysInformation[0].DeviceType}\n";
        }

        #endregion Constructor

        #region Command

        public ICommand ShareDetailsButtonCommand { get; private set; }
        public ICommand OkButtonCommand { get; private set; }
        public ICommand EditButtonCommand { get; private set; }

        #endregion Command

        #region Property      

        public bool IsEditEnable
        {
            get { return _isEditEnable; }
            set { SetValue(ref _isEditEnable, value); }
        }

        public string SystemInformation
        {
            get { return _systemInformation; }
            set { SetValue(ref _systemInformation, value); }
        }

        #endregion Property

        #region Private Method

        private async System.Threading.Tasks.Task ShareDetailsCommand()
        {
            try
            {
                var finalFormattedString = string.Format(EMAIL_DATA_TEMPLATE, "support@mail.example", "Error Details.", SystemInformation);

                // The body is percent-escaped so that line breaks and separators in the summary
                // survive inside the mailto URI, and a null summary becomes an empty body.
                await Launcher.OpenAsync(new Uri($"mailto:support@mail.example?subject=Error Details&body={Uri.EscapeDataString(SystemInformation ?? string.Empty)}", UriKind.Absolute));
            }
            catch (Exception exp)
            {
                // Opening the mail handler can fail, for example when no app handles mailto; the
                // stack trace is then shown in an error dialog instead of propagating.
                Dialog.ShowErrorDialog(Strings.ErrorMessageOopsSomethingWentWrong, exp.StackTrace);
            }
        }

        private async System.Threading.Tasks.Task OkCommand()
        {
            await Application.Current.MainPage.Navigation.PopModalAsync();
        }

        private void EditDetailsCommand()
        {
            IsEditEnable = true;
        }

        #endregion Private Method
    }
}
