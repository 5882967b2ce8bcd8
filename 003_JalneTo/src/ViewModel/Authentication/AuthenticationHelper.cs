using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using JalneTo.Resources;
using JalneTo.Utility;

namespace JalneTo.ViewModel.Authentication
{
    /// <summary>
    /// Checks and error handling shared by the sign-in, sign-up and password view models.
    /// </summary>
    internal static class AuthenticationHelper
    {
        /// <summary>
        /// Runs a command body; an exception ends in the "Oops" dialog instead of escaping the
        /// command.
        /// </summary>
        internal static async Task Run(Func<Task> action)
        {
            try
            {
                await action();
            }
            catch (Exception ex)
            {
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }

        internal static string Required(string fieldLabel)
        {
            return string.Format(Strings.REQUIRD_FEILD_EXPERESSION, fieldLabel);
        }

        /// <summary>
        /// True when there is no error; otherwise the error is shown and false returned.
        /// </summary>
        internal static async Task<bool> Check(string error)
        {
            if (error == null)
                return true;
            await Dialog.ShowInformationDialog(error);
            return false;
        }

        /// <summary>
        /// The password rules of the change-password page: both fields, at least 6 characters
        /// without spaces holding a letter and a digit, at most 30, and both equal.
        /// </summary>
        internal static Task<bool> ValidatePassword(string password, string confirmPassword, string passwordLabel, string confirmLabel)
        {
            string error = null;
            if (string.IsNullOrWhiteSpace(password) || string.IsNullOrWhiteSpace(confirmPassword))
                error = string.Format(Strings.ErrorChangePasswordAndConfirmPasswordRequired, passwordLabel, confirmLabel) + "\n" + Strings.ErrorInvalidPasswordPattern;
            else if (!Regex.IsMatch(password, "(?=^[^\\s]{6,}$)(?=.*\\d)(?=.*[a-zA-Z])"))
                error = Strings.ErrorInvalidPasswordPattern;
            else if (password.Length > 30)
                error = Strings.ErrorInvalidPasswordPatternSize;
            else if (password != confirmPassword)
                error = string.Format(Strings.ErrorPasswordAndConfirmPasswordShouldMatch, passwordLabel, confirmLabel);
            return Check(error);
        }
    }
}
