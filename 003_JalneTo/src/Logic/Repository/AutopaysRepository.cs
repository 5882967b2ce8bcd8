/*
 * Keeps a bindable list of autopay listings and refreshes it from the mobile API, keeping only
 * listings whose AccountType equals Strings.CompaireWordUtility. ReloadAutopays fetches and
 * filters the listings. MargeAutopaysToResult then clears the list and rebuilds it, finding or
 * adding a model per key of ApMasterId, EntityId, AccountNumber and ConfId and copying service
 * data into it with AutoMapper. GetAutopays exposes a read-only view over the same list, and the
 * lookup by account number reloads before searching.
 */
using AutoMapper;
using HttpServiceStack.Executer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using JalneTo.Api;
using JalneTo.Logic.Models.Autopay;
using JalneTo.Resources;
using JalneTo.Service;
using JalneTo.Service.Handlers.Common;
using JalneTo.Service.Models.AutoPay;

namespace JalneTo.Logic.Repository
{
    public class AutopaysRepository
    {
        #region Properties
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

        #region Field
        private UserServiceRequestExecuter _autopaysRequestExecuter = null;
        /// <summary>
        /// One list instance for the repository's lifetime, cleared and refilled in place so views
        /// from GetAutopays keep tracking it.
        /// </summary>
        private ObservableCollection<AutopayListingModel> _resultCollection = null;

        private bool _isLoading = false;
        #endregion 

        #region Constructor
        public AutopaysRepository()
        {
            _autopaysRequestExecuter = new UserServiceRequestExecuter();
            _resultCollection = new ObservableCollection<AutopayListingModel>();
        } 
        #endregion

        #region Methods

        public ReadOnlyObservableCollection<AutopayListingModel> GetAutopays()
        {
            // Each call makes a new wrapper, but all wrap the same live list and forward its
            // change notifications.
            return new ReadOnlyObservableCollection<AutopayListingModel>(_resultCollection);
        }

        public async Task<AutopayListingModel> GetAutopaysByAccountNumber(string accountNumber, long entityID)
        {
          // The reload result is ignored; on failure the search runs over the previous contents.
          await ReloadAutopays();

            if (_resultCollection != null)
            {
                // Matches on account number and entity id only, so when one account has several
                // autopays the first in list order is returned; no match gives null.
                var result = _resultCollection.Where(autoPay => autoPay.AccountNumber == accountNumber
                    && autoPay.EntityId == entityID);

                if (result != null && result.Count() > 0)
                    return result.First();    
            }

            return null;

        }

        /// <summary>
        /// Get latest information from server (ApmasterId is not Unique Property : We are using ApmasterId , EntityId , AccountNumber and ConfId)
        /// </summary>
        /// <returns></returns>
        public async Task<string> ReloadAutopays()
        {
            // Unlike the account reload, no session check is made, so the request is sent on every
            // call.
            MobileApiRequestExecuter executer = new MobileApiRequestExecuter();
            
            List<AutopayListing> newAutopaysList = await executer.GetAutopays();

            if (newAutopaysList != null)
            {
                // The comparison is ordinal and case-sensitive; a reply holding no matching
                // listings leaves the list empty.
                List<AutopayListing> walletNewAutopaysList = newAutopaysList.FindAll(autopay => autopay.AccountType == Strings.CompaireWordUtility);

                MargeAutopaysToResult(walletNewAutopaysList);
                return null;
            }
            else
            {
                // Failure is signalled with an empty string rather than a message, so callers must
                // test for null, not IsNullOrEmpty, to tell success from failure.
                return string.Empty;
            }

        }

        private async Task<HttpRequestCallResult> GetAutopaysAsync()
        {
            HttpRequestCallResult response = new HttpRequestCallResult();

            IsLoading = true;

            if (!_autopaysRequestExecuter.IsBusy)
            {
                response = await _autopaysRequestExecuter.MakeRequest(new HttpRequestCall(CreateAutopayListingRequest(), new CommonResponseHandler<List<AutopayListing>>()));

                IsLoading = false;
            }

            return response;
        }

        private DefaultMobileAPIRequest CreateAutopayListingRequest()
        {
            DefaultMobileAPIRequest request = new DefaultMobileAPIRequest( "ListAutopays", HttpServiceStack.Request.HttpRequest.HttpMethod.Get);

            return request;
        }


        /// <summary>
        /// For user in view bindings, data in models are replaced with already existing models.
        /// Don't want to create new objects everytime
        /// </summary>
        /// <param name="newAutopayListings"></param>
        private void MargeAutopaysToResult(List<AutopayListing> newAutopayListings)
        {

            _resultCollection.Clear();

            if (newAutopayListings != null)
            {
                foreach (var autopay in newAutopayListings)
                {
                    // ApMasterId alone is not unique, so all four fields together identify a
                    // model; entries sharing all four values collapse into one model, with the
                    // later entry's data winning.
                    AutopayListingModel autopayModel = ResolveAutopayModel(autopay.ApMasterId, autopay.EntityId, autopay.AccountNumber, autopay.ConfId);

                    //Assign service data as its different than expectation
                    MargeServiceAutopay(autopayModel, autopay);
                }
            }
        }

        private void RemovedAutopaysFromResult(List<AutopayListing> newAutopayList)
        {
            if (_resultCollection != null && _resultCollection.Count > 0 && newAutopayList != null)
            {
                var removedItems = _resultCollection.Where(p => !newAutopayList.Any(p2 => p2.ApMasterId == p.ApMasterId && p2.EntityId == p.EntityId && p2.AccountNumber == p.AccountNumber && p2.ConfId == p.ConfId)).ToList();

                if (removedItems != null && removedItems.Count > 0)
                {
                    foreach (var remove in removedItems)
                    {
                        _resultCollection.Remove(remove);
                    }
                }
            }
        }

        private AutopayListingModel ResolveAutopayModel(long? autopayId, long entityId, string accountNumber , int confId)
        {
            // A model is only added when none exists for the key, so SingleOrDefault never meets
            // two matches; two null ApMasterId values compare equal.
            var existingAutopay = _resultCollection.SingleOrDefault(obj => obj.ApMasterId == autopayId 
                                                                        && obj.AccountNumber == accountNumber && obj.EntityId == entityId
                                                                        && obj.ConfId == confId);

            if (existingAutopay != null)
            {
                return existingAutopay;
            }
            else
            {
                var newAutopay = new AutopayListingModel();
                // Only ApMasterId is set here; EntityId, AccountNumber and ConfId arrive with the
                // mapping that follows, so the model matches its key only after
                // MargeServiceAutopay runs.
                newAutopay.ApMasterId = autopayId;
                
                _resultCollection.Add(newAutopay);

                return newAutopay;
            }
        }


        private void MargeServiceAutopay(AutopayListingModel autopayModel, AutopayListing serviceAutopay)
        {
            // Reset and Initialize rebuild the global Mapper configuration; holding the shared
            // lock stops another thread from replacing it before Map runs.
            lock (APIRequestExecuter.MapperLock)
            {
                Mapper.Reset();

                Mapper.Initialize(cfg =>
                {
                    cfg.CreateMap<Service.Models.AutoPay.AutopayListing, Models.Autopay.AutopayListingModel>();
                    // IsLanbevikFee has no same-named source member, so it is mapped explicitly
                    // from IsXbpFee; the other FeeModel members follow name matching.
                    cfg.CreateMap<Service.Models.Payment.FeeDisclosure, Models.Payment.FeeModel>().ForMember(d => d.IsLanbevikFee, o => o.MapFrom(s => s.IsXbpFee));
                });

                Mapper.Map(serviceAutopay, autopayModel, typeof(AutopayListing), typeof(AutopayListingModel));
            }
        }



        #endregion
    }
}
