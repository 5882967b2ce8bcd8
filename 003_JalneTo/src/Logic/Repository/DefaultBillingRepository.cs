/*
 * Holds one model of the user's default billing details and refreshes it from the mobile API.
 * ReloadDefaultBilling fetches the data and, on success, copies each field into the existing
 * model, so anything bound to the object returned by GetDefaultBilling sees the new values without
 * getting a new reference.
 */
using HttpServiceStack.Executer;
using System;
using System.Threading.Tasks;
using JalneTo.Api;
using JalneTo.Logic.Models.Wallet;
using JalneTo.Resources;
using JalneTo.Service;
using JalneTo.Service.Handlers.Common;
using JalneTo.Service.Models.Wallet;

namespace JalneTo.Logic.Repository
{
    public class DefaultBillingRepository
    {
        #region Fields
        private UserServiceRequestExecuter _defaultBillingRequestExecuter = null;
        /// <summary>
        /// Created once in the constructor and never replaced; it stays empty until a reload
        /// succeeds.
        /// </summary>
        private BillingInfoModel _result = null;
        #endregion

        #region Constructor
        public DefaultBillingRepository()
        {
            _result = new BillingInfoModel();

            _defaultBillingRequestExecuter = new UserServiceRequestExecuter();
        }
        #endregion

        #region Methods
        public BillingInfoModel GetDefaultBilling()
        {
            return _result;
        }

        public async Task<string> ReloadDefaultBilling()
        {
            // Returns null on success; a null reply leaves the model unchanged and returns the
            // localized generic error message.
            BillingInfo result = await new MobileApiRequestExecuter().GetDefaultBilling();

            if (result != null)
            {
                MargeDefaultBillingDataToResult(result);
                return null;
            }
            else
            {
                return Strings.ErrorMessageOopsSomethingWentWrong;
            }
        }

        #region HttpRequestHelpers
        private async Task<HttpRequestCallResult> GetDefaultBillingAsync()
        {
            HttpRequestCallResult response = new HttpRequestCallResult();

            if (!_defaultBillingRequestExecuter.IsBusy)
            {
                response = await _defaultBillingRequestExecuter.MakeRequest(new HttpRequestCall(CreateRequest(), new CommonResponseHandler<BillingInfo>()));
            }

            return response;
        }

        private DefaultMobileAPIRequest CreateRequest()
        {
            return new DefaultMobileAPIRequest("GetDefaultBilling", HttpServiceStack.Request.HttpRequest.HttpMethod.Get);
        }
        #endregion

        #region Data Management Helpers
        private void MargeDefaultBillingDataToResult(BillingInfo newBillingInfo)
        {
            if (newBillingInfo != null)
            {
                // The address sub-model is created on the first merge and reused afterwards, so
                // its reference also stays stable across reloads.
                if (_result.Address == null)
                {
                    _result.Address = new Logic.Models.Accounts.FullAddressModel();
                }

                // Fields are copied one by one rather than mapped; the reply's Address is read
                // directly, so it must be present.
                _result.Address.Address = newBillingInfo.Address.Address;
                _result.Address.City = newBillingInfo.Address.City;
                _result.Address.State = newBillingInfo.Address.State;
                _result.Address.Zip = newBillingInfo.Address.Zip;
                _result.BusinessName = newBillingInfo.BusinessName;
                _result.Email = newBillingInfo.Email;
                _result.FirstName = newBillingInfo.FirstName;
                _result.LastName = newBillingInfo.LastName;
                _result.Phone = newBillingInfo.Phone;
            }
        }
        #endregion
        #endregion
    }
}
