/*
 * Wraps the customer and authentication calls of the backend API. Each public method copies a
 * command object into a request model, sends it through the inherited Post or Get, and turns the
 * returned ApiResponse into a bool, an id, a model or a CommandResult. Most methods follow one
 * pattern: a non-null response with success false goes to ShowError and yields a failure value,
 * and a successful response has its data string deserialized with Json.NET. In most methods, any
 * exception is reported to App Center Crashes and shown in an error dialog before a failure value
 * is returned. UserLogin instead branches on error codes itself and drives navigation through the
 * INavigation given to the constructor, and both login and token refresh store the session through
 * UserSessionRepository.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

using Newtonsoft.Json;
using SessionRepository;

using JalneTo.Logic.Commands;
using JalneTo.Logic.Commands.Authentication;
using JalneTo.Logic.Commands.Profile;
using JalneTo.Service.Models.Authentication;
using JalneTo.Service.Models.Profile;
using JalneTo.Service.Utility;
using JalneTo.Utility;
using JalneTo.View.Authentication;

namespace JalneTo.Api
{
    /// <summary>
    /// Requests are sent through Post and Get inherited from APIRequestExecuter. Results are
    /// reported to the user through Dialog, and the class keeps no state besides the navigation
    /// reference and the Controller value set in the constructor.
    /// </summary>
    public class CustomerApiRequestExecuter : APIRequestExecuter
    {
        /// <summary>
        /// Only UserLogin uses this, to push the sign-up, email verification, forgot-password and
        /// new-password views, so callers that never log in may pass any navigation instance.
        /// </summary>
        Xamarin.Forms.INavigation _navigation;

        public CustomerApiRequestExecuter(Xamarin.Forms.INavigation navigation) 
        {
            _navigation = navigation;
            // Sets the base class's Controller to "customer". The endpoint paths passed to Post
            // and Get below still carry their own prefix, including "application/" for the version
            // check.
            Controller = "customer";
        }

        /// <summary>
        /// Returns true only when the server accepts the credentials and the login is not
        /// temporary. Every other outcome is handled here by a dialog and/or navigation, and the
        /// method then returns false.
        /// </summary>
        public async Task<bool> UserLogin(LoginCommand LoginCommand)
        {
            var returnVal = false;
            try
            {
                var login = new UserLoginModel();
                // The email is sent both as user_name and as Email, so the server can read either
                // field.
                login.user_name = LoginCommand.Email;
                login.Email = LoginCommand.Email;
                login.Password = LoginCommand.Password;
                var response = await Post("customer/login", login);
                if (!response.success)
                {
                    // Error codes map to screens. 404 offers sign-up, 403 asks for email
                    // verification, and 422 shows the message and then opens forgot-password for
                    // the same email. Codes 1 and 400 with a message, and every other code, only
                    // show the server message.
                    if (response.error.errorCode == 404)
                    {
                        await Dialog.ShowInformationDialog(Resources.Strings.ErrorMessageEmailNotFound);
                        await _navigation.PushAsync(new SignUpView());
                        // Clearing the command's fields empties the login form that supplied them,
                        // so the user does not return to stale credentials after signing up.
                        LoginCommand.Email = string.Empty;
                        LoginCommand.Password = string.Empty;
                    }
                    else if (response.error.errorCode == 403)
                    {
                        await _navigation.PushAsync(new VerifyEmailView(LoginCommand.Email));
                    }
                    else if (response.error.errorCode == 1 && !string.IsNullOrEmpty(response.error.message))
                    {
                        await Dialog.ShowInformationDialog(response.error.message);
                    }
                    else if (response.error.errorCode == 400 && !string.IsNullOrEmpty(response.error.message))
                    {
                        await Dialog.ShowInformationDialog(response.error.message);
                    }
                    else if (response.error.errorCode == 422 && !string.IsNullOrEmpty(response.error.message))
                    {
                        await Dialog.ShowInformationDialog(response.error.message);
                        await _navigation.PushAsync(new ForgotPasswordView(LoginCommand.Email));
                    }
                    else
                    {
                        await Dialog.ShowInformationDialog(response.error.message);
                    }
                }
                else
                {
                    var session = JsonConvert.DeserializeObject<JalneTo.Service.Models.Authentication.Session>(response.data.ToString());
                    // A temporary login skips saving the session and leads to the new-password
                    // screen with the password just typed. The method then returns false even
                    // though the server call succeeded.
                    if (session.IsTempLogin)
                    {
                        await _navigation.PushAsync(new UpdateNewPasswordView(LoginCommand.Password));
                    }
                    else
                    {
                        var loginResponse = session;
                        // The session is keyed by the email the user typed, not by anything from
                        // the response.
                        await UserSessionRepository.SaveSession(loginResponse.ToSessionModel(LoginCommand.Email));

                        //save cred for renew token
                        var renewCredentials = new RenewCredentials();
                        renewCredentials.Email = LoginCommand.Email;
                        renewCredentials.Password = LoginCommand.Password;
                        // The email and password are stored beside the session so a later token
                        // renewal can log in again without asking the user.
                        UserSessionRepository.SaveRenewCredentials(renewCredentials);

                        returnVal = true;
                    }

                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                // Any failure, including a response whose data cannot be deserialized into
                // Session, ends here: the error is tracked, the full exception text is shown, and
                // the method returns false.
                await Dialog.ShowErrorDialogAsync(Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
            }
            return returnVal;
        }

        /// <summary>
        /// Returns the new account's id as parsed from the response data. It returns 0 for an error
        /// response, a null response or an exception, so callers treat 0 as failure.
        /// </summary>
        public async Task<long> CreateAccount(CreateAccountCommand command)
        {
            try
            {
                // FirstName, LastName and BusinessName are trimmed while the other fields pass
                // through as given. If one of those three is null, Trim throws inside the try, and
                // the catch block turns that into an error dialog and 0.
                var user = new User
                {
                    FirstName = command.FirstName.Trim(),
                    LastName = command.LastName.Trim(),
                    ZipCode = command.PostalCode,
                    Email = command.Email,
                    Password = command.Password,
                    IsUpdateAutopayWallet = command.IsUpdateAutopayWallet,
                    EmailEbillNotifications = command.EmailEbillNotifications,
                    EmailAutopayNotifications = command.EmailAutopayNotifications,
                    EmailPaymentNotifications = command.EmailPaymentNotifications,
                    TextEbillNotifications = command.TextEbillNotifications,
                    TextAutopayNotifications = command.TextAutopayNotifications,
                    TextPaymentNotifications = command.TextPaymentNotifications,
                    MobileVerified = command.MobileVerified,
                    BusinessName = command.BusinessName.Trim(),
                };

                

                var response = await Post("customer/Create", user);
                if (response != null && !response.success)
                {
                    if (response.error != null)
                    {
                        await ShowError(response);
                    }
                    return 0;

                }
                if (response != null)
                {
                    // The data is expected to be a bare number. For example, a data string of
                    // "1234" deserializes to 1234L.
                    return JsonConvert.DeserializeObject<long>(response.data.ToString());
                }
                return 0;

            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// Returns the server's is_valid_version flag. It also returns true when the data
        /// deserializes to null, and false on an error response or a null response. An exception
        /// (no connection) is left to VersionChecker.IsLatestVersion, which counts the check as
        /// passed.
        /// </summary>
        public async Task<bool> VersionChecker(string version)
        {
            // The version string is the only request parameter, passed to Get under the name
            // "version".
            var requestParameters = new List<RequestParameter>
            {
                new RequestParameter("version", version)
            };
            var response = await Get("application/VersionChecker", requestParameters);
            if (response != null && !response.success)
            {
                if (response.error != null)
                {
                    await ShowError(response);
                }
                return false;

            }
            if (response != null)
            {
                // VersionCheckResponse is read from the data string, and is_valid_version is the
                // only field used.
                var apiResponse = JsonConvert.DeserializeObject<VersionCheckResponse>(response.data.ToString());
                if (apiResponse != null)
                    return apiResponse.is_valid_version;
                else
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Asks the server to send the email verification link again. The response body is ignored:
        /// any non-null successful response counts as true.
        /// </summary>
        public async Task<bool> ResendVerifyEmail(ResendVerifyEmailCommand command)
        {
            try
            {
                var request = new Service.Models.Authentication.Login();
                // The Login model is reused for this request, with only Email filled, so Password
                // is left null.
                request.Password = null;
                request.Email = command.Email;

                var response = await Post("customer/SendVerifyEmailLink", request);
                if (response != null && !response.success)
                {
                    if (response.error != null)
                    {
                        await ShowError(response);
                    }
                    return false;

                }
                if (response != null)
                {
                    return true;
                }
                return false;

            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Unlike SendOneTimePassword, this returns a CommandResult so the caller can read the
        /// server's error code as well as the message, after ShowError has already displayed that
        /// message.
        /// </summary>
        public async Task<CommandResult> ForgotPassword(SendOneTimePasswordCommand command)
        {
            try
            {
                var user = new Login();
                // Only the outer whitespace, dashes and parentheses are removed. For example,
                // "(555) 123-4567" becomes "555 1234567", because the inner space stays.
                user.Mobile_Number = command.PhoneNumber.Trim().Replace("-","").Replace("(","").Replace(")", "");
                user.Email = command.Email;
                user.Password = null;
                // Tells the server whether the device runs Android, comparing against the
                // Xamarin.Forms platform name "Android".
                user.Is_Android = Xamarin.Forms.Device.RuntimePlatform == "Android" ? true : false;
                var response = await Post("customer/SendOneTimePassword", user);
                if (response != null && !response.success)
                {
                    if (response.error != null)
                    {
                        await ShowError(response);
                    }
                    return new CommandResult { Data = null, Status = false, Error = response.error.message, ErrorCode = response.error.errorCode };

                }
                if (response != null)
                {
                    var addAccountResponse = response.data.ToString();
                    // On success, Data and Error both hold the same response data string, and
                    // ErrorCode is 0, so callers must check Status rather than Error.
                    var result = new CommandResult { Data = response.data.ToString(), Status = true, Error = addAccountResponse, ErrorCode = 0 };
                    // The null-conditional call starts SMS listening only where a platform
                    // implementation of IListenToSmsRetriever is registered with
                    // DependencyService; elsewhere nothing happens.
                    Xamarin.Forms.DependencyService.Get<JalneTo.Utility.IListenToSmsRetriever>()?.ListenToSmsRetriever();
                    return result;
                }
                return new CommandResult { Data = null, Status = false, Error = response.error.message, ErrorCode = response.error.errorCode};

            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                // The catch block returns ErrorCode 500 with the generic message, which lets
                // callers tell a local failure apart from a server error code.
                return new CommandResult { Data = null, Status = false, Error = Resources.Strings.ErrorMessageOopsSomethingWentWrong, ErrorCode = 500 };
            }
        }

        /// <summary>
        /// Renews the stored session. It returns nothing, so a failed refresh is visible to the
        /// caller only as the dialog shown by ShowError or by the catch block, and the old session
        /// stays in place.
        /// </summary>
        public async Task RefreshToken(RefreshTokenCommand command)
        {
            try
            {
                // Both tokens are URL-encoded with WebUtility before being handed to Get as
                // request parameters.
                var requestParameters = new List<RequestParameter>
                {
                    new RequestParameter("token", WebUtility.UrlEncode( command.Token)),
                    new RequestParameter("refreshtoken", WebUtility.UrlEncode( command.RefreshToken))
                };
                var response = await Get("customer/RefreshToken", requestParameters);
                if (response != null && !response.success)
                {
                    if (response.error != null)
                    {
                        await ShowError(response);
                    }

                }
                else if (response != null)
                {
                    var loginResponse = JsonConvert.DeserializeObject<JalneTo.Service.Models.Authentication.Session>(response.data.ToString());
                    // The refreshed session is saved under command.Email, as UserLogin does after
                    // a login.
                    await UserSessionRepository.SaveSession(loginResponse.ToSessionModel(command.Email));
                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
            }
        }

        /// <summary>
        /// Sends the phone number exactly as given, without the formatting cleanup that
        /// ForgotPassword applies. This method reports only true or false.
        /// </summary>
        public async Task<bool> SendOneTimePassword(SendOneTimePasswordCommand command)
        {
            try
            {
                var user = new Login();
                user.Mobile_Number = command.PhoneNumber;
                user.Email = command.Email;
                user.Is_Android = Xamarin.Forms.Device.RuntimePlatform == "Android" ? true : false;
                var response = await Post("customer/SendOneTimePassword", user);
                if (response != null && !response.success)
                {
                    if (response.error != null)
                    {
                        await ShowError(response);
                    }
                    return false;
                }
                else if (response != null && response.success)
                {
                    // On success, the reset-password resource text is shown together with the
                    // server's data string before SMS listening starts.
                    await Dialog.ShowInformationDialog(Resources.Strings.PopHeaderResetPasswordMessage, response.data.ToString());

                    Xamarin.Forms.DependencyService.Get<JalneTo.Utility.IListenToSmsRetriever>()?.ListenToSmsRetriever();
                    return true;
                }
                return false;

            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Sends the email, phone number and code together, and returns true for any non-null
        /// successful response without reading its data.
        /// </summary>
        public async Task<bool> VerifyOneTimePassword(VerifyOneTimePasswordCommand command)
        {
            try
            {
                var request = new Login();
                request.Email = command.Email;
                request.Mobile_Number = command.PhoneNumber;
                request.OneTimePassword = command.OneTimePassword;

                var response = await Post("customer/VerifyOneTimePassword", request);
                if (response != null && !response.success)
                {
                    if (response.error != null)
                    {
                        await ShowError(response);
                    }
                    return false;
                }
                if (response != null)
                {
                    return true;
                }
                return false;

            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Returns the parsed VerifyMobileNumberResponse, or null for an error response, a null
        /// response or an exception, so callers must null-check.
        /// </summary>
        public async Task<VerifyMobileNumberResponse> VerifyMobileNumber(VerifyMobileNumberCommand command)
        {
            try
            {
                // Only the verification code is sent. No email or phone number is part of this
                // request.
                var request = new VerifyMobileNumber
                {
                    VerificationCode = command.VerificationCode
                };
                request.VerificationCode = command.VerificationCode;
                var response = await Post("customer/VerifyMobileNumber", request);
                if (response != null && !response.success)
                {
                    if (response.error != null)
                    {
                        await ShowError(response);
                    }
                    return null;

                }
                if (response != null)
                {
                    return JsonConvert.DeserializeObject<VerifyMobileNumberResponse>(response.data.ToString());
                }
                return null;

            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Sets a new password for the account identified by both email and phone number. No old
        /// password is sent, unlike ChangePassword below.
        /// </summary>
        public async Task<bool> UpdatePassword(UpdatePasswordCommand command)
        {
            try
            {
                var request = new Login();
                request.Email = command.Email;
                request.Mobile_Number = command.PhoneNumber;
                request.NewPassword = command.NewPassword;
                var response = await Post("customer/UpdatePassword", request);
                if (response != null && !response.success)
                {
                    if (response.error != null)
                    {
                        await ShowError(response);
                    }
                    return false;

                }
                if (response != null)
                {
                    return true;
                }
                return false;

            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return false;
            }
        }

        public async Task<bool> ChangePassword(ChangePasswordCommand command)
        {
            try
            {
                // Sends the old and new passwords without any account identifier, so the server
                // has to identify the user some other way.
                var request = new ChangePassword();
                request.NewPassword = command.NewPassword;
                request.OldPassword = command.OldPassword;
                var response = await Post("customer/ChangePassword", request);
                if (response != null && !response.success)
                {
                    if (response.error != null)
                    {
                        await ShowError(response);
                    }
                    return false;

                }
                if (response != null)
                {
                    return true;
                }
                return false;

            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Requests an email change. ShowError displays failures, and they are also returned with
        /// the server's message and code.
        /// </summary>
        public async Task<CommandResult> ChangeEmail(ChangeEmailCommand command)
        {
            try
            {
                var request = new ChangeEmail();
                request.Email = command.NewEmail;
                var response = await Post("customer/ChangeEmail", request);
                if (response != null && !response.success)
                {
                    if (response.error != null)
                    {
                        await ShowError(response);
                    }
                    return new CommandResult { Error = response.error.message, ErrorCode = response.error.errorCode, Status = false };
                }
                if (response != null)
                {
                    // Deserializing to object keeps whatever shape the data has, such as a
                    // Json.NET JObject or JValue, for the caller to read through result.Data.
                    var apiResponse = JsonConvert.DeserializeObject<object>(response.data.ToString());
                    
                    var result = new CommandResult();
                    // Here the response is already known to be non-null and successful, so only
                    // the error check decides the outcome. Status is true when error is null or
                    // its message is blank; otherwise the default CommandResult is returned.
                    if (response != null && response.success && (response.error == null || response.error.message.Trim().Length == 0))
                    {
                        result.Status = true;
                        result.Data = apiResponse;
                    }
                    return result;
                }
                // A null response is reported as code 500 with the generic message, the same
                // values the catch block uses.
                return new CommandResult { Error = Resources.Strings.ErrorMessageOopsSomethingWentWrong, ErrorCode = 500, Status = false };

            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return new CommandResult { Error = Resources.Strings.ErrorMessageOopsSomethingWentWrong, ErrorCode = 500, Status = false };
            }
        }

        /// <summary>
        /// Unlike the other methods, this one does not call ShowError, so a server error reaches
        /// the user only if the caller displays result.Error.
        /// </summary>
        public async Task<CommandResult> GenerateMobileVerificationCode(GenerateMobileVerificationCodeCommand command)
        {
            try
            {
                var request = new GenerateVerificationCode();
                request.MobileNumber = command.MobileNumber;
                request.Is_Android = Xamarin.Forms.Device.RuntimePlatform == "Android" ? true : false;
                var response = await Post("customer/GenerateMobileVerificationCode", request);
                if (response != null)
                {
                    var result = new CommandResult();
                    // Success requires success true and either no error or a blank error message.
                    // Only then does SMS listening start and the data get parsed into
                    // GenerateVerificationCodeResponse.
                    if (response != null && response.success && (response.error == null || response.error.message.Trim().Length == 0))
                    {
                        Xamarin.Forms.DependencyService.Get<JalneTo.Utility.IListenToSmsRetriever>()?.ListenToSmsRetriever();
                        var apiResponse = JsonConvert.DeserializeObject<GenerateVerificationCodeResponse>(response.data.ToString());
                        result.Status = true;
                        result.Data = apiResponse;
                    }
                    else
                    {
                        // The failure branch copies the server's message and code into the result
                        // for the caller to show or branch on.
                        result.Status = false;
                        result.Error = response.error.message;
                        result.ErrorCode = response.error.errorCode;
                    }
                    return result;
                }
                return new CommandResult { Error = Resources.Strings.ErrorMessageOopsSomethingWentWrong, ErrorCode = 500, Status = false };

            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return new CommandResult { Error = Resources.Strings.ErrorMessageOopsSomethingWentWrong, ErrorCode = 500, Status = false };
            }
        }

        /// <summary>
        /// Fetches the terms and conditions for autopay. It returns null for an error response, a
        /// null response or an exception, so callers must handle a missing result.
        /// </summary>
        public async Task<Terms_And_Conditions> GetAutoPayTermsAndConditions()
        {
            try
            {
               
                // The endpoint takes no parameters, so an empty list is passed to Get.
                var response = await Get("customer/GetTermsAndConditions",new List<RequestParameter>());
                if (response != null && !response.success)
                {
                    if (response.error != null)
                    {
                        await ShowError(response);
                    }
                    return null;

                }
                if (response != null)
                {
                    return JsonConvert.DeserializeObject<Terms_And_Conditions>(response.data.ToString());
                }
                return null;

            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Resources.Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Shows the server's message in an information dialog for every error code except 1, even
        /// when that message is empty. Code 1 shows nothing here, whereas UserLogin does show
        /// code-1 messages that are not empty.
        /// </summary>
        async Task ShowError(ApiResponse response)
        {
            if (response.error != null)
            {
                // Together, the two branches cover every code other than 1, since one checks for
                // an empty message and the other for a non-empty one.
                if (response.error.errorCode != 1 && !string.IsNullOrEmpty(response.error.message))
                {
                    await Dialog.ShowInformationDialog(response.error.message);
                }
                else if (response.error.errorCode != 1 && string.IsNullOrEmpty(response.error.message))
                {
                    await Dialog.ShowInformationDialog(response.error.message);
                }
            }
        }
    }
}
