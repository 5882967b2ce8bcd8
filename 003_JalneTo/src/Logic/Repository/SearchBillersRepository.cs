/*
 * Searches billers by text, or loads the user's potential billers, and keeps the results in one
 * observable collection exposed through read-only views. Both reloads merge the new list into the
 * collection in place. Models missing from the new list are removed, existing ones are updated by
 * EntityId, and new ones are appended, each mapped with AutoMapper under the shared MapperLock.
 * GetBillers and GetPotentialBillers view the same collection, so whichever reload ran last
 * decides what both show.
 */
using JalneTo.Service;
using JalneTo.Service.Handlers.Common;
using HttpServiceStack.Executer;
using HttpServiceStack.Request;
using JalneTo.Service.Utility;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using JalneTo.Logic.Models.Accounts;
using JalneTo.Api;

namespace JalneTo.Logic.Repository
{
    public class SearchBillersRepository
    {
        #region Private Fields
        /// <summary>
        /// Single collection behind both GetBillers and GetPotentialBillers; it is updated in
        /// place, so views already handed out keep tracking it.
        /// </summary>
        private ObservableCollection<EntityModel> _resultCollection = null;
        private UserServiceRequestExecuter _billersRequestExecuter = null;

        #endregion

        #region Constructor

        public SearchBillersRepository()
        {
            _resultCollection = new ObservableCollection<EntityModel>();
            _billersRequestExecuter = new UserServiceRequestExecuter();
        }

        #endregion

        #region Methods

        public ReadOnlyObservableCollection<EntityModel> GetBillers()
        {
            return new ReadOnlyObservableCollection<EntityModel>(_resultCollection);
        }

        /// <summary>
        /// On success the payload is cast to the entity list type requested in GetBillersListAsync
        /// and merged; the return is null on success and error details otherwise.
        /// </summary>
        public async Task<string> ReloadBillers(string searchText)
        {
            var result = await GetBillersListAsync(searchText);
            if (result != null && result.IsSuccess())
            {
                List<Service.Models.Accounts.Entity> newBillersList = (List<Service.Models.Accounts.Entity>)result.Result;
                MargeBillersToResult(newBillersList);
                return null;
            }

            return result.ErrorDetails;
        }

        public ReadOnlyObservableCollection<EntityModel> GetPotentialBillers()
        {
            return new ReadOnlyObservableCollection<EntityModel>(_resultCollection);
        }

        /// <summary>
        /// Uses a separate MobileApiRequestExecuter rather than the shared executer, so the busy
        /// check does not apply. A null list yields the localized generic error message, while any
        /// non-null list, even an empty one, counts as success and is merged.
        /// </summary>
        public async Task<string> ReloadPotentialBillers()
        {
            var mobileApiResult = new MobileApiRequestExecuter();
            var result = await mobileApiResult.GetPotentialBillers();
            if (result != null)
            {
                List<Service.Models.Accounts.Entity> newBillersList = result;
                MargeBillersToResult(newBillersList);
                return null;
            }

            return Resources.Strings.ErrorMessageOopsSomethingWentWrong;
        }

        #region Async Methods
        private async Task<HttpRequestCallResult> GetBillersListAsync(string searchText)
        {
            var response = new HttpRequestCallResult();
            if (!_billersRequestExecuter.IsBusy)
            {
                response = await _billersRequestExecuter
                    .MakeRequest(mcdDECall: new HttpRequestCall(serviceRequest: CreateRequest(searchText),
                                                                responseHandler: new CommonResponseHandler<List<Service.Models.Accounts.Entity>>()));
            }
            return response;
        }

        private async Task<HttpRequestCallResult> GetPotentialBillersListAsync()
        {
            var response = new HttpRequestCallResult();
            if (!_billersRequestExecuter.IsBusy)
            {
                response = await _billersRequestExecuter
                    .MakeRequest(mcdDECall: new HttpRequestCall(serviceRequest: CreatePotentialBillersRequest(),
                                                                responseHandler: new CommonResponseHandler<List<Service.Models.Accounts.Entity>>()));
            }
            return response;
        }

        private DefaultMobileAPIRequest CreatePotentialBillersRequest()
        {
            return new DefaultMobileAPIRequest(resource: "PotentialBillers",
                                              httpMethod: HttpRequest.HttpMethod.GET);
        }

        /// <summary>
        /// searchText must not be null because it is trimmed; surrounding whitespace is stripped
        /// before it is sent as the searchText parameter.
        /// </summary>
        private DefaultMobileAPIRequest CreateRequest(string searchText)
        {
            List<RequestParameter> parameters = new List<RequestParameter>();
            parameters.Add(new RequestParameter("searchText", searchText.Trim()));
            return new DefaultMobileAPIRequest(resource: "SearchBillers",
                                              httpMethod: HttpRequest.HttpMethod.GET, parameters: parameters);
        }

        /// <summary>
        /// Removal runs first, so the collection ends up matching the new list by EntityId. With 1,
        /// 2 and 3 loaded and a new list of 2 and 4, models 1 and 3 are removed, 2 is updated in
        /// place and 4 is appended. A null list leaves the collection as it was.
        /// </summary>
        private void MargeBillersToResult(List<Service.Models.Accounts.Entity> newBillersList)
        {
            RemovedBillersFromResult(newBillersList);
            if (newBillersList != null)
            {
                foreach (var serviceBillerDetail in newBillersList)
                {
                    EntityModel entityModel = ResolveBillerModel(serviceBillerDetail.EntityId);
                    MargeServiceBiller(entityModel, serviceBillerDetail);
                }
            }

        }

        /// <summary>
        /// Looks up by EntityId and adds a new model only when none exists, so each id appears at
        /// most once and SingleOrDefault does not throw.
        /// </summary>
        private EntityModel ResolveBillerModel(long entityId)
        {
            var result = (_resultCollection.SingleOrDefault(obj => obj.EntityId == entityId));
            if (result != null)
            {
                return result;
            }
            else
            {
                EntityModel model = new EntityModel();
                model.EntityId = entityId;
                _resultCollection.Add(model);
                return model;
            }
        }

        /// <summary>
        /// Resets and rebuilds the static mapper configuration, including the nested address and
        /// bill type maps. It then copies onto the existing model, so the model's place in the
        /// collection is kept, and the lock stops other threads from resetting the configuration
        /// mid-map.
        /// </summary>
        private void MargeServiceBiller(EntityModel entityModel, Service.Models.Accounts.Entity serviceBiller)
        {
            lock (JalneTo.Api.APIRequestExecuter.MapperLock)
            {
                Mapper.Reset();
                Mapper.Initialize(cfg =>
                {
                    cfg.CreateMap<Service.Models.Accounts.FullAddress, FullAddressModel>();
                    cfg.CreateMap<Service.Models.Accounts.BillType, BillTypeModel>();
                    cfg.CreateMap<Service.Models.Accounts.Entity, EntityModel>();
                });
                Mapper.Map(serviceBiller, entityModel, typeof(Service.Models.Accounts.Entity), typeof(EntityModel));
            }
        }
        /// <summary>
        /// An empty new list removes every model, while a null list removes none. Each model is
        /// checked against the whole new list, so the cost grows with the product of the two sizes.
        /// The removal list is built first, so the collection is not changed while being
        /// enumerated.
        /// </summary>
        private void RemovedBillersFromResult(List<Service.Models.Accounts.Entity> newBillersList)
        {
            if (_resultCollection != null && _resultCollection.Count > 0 && newBillersList != null)
            {
                List<EntityModel> removeList = _resultCollection.Where(p => !newBillersList.Any(p2 => p2.EntityId == p.EntityId)).ToList();
                if (removeList != null && removeList.Count > 0)
                {
                    foreach (var deletedBillerItem in removeList)
                    {
                        _resultCollection.Remove(deletedBillerItem);
                    }
                }
            }
        }
        #endregion

        #endregion
    }
}
