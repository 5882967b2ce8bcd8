/*
 * Fetches the user's payment history and bill statements from a remote API and keeps each in an
 * observable collection that callers read through read-only views. ReloadHistory and
 * ReloadStatement send a GET request with a months-back parameter through one shared request
 * executer. They then rebuild their collection by clearing it and mapping every returned item onto
 * a model with AutoMapper, reconfigured under a lock shared with APIRequestExecuter. IsLoading is
 * raised while a fetch is in flight, and both reloads return null on success and the error text
 * otherwise.
 */
using JalneTo.Service;
using JalneTo.Service.Handlers.Common;
using HttpServiceStack.Executer;
using HttpServiceStack.Request;
using JalneTo.Service.Utility;
using JalneTo.Service.Models.History;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using JalneTo.Logic.Models.History;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using System;

namespace JalneTo.Logic.Repository
{
    public class HistoryRepository
    {
        #region Private Fields
        /// <summary>
        /// One executer serves both the history and the statement calls, so while either is in
        /// flight the other finds it busy and sends nothing.
        /// </summary>
        private UserServiceRequestExecuter _historyRequestExecuter = null;
        /// <summary>
        /// Backing list for GetHistory; it is cleared and refilled in place on each successful
        /// history reload rather than replaced, so views already handed out keep tracking it.
        /// </summary>
        private ObservableCollection<HistoryModel> _resultCollection = null;
        /// <summary>
        /// Backing list for GetStatement, refilled in place the same way by statement reloads.
        /// </summary>
        private ObservableCollection<StatementModel> _resultStatementCollection = null;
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

        public HistoryRepository()
        {
            _historyRequestExecuter = new UserServiceRequestExecuter();
            _resultCollection = new ObservableCollection<HistoryModel>();
            _resultStatementCollection = new ObservableCollection<StatementModel>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Searches the last loaded history for the first entry whose ConfirmationNum equals the
        /// given number, returning null when nothing matches. The filter is lazy, so it is
        /// evaluated once for Count and again for First.
        /// </summary>
        public HistoryModel GetHistoryByTransactionNumber(long transactionNum)
        {
            if (_resultCollection == null)
                return null;
            var historyItems = _resultCollection.Where(item => item.ConfirmationNum == transactionNum);
            if (historyItems != null && historyItems.Count() > 0)
                return historyItems.First();
            return null;
        }

        /// <summary>
        /// Each call wraps the same underlying collection, so the returned view shows later reloads
        /// without being fetched again, and callers cannot add or remove items through it.
        /// </summary>
        public ReadOnlyObservableCollection<HistoryModel> GetHistory()
        {
            return new ReadOnlyObservableCollection<HistoryModel>(_resultCollection);
        }

        public ReadOnlyObservableCollection<StatementModel> GetStatement()
        {
            return new ReadOnlyObservableCollection<StatementModel>(_resultStatementCollection);
        }

        /// <summary>
        /// On success the payload is cast to List&lt;History&gt;, the type the response handler in
        /// GetHistoryList was asked to produce, and merged; the return is null on success and the
        /// call's error details otherwise.
        /// </summary>
        public async Task<string> ReloadHistory(int monthsBack)
        {
            var result = await GetHistoryList(monthsBack);
            if (result != null && result.IsSuccess())
            {
                List<History> newHistoryList = (List<History>)result.Result;
                MargeHistoryToResult(newHistoryList);
                return null;
            }

            return result.ErrorDetails;
        }

        /// <summary>
        /// Same flow as ReloadHistory but for statements: null on success, error details otherwise.
        /// </summary>
        public async Task<string> ReloadStatement(int monthsBack)
        {
            var result = await GetStatementList(monthsBack);
            if (result != null && result.IsSuccess())
            {
                List<Statement> newStatementList = (List<Statement>)result.Result;
                MargeStatementToResult(newStatementList);
                return null;
            }

            return result.ErrorDetails;
        }

        /// <summary>
        /// Sends the history request only when the shared executer is idle; otherwise no call is
        /// made and a default-constructed result is returned.
        /// </summary>
        private async Task<HttpRequestCallResult> GetHistoryList(int monthsBack)
        {
            var response = new HttpRequestCallResult();
            IsLoading = true;
            if (!_historyRequestExecuter.IsBusy)
            {
                response = await _historyRequestExecuter
                    .MakeRequest(mcdDECall: new HttpRequestCall(serviceRequest: CreateRequest(monthsBack),
                                                                responseHandler: new CommonResponseHandler<List<History>>()));
                IsLoading = false;
            }
            return response;
        }

        private async Task<HttpRequestCallResult> GetStatementList(int monthsBack)
        {
            var response = new HttpRequestCallResult();
            IsLoading = true;
            if (!_historyRequestExecuter.IsBusy)
            {
                response = await _historyRequestExecuter
                    .MakeRequest(mcdDECall: new HttpRequestCall(serviceRequest: CreateStatementRequest(monthsBack),
                                                                responseHandler: new CommonResponseHandler<List<Statement>>()));
                IsLoading = false;
            }
            return response;
        }

        /// <summary>
        /// Builds a GET for GetPaymentHistory with monthsBack passed as a request parameter in
        /// decimal string form, so 6 is sent as "6".
        /// </summary>
        private DefaultMobileAPIRequest CreateRequest(int monthsBack)
        {
            HisStateListingModel hsModel = new HisStateListingModel();
            hsModel.MonthsBack = monthsBack;
            List<RequestParameter> parameters = new List<RequestParameter>()
            {
                new RequestParameter("monthsBack", hsModel.MonthsBack.ToString())
            };

            return new DefaultMobileAPIRequest(resource: "GetPaymentHistory",
                                              httpMethod: HttpRequest.HttpMethod.GET,
                                              parameters:parameters);
        }

        /// <summary>
        /// Same shape as CreateRequest but aimed at the GetBillsStatementsHistory resource.
        /// </summary>
        private DefaultMobileAPIRequest CreateStatementRequest(int monthsBack)
        {
            HisStateListingModel hsModel = new HisStateListingModel();
            hsModel.MonthsBack = monthsBack;
            List<RequestParameter> parameters = new List<RequestParameter>()
            {
                new RequestParameter("monthsBack", hsModel.MonthsBack.ToString())
            };

            return new DefaultMobileAPIRequest(resource: "GetBillsStatementsHistory",
                                              httpMethod: HttpRequest.HttpMethod.GET,
                                              parameters: parameters);
        }

        /// <summary>
        /// Clears first, so the collection ends up holding only models for the new list. Because
        /// ResolveHistoryModel reuses a model whose TransNum is already present, repeated TransNum
        /// values collapse into one entry carrying the later item's values: a list with TransNum A,
        /// B, A yields two models, with A mapped from the third item. A null list leaves the
        /// collection empty.
        /// </summary>
        private void MargeHistoryToResult(List<History> newHistoryList)
        {
            _resultCollection.Clear();
            if (newHistoryList != null)
            {
                foreach (var newHistoryItem in newHistoryList)
                {
                    HistoryModel historyModel = ResolveHistoryModel(newHistoryItem.TransNum);
                    MargeServiceHistory(historyModel, newHistoryItem);
                }
            }
        }

        /// <summary>
        /// Same rebuild as MargeHistoryToResult, keyed by EbillId; repeated ids also collapse into
        /// one model holding the last item's values.
        /// </summary>
        private void MargeStatementToResult(List<Statement> newStatementList)
        {
            _resultStatementCollection.Clear();
            if (newStatementList != null)
            {
                foreach (var newStatementItem in newStatementList)
                {
                    StatementModel statementModel = ResolveStatementModel(newStatementItem.EbillId);
                    MargeServiceStatement(statementModel, newStatementItem);
                }
            }
        }

        /// <summary>
        /// Removes every model whose TransNum is absent from the new list and leaves matching ones
        /// in place. Candidates are first copied into a list, so the collection is not changed
        /// while being enumerated.
        /// </summary>
        private void RemovedHistoryFromResult(List<History> newHistoryList)
        {
            if (_resultCollection != null && _resultCollection.Count > 0 && newHistoryList != null)
            {
                List<HistoryModel> removeList = _resultCollection.Where(p => !newHistoryList.Any(p2 => p2.TransNum == p.TransNum)).ToList();
                if (removeList != null && removeList.Count > 0)
                {
                    foreach (var deletedHistoryItem in removeList)
                    {
                        _resultCollection.Remove(deletedHistoryItem);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the model already holding this TransNum, or creates, adds and returns a new one.
        /// Models are only added after a failed lookup, so at most one exists per TransNum and
        /// SingleOrDefault does not throw.
        /// </summary>
        private HistoryModel ResolveHistoryModel(string xTransNum)
        {
            var history = (_resultCollection.SingleOrDefault(obj => obj.TransNum == xTransNum));
            if (history != null)
            {
                return history;
            }
            else
            {
                HistoryModel model = new HistoryModel();
                model.TransNum = xTransNum;
                _resultCollection.Add(model);
                return model;
            }
        }

        private StatementModel ResolveStatementModel(long ebillId)
        {
            var statement = (_resultStatementCollection.SingleOrDefault(obj => obj.EbillId == ebillId));
            if (statement != null)
            {
                return statement;
            }
            else
            {
                StatementModel model = new StatementModel();
                model.EbillId = ebillId;
                _resultStatementCollection.Add(model);
                return model;
            }
        }

        /// <summary>
        /// Rebuilds the static AutoMapper configuration for History to HistoryModel, then copies
        /// the service item onto the existing model instance. Reset and Initialize change global
        /// state, so they and the map run inside the shared MapperLock; without it another thread
        /// could reset the configuration between initializing and mapping.
        /// </summary>
        private void MargeServiceHistory(HistoryModel historyModel, History serviceHistory)
        {
            lock (JalneTo.Api.APIRequestExecuter.MapperLock)
            {
                Mapper.Reset();
                Mapper.Initialize(cfg =>
                {
                    cfg.CreateMap<History, HistoryModel>();
                });
                Mapper.Map(serviceHistory, historyModel, typeof(History), typeof(HistoryModel));
            }
        }

        /// <summary>
        /// Same pattern, but the configuration also registers maps for the statement entity,
        /// address, bill type and allowed pay method types.
        /// </summary>
        private void MargeServiceStatement(StatementModel statementModel, Statement serviceStatement)
        {
            lock (JalneTo.Api.APIRequestExecuter.MapperLock)
            {
                Mapper.Reset();
                Mapper.Initialize(cfg =>
                {
                    cfg.CreateMap<Statement, StatementModel>();
                    cfg.CreateMap<StatementEntity, StatementEntityModel>();
                    cfg.CreateMap<Service.Models.History.StatementEntity, StatementEntityModel>();
                    cfg.CreateMap<Service.Models.Accounts.FullAddress, Models.Accounts.FullAddressModel>();
                    cfg.CreateMap<Service.Models.Accounts.BillType, Models.Accounts.BillTypeModel>();
                    cfg.CreateMap<Service.Models.Accounts.AllowedPayMethods, Models.Accounts.AllowedPayMethodsModel>();
                });
                Mapper.Map(serviceStatement, statementModel, typeof(Statement), typeof(StatementModel));
            }
        }
        #endregion
    }
}
