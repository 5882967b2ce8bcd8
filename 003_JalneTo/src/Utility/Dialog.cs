/*
 * Shows alerts, confirmations and error dialogs on the current main page, and reports exceptions
 * raised while showing them to App Center Crashes instead of passing them to the caller. An error
 * dialog first stores its detail text in a shared static field, then offers OK or More actions.
 * More actions opens an action sheet. One choice pushes a modal page listing device information
 * built by SystemInformation; another shows the stored detail text. Because the detail field and
 * the device list are static, the most recent error dialog decides what those follow-up views
 * show.
 */
#region NAMESPACES

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using Plugin.DeviceInfo;
using Xamarin.Essentials;
using Xamarin.Forms;
using JalneTo.Contracts;
using JalneTo.Resources;
using JalneTo.View;
using JalneTo.View.UserPopups;


#endregion


namespace JalneTo.Utility
{

    #region CLASS

    public class Dialog
    {
        #region FIELDS
        private static string _machineName = string.Empty;
        private static string _oSVersion = string.Empty;
        private static string _processorCount = string.Empty;
        /// <summary>
        /// Detail text of the last error dialog; each error overload overwrites it, and
        /// ShareDetailsToDevelopers reads it.
        /// </summary>
        private static string _errorDetails = string.Empty;
        /// <summary>
        /// Shared list handed to the ErrorMessage page; SystemInformation appends to it and nothing
        /// here clears it, so every Show Details adds one more entry.
        /// </summary>
        private static List<SystemInformation> _lstSysinfo = new List<SystemInformation>();
        public static bool _IsPopupOpen = false;
        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// Single-message overload: pushes a CustomPopup through Rg.Plugins.Popup with an empty
        /// title, rather than using a native alert like the two-argument overload.
        /// </summary>
        public static async Task ShowInformationDialog(string message)
        {
            try
            {
                CustomPopup view = new CustomPopup("", message);
                await Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(view);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }
        public static async Task ShowInformationDialog(string title, string message)
        {
            try
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(title, message, Strings.ButtonOkTitle);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }
        public static async Task ShowErrorDialogAsync(string message, string errorDetails)
        {
            try
            {
                bool result = false;
                _errorDetails = errorDetails;

                // DisplayAlert returns true for the accept button (OK) and false for the cancel
                // button (More actions), so false means the user asked for more actions.
                result = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", message, Strings.ButtonOkTitle, Strings.ButtonMoreActionTitle);
                if (!result)
                {
                    await MoreActions(result);
                }

                // Runs after the dialog and any action sheet close, whatever the user chose; the
                // detail string becomes the message of the reported exception.
                Crashes.TrackError(new Exception(errorDetails));

            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }
        public static async Task ShowErrorDialogAsync(string message, Exception exception)
        {
            try
            {
                bool result = false;
                // Stores the stack trace rather than the message, so Share Details shows the
                // trace; a null exception throws here and is caught and tracked below.
                _errorDetails = exception.StackTrace;
                result = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", message, Strings.ButtonOkTitle, Strings.ButtonMoreActionTitle);
                if (!result)
                {
                    await MoreActions(result);
                }
                Crashes.TrackError(exception);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }
        /// <summary>
        /// async void: callers cannot await it or observe its completion, and unlike the Task
        /// overloads it does not report the error to Crashes itself.
        /// </summary>
        public static async void ShowErrorDialog(string message, string errorDetails)
        {
            try
            {
                bool result = false;
                _errorDetails = errorDetails;

                result = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", message, Strings.ButtonOkTitle, Strings.ButtonMoreActionTitle);
                if (!result)
                {
                    await MoreActions(result);
                }

            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Returns true only for Yes; No, or any exception while showing the alert, gives false.
        /// </summary>
        public static async Task<bool> ShowConfirmationDialog(string title, string message)
        {
            try
            { 

                return await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(title, message, Strings.DialogButtonTextYes, Strings.DialogButtonTextNo);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return false;
            }
        }
        public static async Task<bool> ShowConfirmationDialog(string title, string message, string ok_button_title, string cancel_button_title)
        {
            try
            {
                return await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(title, message, ok_button_title, cancel_button_title);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return false;
            }
        }
        #endregion

        #region PRIVATE METHODS
        private static async Task MoreActions(bool resut)
        {
            // Action sheet with no title, a cancel button, no destructive button and three option
            // buttons; the result is the text of the tapped button.
            string action = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet(null, Strings.ButtonCancelTitle, null, Strings.ButtonRetryTitle, Strings.ButtonShowDetailsTitle, Strings.ButtonShareDetailsToDevelopersTitle);
            // Matches the returned text against fixed English literals; cancel or any text not
            // listed falls through and does nothing.
            switch (action)
            {
                case "Retry":
                    Retry();
                    break;

                case "Show Details":
                    // ShowDetails and ShareDetailsToDevelopers are async void and not awaited, so
                    // MoreActions returns, and the caller goes on to Crashes.TrackError, before
                    // the modal page or alert is dismissed.
                    ShowDetails();
                    break;

                case "Share Details To Developers":
                    ShareDetailsToDevelopers();
                    break;
            }
        }

        private static void Retry()
        {
            return;
        }
        private static async void ShowDetails()
        {
            SystemInformation();
            // Passes the shared static list, so the page sees every entry collected so far.
            await Application.Current.MainPage.Navigation.PushModalAsync(new ErrorMessage(_lstSysinfo));
        }
        private static async void ShareDetailsToDevelopers()
        {
            // Shows whatever the last error dialog stored, either a caller's detail string or a
            // stack trace.
            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error Details", _errorDetails, "Ok");
        }

        #endregion

        #region PRIVATE METHODS
        /// <summary>
        /// Builds one entry from CrossDeviceInfo's platform, idiom and version values, appends it
        /// to the shared list and returns that same list; ShowDetails ignores the return value and
        /// reads the field.
        /// </summary>
        private static List<SystemInformation> SystemInformation()
        {
            SystemInformation _systemInformation = new SystemInformation()
            {
                Platform = CrossDeviceInfo.Current.Platform.ToString(),
                DeviceType = CrossDeviceInfo.Current.Idiom.ToString(),
                Version = CrossDeviceInfo.Current.Version,
                OSVersion = CrossDeviceInfo.Current.VersionNumber.ToString()
            };

            // Platform is the device-info enum rendered with ToString, so this matches only the
            // iOS value.
            if (_systemInformation.Platform == "iOS")
            {
                SystemInformation sysInfo = DependencyService.Get<IGetDeviceInformation>().GetDeviceDetails();
                // An empty or null name from the platform service leaves MachineName unset instead
                // of storing a blank.
                if (!String.IsNullOrEmpty(sysInfo.MachineName))
                    _systemInformation.MachineName = sysInfo.MachineName;
            }
            else
            {
                _systemInformation.MachineName = CrossDeviceInfo.Current.Model;
            }
            _lstSysinfo.Add(_systemInformation);
            return _lstSysinfo;

        }
        #endregion
    }


    #endregion
}
