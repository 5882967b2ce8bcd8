/*
 * Holds the signed-in user's profile as one long-lived ProfileModel and keeps it in step with a
 * remote API. ReloadProfileDetails fetches the user and copies its fields onto that same instance.
 * Callers edit it through GetProfileDetails, and UpdateProfileDetails posts its current fields
 * back as a User. SendOTP and VerifyOTP request and check a mobile verification code and hand the
 * raw call result to the caller. All calls share one request executer and are skipped when it is
 * busy.
 */
using JalneTo.Service;
using JalneTo.Service.Handlers.Common;
using JalneTo.Service.Models.Authentication;
using HttpServiceStack.Executer;
using HttpServiceStack.Request;
using JalneTo.Service.Utility;
using System.Threading.Tasks;
using JalneTo.Logic.Models.Profile;

namespace JalneTo.Logic.Repository
{
    public class ProfileRepository
    {
        #region Private Fields
        /// <summary>
        /// Shared by every call in this repository; while one request is in flight the others
        /// return a default result without contacting the service.
        /// </summary>
        private UserServiceRequestExecuter _profileRequestExecuter = null;
        /// <summary>
        /// Created once and never replaced; reloads overwrite its properties, so a reference
        /// obtained from GetProfileDetails stays current.
        /// </summary>
        private ProfileModel _result = null;
        private bool _isLoading = false;
        #endregion

        #region Public Properties
        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            private set
            {
                _isLoading = value;
            }
        }
        #endregion

        #region Constructor

        public ProfileRepository()
        {
            _result = new ProfileModel(null);
            _profileRequestExecuter = new UserServiceRequestExecuter();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the shared instance itself, not a copy; edits made to it are what
        /// UpdateProfileDetails later sends.
        /// </summary>
        public ProfileModel GetProfileDetails()
        {
            return _result;
        }

        /// <summary>
        /// Returns null on success and error details otherwise. If the payload is not a User, the
        /// as-cast yields null, nothing is copied and the call still reports success.
        /// </summary>
        public async Task<string> ReloadProfileDetails()
        {
            var result = await GetProfileAsync();
            if (result != null && result.IsSuccess())
            {
                MargeProfileDataToResult(result.Result as User);
                return null;
            }
            return result.ErrorDetails;
        }

        /// <summary>
        /// Passes the raw call result through so the caller can inspect the verification response
        /// itself.
        /// </summary>
        public async Task<HttpRequestCallResult> SendOTP()
        {
            return await SendOTPAsync();
        }

        public async Task<HttpRequestCallResult> VerifyOTP(string otp)
        {
            return await VerifyOTPAsync(otp);
        }

        /// <summary>
        /// Posts the current profile fields; the local model is not refreshed from the server
        /// afterwards. Returns null on success and error details otherwise.
        /// </summary>
        public async Task<string> UpdateProfileDetails()
        {
            var result = await SaveProfileDataAsync();
            if (result != null && result.IsSuccess())
            {
                return null;
            }
            return result.ErrorDetails;
        }

        #region Async Methods
        /// <summary>
        /// The try/finally puts IsLoading back to false even when the request throws. When the
        /// executer is busy, IsLoading is never raised and a default result is returned.
        /// </summary>
        private async Task<HttpRequestCallResult> GetProfileAsync()
        {
            var response = new HttpRequestCallResult();
            if (!_profileRequestExecuter.IsBusy)
            {
                IsLoading = true;
                try
                {
                    response = await _profileRequestExecuter
                        .MakeRequest(mcdDECall: new HttpRequestCall(serviceRequest: CreateRequest(),
                                                                    responseHandler: new CommonResponseHandler<User>()));
                }
                finally
                {
                    IsLoading = false;
                }
            }
            return response;
        }

        /// <summary>
        /// Same busy check and IsLoading handling as GetProfileAsync, with the response parsed as
        /// GenerateVerificationCodeResponse.
        /// </summary>
        private async Task<HttpRequestCallResult> SendOTPAsync()
        {
            var response = new HttpRequestCallResult();
            if (!_profileRequestExecuter.IsBusy)
            {
                IsLoading = true;
                try
                {
                    response = await _profileRequestExecuter
                        .MakeRequest(mcdDECall: new HttpRequestCall(serviceRequest: CreateSendOTPRequest(),
                                                                    responseHandler: new CommonResponseHandler<Service.Models.Profile.GenerateVerificationCodeResponse>()));
                }
                finally
                {
                    IsLoading = false;
                }
            }
            return response;
        }
        /// <summary>
        /// Same pattern again, parsing the reply as VerifyMobileNumberResponse.
        /// </summary>
        private async Task<HttpRequestCallResult> VerifyOTPAsync(string otp)
        {
            var response = new HttpRequestCallResult();
            if (!_profileRequestExecuter.IsBusy)
            {
                IsLoading = true;
                try
                {
                    response = await _profileRequestExecuter
                        .MakeRequest(mcdDECall: new HttpRequestCall(serviceRequest: CreateVerifyOTPRequest(otp),
                                                                    responseHandler: new CommonResponseHandler<Service.Models.Profile.VerifyMobileNumberResponse>()));
                }
                finally
                {
                    IsLoading = false;
                }
            }
            return response;
        }

        private DefaultCustomerAPIRequest CreateRequest()
        {
            return new DefaultCustomerAPIRequest(resource: "GetLoggedInUserProfile",
                                              httpMethod: HttpRequest.HttpMethod.GET);
        }

        private DefaultMobileAPIRequest CreateSendOTPRequest()
        {
            return new DefaultMobileAPIRequest(resource: "GenerateMobileVerificationCode",
                                              httpMethod: HttpRequest.HttpMethod.GET);
        }
        /// <summary>
        /// Sends the code as the VerificationCode field of a POST body.
        /// </summary>
        private DefaultCustomerAPIRequest CreateVerifyOTPRequest(string otp)
        {
            JalneTo.Service.Models.Profile.VerifyMobileNumber verifyMobileNumber = new Service.Models.Profile.VerifyMobileNumber();
            verifyMobileNumber.VerificationCode = otp;
            return new DefaultCustomerAPIRequest(resource: "VerifyMobileNumber",
                                              httpMethod: HttpRequest.HttpMethod.POST,requestBodyObject: verifyMobileNumber);
        }

        /// <summary>
        /// Copies field by field into the existing _result instead of swapping it, so holders of
        /// the old reference see the new values. IsModified is taken from a temporary ProfileModel
        /// built from the new data, leaving its value to that constructor. A null user leaves the
        /// profile untouched.
        /// </summary>
        private void MargeProfileDataToResult(User newUserData)
        {
            if (newUserData != null)
            {
                ProfileModel userUpdateData = new ProfileModel(newUserData);
                _result.IsModified = userUpdateData.IsModified;
                _result.Address = newUserData.Address;
                _result.Email = newUserData.Email;
                _result.FirstName = newUserData.FirstName;
                _result.LastName = newUserData.LastName;
                _result.Phone = newUserData.Phone;
                _result.MobileNumber = newUserData.MobileNumber;
                _result.ZipCode = newUserData.ZipCode;
                _result.State = newUserData.State;
                _result.City = newUserData.City;
                _result.IsUpdateAutopayWallet = newUserData.IsUpdateAutopayWallet;
                _result.MobileVerified = newUserData.MobileVerified;
                _result.EmailEbillNotifications = newUserData.EmailEbillNotifications;
                _result.EmailAutopayNotifications = newUserData.EmailAutopayNotifications;
                _result.EmailPaymentNotifications = newUserData.EmailPaymentNotifications;

                _result.TextEbillNotifications = newUserData.TextEbillNotifications;
                _result.TextAutopayNotifications = newUserData.TextAutopayNotifications;
                _result.TextPaymentNotifications = newUserData.TextPaymentNotifications;
            }
        }
        /// <summary>
        /// Unlike the other calls, this one does not set IsLoading; it is still skipped with a
        /// default result when the executer is busy.
        /// </summary>
        private async Task<HttpRequestCallResult> SaveProfileDataAsync()
        {
            var response = new HttpRequestCallResult();
            if (!_profileRequestExecuter.IsBusy)
            {
                response = await _profileRequestExecuter
                    .MakeRequest(mcdDECall: new HttpRequestCall(serviceRequest: CreateUpdateProfileRequest(),
                                                                responseHandler: new CommonResponseHandler<object>()));
            }
            return response;
        }

        /// <summary>
        /// Builds the POST body from the same fields MargeProfileDataToResult fills, except
        /// IsModified, which is not sent.
        /// </summary>
        private DefaultCustomerAPIRequest CreateUpdateProfileRequest()
        {
            User user = new User();
            if (_result != null)
            {
                user.Address = _result.Address;
                user.Email = _result.Email;
                user.FirstName = _result.FirstName;
                user.LastName = _result.LastName;
                user.Phone = _result.Phone;
                user.MobileNumber = _result.MobileNumber;
                user.ZipCode = _result.ZipCode;
                user.State = _result.State;
                user.City = _result.City;
                user.MobileVerified = _result.MobileVerified;
                user.IsUpdateAutopayWallet = _result.IsUpdateAutopayWallet;
                user.EmailAutopayNotifications = _result.EmailAutopayNotifications;
                user.EmailEbillNotifications = _result.EmailEbillNotifications;
                user.EmailPaymentNotifications = _result.EmailPaymentNotifications;
                user.TextAutopayNotifications = _result.TextAutopayNotifications;
                user.TextEbillNotifications = _result.TextEbillNotifications;
                user.TextPaymentNotifications = _result.TextPaymentNotifications;
            }
            return new DefaultCustomerAPIRequest(resource: "Update",
                                         httpMethod: HttpRequest.HttpMethod.POST,
                                         requestBodyObject: user);
        }
        #endregion

        #endregion

    }

}
