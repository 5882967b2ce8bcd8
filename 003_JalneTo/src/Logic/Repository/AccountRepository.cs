/*
 * Keeps one observable list of user accounts that views can bind to, and refreshes it from the
 * mobile API. ReloadAccounts checks for an unlocked session and fetches the accounts.
 * MargeAccountsToResult then clears the list and rebuilds it, using ResolveAccountModel to find or
 * add a model per AccountId and MargeServiceAccount to copy the service fields into that model
 * through AutoMapper. GetAccounts hands out a read-only view over the same list, and the lookup by
 * account number reloads before it searches.
 */
using AutoMapper;
using HttpServiceStack.Executer;
using SessionRepository;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using JalneTo.Api;
using JalneTo.Logic.Models.Accounts;
using JalneTo.Resources;
using JalneTo.Service;
using JalneTo.Service.Handlers.Common;
using JalneTo.Service.Models.Accounts;

namespace JalneTo.Logic.Repository
{
    public class AccountRepository
    {
        #region Fields
        private UserServiceRequestExecuter _accountsRequestExecuter = null;
        /// <summary>
        /// The one list instance for the repository's lifetime; it is only cleared and refilled,
        /// never replaced, so views made by GetAccounts stay attached to it.
        /// </summary>
        private ObservableCollection<UserAccountsModel> _resultCollection = null;
        private bool _isLoading = false;
        #endregion

        #region Constructor
        public AccountRepository()
        {
            _resultCollection = new ObservableCollection<UserAccountsModel>();
            _accountsRequestExecuter = new UserServiceRequestExecuter();
        }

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

        #endregion

        #region Method

        public ReadOnlyObservableCollection<UserAccountsModel> GetAccounts()
        {
            // The wrapper forwards the live list's change notifications, so a caller sees later
            // reloads without calling again, but cannot add or remove items.
            return new ReadOnlyObservableCollection<UserAccountsModel>(_resultCollection);
        }

        public async Task<UserAccountsModel> GetAccountsAccountNumberAndEntityID(string accountNumber, long EntityID)
        {
           // Always refreshes first and ignores the returned message; if the session is missing or
           // locked, or the request fails, the search runs over whatever the list already holds.
           await ReloadAccounts();
        
           if (_resultCollection != null)
           {
               // Both account number and entity id must match; with several matches the first in
               // list order wins, and with none the method returns null.
               var result = _resultCollection.Where(account => account.AccountNum == accountNumber
                   && account.EntityId == EntityID);

               if (result != null && result.Count() > 0)
                   return result.First();                  
           }

           return null;         
        }

        /// <summary>
        /// Get latest information from server (Only used AccountId as a key to mantain the uniqueness)
        /// </summary>
        /// <returns></returns>
        public async Task<string> ReloadAccounts()
        {
            UserSessionModel currentsession = await UserSessionRepository.GetCurrentSession();

            // Null is returned both on success and when there is no unlocked session, so only a
            // non-null string signals an error; when skipped, the list is left untouched.
            if (currentsession != null && !currentsession.IsLocked())
            {
                List<UserAccounts> accounts = await new MobileApiRequestExecuter().GetAccounts();

                if (accounts != null)
                {
                    MargeAccountsToResult(accounts);
                    return null;
                }
                else
                {
                    // A null reply keeps the previous accounts in place and reports the localized
                    // generic error.
                    return Strings.ErrorMessageOopsSomethingWentWrong;
                }
            }
            else
            {
                return null;
            }
        }

        #region Data Management Helpers
        /// <summary>
        /// For user in view bindings, data in models are replaced with already existing models.
        /// Don't want to create new objects everytime
        /// </summary>
        /// <param name="newAccountsList"></param>
        private void MargeAccountsToResult(List<UserAccounts> newAccountsList)
        {
            // Clearing first means accounts absent from the new reply drop out; a null argument
            // leaves the list empty.
            _resultCollection.Clear();

            if (newAccountsList != null)
            {
                foreach (var accounts in newAccountsList)
                {
                    // Two entries sharing an AccountId resolve to the same model, so the later
                    // entry's data overwrites the earlier one and the list holds one model per id.
                    UserAccountsModel account = ResolveAccountModel(accounts.AccountId);

                    //Assign service data as its different than expectation
                    MargeServiceAccount(account, accounts);
                }
            }
        }
        private void MargeServiceAccount(UserAccountsModel accountModel, UserAccounts serviceAccount)
        {
            // Mapper is global static state: Reset and Initialize replace its configuration, so
            // the shared lock keeps another thread from swapping maps between Initialize and Map.
            lock (JalneTo.Api.APIRequestExecuter.MapperLock)
            {
                Mapper.Reset();

                Mapper.Initialize(cfg =>
                {
                    cfg.CreateMap<Service.Models.Accounts.UserAccounts, Models.Accounts.UserAccountsModel>();
                });

                // Maps onto the existing model instead of creating one, so the object already in
                // the list is the one updated.
                Mapper.Map(serviceAccount, accountModel, typeof(Service.Models.Accounts.UserAccounts), typeof(Models.Accounts.UserAccountsModel));
            }
        }
        private async Task<HttpRequestCallResult> GetAccountListAsync()
        {
            HttpRequestCallResult response = new HttpRequestCallResult();

            IsLoading = true;

            if (!_accountsRequestExecuter.IsBusy)
            {
                response = await _accountsRequestExecuter.MakeRequest(new HttpRequestCall(CreateGetAccountsRequest(), new CommonResponseHandler<List<UserAccounts>>()));

                IsLoading = false;
            }

            return response;
        }

        /// <summary>
        /// Return existing Account Model or create new and return;
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        private UserAccountsModel ResolveAccountModel(long accountId)
        {
            // SingleOrDefault would throw on two matches, but a model is only added below when
            // none exists, so each AccountId appears at most once.
            var existingAccount = _resultCollection.SingleOrDefault(obj => obj.AccountId == accountId);

            if (existingAccount != null)
            {
                return existingAccount;
            }
            else
            {
                var newAccount = new UserAccountsModel();

                newAccount.AccountId = accountId;

                _resultCollection.Add(newAccount);

                return newAccount;
            }        
        }      
        #endregion

        #region HttpRequestHelpers
        private DefaultMobileAPIRequest CreateGetAccountsRequest()
        {
            return new DefaultMobileAPIRequest("Accounts", HttpServiceStack.Request.HttpRequest.HttpMethod.Get);
        }
        #endregion

        #endregion

        #region Not Used
        private void RemovedAccountsFromResult(List<UserAccounts> newAccountsList)
        {
            if (_resultCollection != null && _resultCollection.Count > 0 && newAccountsList != null)
            {
                var removedItems = _resultCollection.Where(p => !newAccountsList.Any(p2 => p2.AccountId == p.AccountId)).ToList();

                if (removedItems != null && removedItems.Count > 0)
                {
                    foreach (var remove in removedItems)
                    {
                        _resultCollection.Remove(remove);
                    }
                }
            }
        }
        #endregion
    }
}
