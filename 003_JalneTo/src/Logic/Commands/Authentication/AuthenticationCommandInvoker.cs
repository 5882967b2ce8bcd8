/*
 * Turns authentication commands into HTTP calls to a remote API and wraps each reply in a
 * CommandResult. Invoke picks a handler by the command's runtime type. Each handler builds a
 * request object, sends it through a new HttpRequestExecuter with a response handler that sets how
 * the reply body is read, and passes the reply to a matching Process method. Every handler first
 * checks IsBusy on the executer held in the field and, when it reports busy, returns a default
 * CommandResult without sending anything. Login and refresh-token replies also write the session
 * to UserSessionRepository, and login also stores the email and password as renew credentials.
 */
using System.Threading.Tasks;
using HttpServiceStack.Executer;
using JalneTo.Service.Handlers.Authentication;
using JalneTo.Service.Handlers.Common;
using JalneTo.Service.Models.Authentication;
using SessionRepository;
using System.Net;
using System.Collections.Generic;
using JalneTo.Service.Utility;
using HttpServiceStack.Request;

namespace JalneTo.Logic.Commands.Authentication
{
    /// <summary>
    /// Dispatcher for the authentication command family. Callers get back a CommandResult whose
    /// Status, Data, Error and ErrorCode describe the outcome.
    /// </summary>
    public class AuthenticationCommandInvoker : CommandInvokerBase
    {
        /// <summary>
        /// Only its IsBusy flag is read. The calls themselves go through a separate executer
        /// instance created for each request.
        /// </summary>
        HttpRequestExecuter _authenticationCommandExecuter = null;

        public AuthenticationCommandInvoker()
        {
            _authenticationCommandExecuter = new HttpRequestExecuter();
        }

        /// <summary>
        /// Tests the command against eight types in turn and awaits the matching handler. A command
        /// of any other type, including null, fails every pattern and gets a default CommandResult.
        /// That result is the same as the one a busy skip returns.
        /// </summary>
        public override async Task<CommandResult> Invoke(CommandBase command)
        {
            if (command is LoginCommand loginCommand)
            {
                return await this.InvokeLogin(loginCommand);
            }
            else if (command is CreateAccountCommand createAccountCommand)
            {
                return await this.InvokeCreateAccount(createAccountCommand);
            }
            else if (command is ResendVerifyEmailCommand resendVerifyEmailCommand)
            {
                return await this.InvokeResendVerifyEmail(resendVerifyEmailCommand);
            }
            else if (command is ForgotPasswordCommand forgotPasswordCommand)
            {
                return await this.InvokeForgotPassword(forgotPasswordCommand);
            }
            else if (command is RefreshTokenCommand refreshTokenCommand)
            {
                return await this.InvokeRefreshToken(refreshTokenCommand);
            }
            else if (command is SendOneTimePasswordCommand sendOneTimePasswordCommand)
            {
                return await this.InvokeSendOneTimePassword(sendOneTimePasswordCommand);
            }
            else if (command is VerifyOneTimePasswordCommand verifyOneTimePasswordCommand)
            {
                return await this.InvokeVerifyOneTimePassword(verifyOneTimePasswordCommand);
            }
            else if(command is UpdatePasswordCommand updatePasswordCommand)
            {
                return await this.InvokeUpdatePassword(updatePasswordCommand);
            }
            return new CommandResult();
        }

        async Task<CommandResult> InvokeLogin(LoginCommand command)
        {
            var result = new CommandResult();
            // When the executer reports busy, no request is made and the default result goes back
            // to Invoke. Every other handler below uses the same guard.
            if (!_authenticationCommandExecuter.IsBusy)
            {
                // LoginResponseHandler decides how the reply body is read, and
                // ProcessLoginResponse reads its Result as a Session.
                var response = await new HttpRequestExecuter().MakeRequest(
                    new HttpRequestCall(CreateLoginRequest(command), new LoginResponseHandler()));
                result = ProcessLoginResponse(response, command);
            }

            return result;
        }

        /// <summary>
        /// Sends only the email and password, as a UserLoginModel body, in a POST to the Login
        /// endpoint.
        /// </summary>
        CommonAPIRequest CreateLoginRequest(LoginCommand command)
        {
            var user = new UserLoginModel()
            {
                Email = command.Email,
                Password = command.Password
            };

            return new CommonAPIRequest("Login", HttpRequest.HttpMethod.POST, user);
        }

        CommandResult ProcessLoginResponse(HttpRequestCallResult response, LoginCommand command)
        {
            var result = new CommandResult();
            // A null response and an unsuccessful one both go to the failure branch. The
            // null-conditional reads there keep a null response from throwing.
            if (response != null && response.IsSuccess())
            {
                result.Status = true;
                // Result is read with 'as', so a result that is not a Session gives null Data
                // rather than a cast exception.
                result.Data = response.Result as Session;
                var loginResponse = response.Result as Session;
                // Saving happens only on success, after Data is set. The command is passed along
                // because the session model is built with its email and the renew credentials need
                // its password.
                this.SaveSession(loginResponse, command);
            }
            else
            {
                result.Status = false;
                result.Error = response?.ErrorDetails;
                // When the response is null, the ?? keeps the ErrorCode that the new CommandResult
                // started with.
                result.ErrorCode = response?.ErrorCode ?? result.ErrorCode;
            }
            return result;
        }

        /// <summary>
        /// Writes two records to UserSessionRepository. The first is the session converted with the
        /// login email, and the second is the email and password as RenewCredentials.
        /// </summary>
        void SaveSession(Session loginResponse, LoginCommand loginCommand)
        {
            UserSessionRepository.SaveSession(loginResponse.ToSessionModel(loginCommand.Email));
            UserSessionRepository.SaveRenewCredentials(new RenewCredentials
            {
                Email = loginCommand.Email,
                Password = loginCommand.Password
            });
        }

        async Task<CommandResult> InvokeCreateAccount(CreateAccountCommand command)
        {
            var result = new CommandResult();
            if (!_authenticationCommandExecuter.IsBusy)
            {
                // CommonResponseHandler<long?> sets how the reply body is read, and the value
                // comes back in Result.
                var response = await new HttpRequestExecuter().MakeRequest(
                    new HttpRequestCall(CreateAccountRequest(command), new CommonResponseHandler<long?>()));
                result = ProcessCreateAccountResponse(response);
            }

            return result;
        }

        /// <summary>
        /// Maps the command onto a User body, with PostalCode sent as ZipCode. ConfirmPassword is
        /// the only command field not copied.
        /// </summary>
        CommonAPIRequest CreateAccountRequest(CreateAccountCommand command)
        {
            var user = new User()
            {
                FirstName = command.FirstName,
                LastName = command.LastName,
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
                BusinessName = command.BusinessName
            };

            return new CommonAPIRequest("Create", HttpRequest.HttpMethod.POST, user);
        }

        CommandResult ProcessCreateAccountResponse(HttpRequestCallResult response)
        {
            var result = new CommandResult();
            // Unlike the other Process methods, a null response returns the untouched default
            // result, with Status, Error and ErrorCode not assigned here.
            if(response == null)
            {
                return result;
            }
            if (response.IsSuccess())
            {
                result.Status = true;
                // Result is unboxed with an explicit (long) cast rather than 'as'. The cast only
                // succeeds when Result holds a boxed long.
                result.Data = (long)response.Result;
            }
            else
            {
                result.Status = false;
                result.Error = response.ErrorDetails;
                result.ErrorCode = response.ErrorCode;
            }

            return result;
        }

        async Task<CommandResult> InvokeResendVerifyEmail(ResendVerifyEmailCommand command)
        {
            var result = new CommandResult();
            if (!_authenticationCommandExecuter.IsBusy)
            {
                var response = await new HttpRequestExecuter().MakeRequest(
                    new HttpRequestCall(CreateResendVerifyEmailRequest(command), new CommonResponseHandler<string>()));
                result = ProcessResendVerifyEmailResponse(response);
            }

            return result;
        }

        /// <summary>
        /// Reuses the Login model with only Email set and Password set to null, posted to
        /// SendVerifyEmailLink.
        /// </summary>
        CommonAPIRequest CreateResendVerifyEmailRequest(ResendVerifyEmailCommand command)
        {
            var request = new Login
            {
                Password = null,
                Email = command.Email,
            };
            return new CommonAPIRequest("SendVerifyEmailLink", HttpRequest.HttpMethod.POST, request);
        }

        CommandResult ProcessResendVerifyEmailResponse(HttpRequestCallResult response)
        {
            var result = new CommandResult();
            if (response != null && response.IsSuccess())
            {
                result.Status = true;
                // The explicit string cast accepts a null Result but throws if Result holds any
                // other type.
                result.Data = (string)response.Result;
            }
            else
            {
                result.Status = false;
                result.Error = response?.ErrorDetails;
                result.ErrorCode = response?.ErrorCode ?? result.ErrorCode;
            }

            return result;
        }

        async Task<CommandResult> InvokeForgotPassword(ForgotPasswordCommand command)
        {
            var result = new CommandResult();
            if (!_authenticationCommandExecuter.IsBusy)
            {
                var response = await new HttpRequestExecuter().MakeRequest(
                    new HttpRequestCall(CreateForgotPasswordRequest(command), new CommonResponseHandler<object>()));
                result = ProcessForgotPasswordResponse(response);
            }

            return result;
        }

        /// <summary>
        /// Only Email is set on the Login body posted to SendForgotPasswordEmail.
        /// </summary>
        CommonAPIRequest CreateForgotPasswordRequest(ForgotPasswordCommand command)
        {
            var request = new Login
            {
                Email = command.Email
            };

            return new CommonAPIRequest("SendForgotPasswordEmail",HttpRequest.HttpMethod.POST,request);
        }

        CommandResult ProcessForgotPasswordResponse(HttpRequestCallResult response)
        {
            var result = new CommandResult();
            if (response != null && response.IsSuccess())
            {
                result.Status = true;
                // Result is passed through uncast, matching the handler that reads the reply as
                // object.
                result.Data = response.Result;
            }
            else
            {
                result.Status = false;
                result.Error = response?.ErrorDetails;
                result.ErrorCode = response?.ErrorCode ?? result.ErrorCode;
            }

            return result;
        }

        async Task<CommandResult> InvokeRefreshToken(RefreshTokenCommand command)
        {
            var result = new CommandResult();
            if (!_authenticationCommandExecuter.IsBusy)
            {
                // The handler reads the body as a Session, which ProcessRefreshTokenResponse then
                // stores.
                var response = await new HttpRequestExecuter().MakeRequest(
                    new HttpRequestCall(CreateRefreshTokenRequest(command), new CommonResponseHandler<Session>()));
                result = ProcessRefreshTokenResponse(response, command);
            }

            return result;
        }

        async Task<CommandResult> InvokeUpdatePassword(UpdatePasswordCommand command)
        {
            var result = new CommandResult();
            if (!_authenticationCommandExecuter.IsBusy)
            {
                var response = await new HttpRequestExecuter().MakeRequest(
                    new HttpRequestCall(CreateUpdatePasswordRequest(command), new CommonResponseHandler<Session>()));
                result = ProcessUpdatePasswordResponse(response, command);
            }

            return result;
        }

        CommandResult ProcessUpdatePasswordResponse(HttpRequestCallResult response, UpdatePasswordCommand command)
        {
            var result = new CommandResult();
            // This check, like the one for one-time-password verification, also requires
            // ErrorDetails to be null. A reply that IsSuccess accepts but that carries error
            // details still counts as a failure here.
            if (response != null && response.ErrorDetails==null && response.IsSuccess())
            {
                result.Status = true;
                result.Data = response.Result;
            }
            else
            {
                result.Status = false;
                result.Error = response?.ErrorDetails;
                result.ErrorCode = response?.ErrorCode ?? result.ErrorCode;
            }

            return result;
        }

        async Task<CommandResult> InvokeVerifyOneTimePassword(VerifyOneTimePasswordCommand command)
        {
            CommandResult result = new CommandResult();
            if (!_authenticationCommandExecuter.IsBusy)
            {
                HttpRequestCallResult response = await new HttpRequestExecuter().MakeRequest(
                    new HttpRequestCall(CreateVerifyOneTimePasswordRequest(command), new CommonResponseHandler<Session>()));
                result = ProcessVerifyOneTimePasswordResponse(response, command);
            }

            return result;
        }

        CommandResult ProcessVerifyOneTimePasswordResponse(HttpRequestCallResult response, VerifyOneTimePasswordCommand command)
        {
            var result = new CommandResult();
            if (response != null && response.ErrorDetails ==null && response.IsSuccess())
            {
                result.Status = true;
                result.Data = response.Result;
            }
            else
            {
                result.Status = false;
                result.Error = response?.ErrorDetails;
                result.ErrorCode = response?.ErrorCode ?? result.ErrorCode;
            }

            return result;
        }

        /// <summary>
        /// Sends the email, the phone number and the entered code together in one Login body to
        /// VerifyOneTimePassword.
        /// </summary>
        CommonAPIRequest CreateVerifyOneTimePasswordRequest(VerifyOneTimePasswordCommand command)
        {
            var request = new Login
            {
                Email = command.Email,
                Mobile_Number = command.PhoneNumber,
                OneTimePassword = command.OneTimePassword
            }; 

            return new CommonAPIRequest("VerifyOneTimePassword", HttpRequest.HttpMethod.POST, request);
        }

        /// <summary>
        /// Identifies the user by email and phone number and carries the new password. No current
        /// password is sent.
        /// </summary>
        CommonAPIRequest CreateUpdatePasswordRequest(UpdatePasswordCommand command)
        {
            var request = new Login
            {
                Email = command.Email,
                Mobile_Number = command.PhoneNumber,
                NewPassword = command.NewPassword
            };
            return new CommonAPIRequest("UpdatePassword", HttpRequest.HttpMethod.POST, request);
        }

        async Task<CommandResult> InvokeSendOneTimePassword(SendOneTimePasswordCommand command)
        {
            var result = new CommandResult();
            if (!_authenticationCommandExecuter.IsBusy)
            {
                var response = await new HttpRequestExecuter().MakeRequest(
                    new HttpRequestCall(CreateSendOneTimePasswordRequest(command), new CommonResponseHandler<object>()));
                result = ProcessSendOneTimePasswordResponse(response, command);
            }
            return result;
        }

        /// <summary>
        /// Unlike the other requests, this one is a GET with query parameters instead of a body,
        /// built as a DefaultCustomerAPIRequest. Both tokens are URL-encoded first, because
        /// characters such as '+' or '=' would otherwise change the query; for example, "a+b="
        /// becomes "a%2Bb%3D". Email is set on the model but is not sent, and
        /// ProcessRefreshTokenResponse takes it from the command instead.
        /// </summary>
        DefaultCustomerAPIRequest CreateRefreshTokenRequest(RefreshTokenCommand command)
        {
            var refreshToken = new RefreshTokenModel
            {
                Token = command.Token,
                RefreshToken = command.RefreshToken,
                Email = command.Email
            };

            List<RequestParameter> parameters = new List<RequestParameter>
                {
                    new RequestParameter("token", WebUtility.UrlEncode(refreshToken.Token)),
                    new RequestParameter("refreshToken", WebUtility.UrlEncode(refreshToken.RefreshToken)),
                };

            return new DefaultCustomerAPIRequest("RefreshToken", HttpRequest.HttpMethod.GET, parameters);
        }

        CommandResult ProcessRefreshTokenResponse(HttpRequestCallResult response, RefreshTokenCommand command)
        {
            var result = new CommandResult();
            if (response != null && response.IsSuccess())
            {
                result.Status = true;
                result.Data = response.Result as Session;
                var loginResponse = response.Result as Session;
                // On refresh only the session is written. The renew credentials saved at login are
                // not touched here.
                UserSessionRepository.SaveSession(loginResponse.ToSessionModel(command.Email));
            }
            else
            {
                result.Status = false;
                result.Error = response?.ErrorDetails;
                result.ErrorCode = response?.ErrorCode ?? result.ErrorCode;
            }

            return result;
        }

        /// <summary>
        /// Posts the phone number and email to SendOneTimePassword with Password set to null.
        /// </summary>
        CommonAPIRequest CreateSendOneTimePasswordRequest(SendOneTimePasswordCommand command)
        {
            var request = new Login
            {
                Mobile_Number = command.PhoneNumber,
                Email = command.Email,
                Password = null
            };

            return new CommonAPIRequest("SendOneTimePassword", HttpRequest.HttpMethod.POST, request);
        }
        CommandResult ProcessSendOneTimePasswordResponse(HttpRequestCallResult response, SendOneTimePasswordCommand command)
        {
            var result = new CommandResult();
            if (response != null && response.IsSuccess())
            {
                result.Status = true;
                // Uses the same string cast rule as the resend-verify reply: a string or null
                // Result works, and any other type throws.
                result.Data = (string)response.Result;
            }
            else
            {
                result.Status = false;
                result.Error = response?.ErrorDetails;
                result.ErrorCode = response?.ErrorCode ?? result.ErrorCode;
            }

            return result;
        }
    }
}
