/*
 * Turns autopay and scheduled-payment commands into HTTP calls to the mobile API and wraps each
 * reply in a CommandResult. Invoke picks a private handler from the command's runtime type. Each
 * handler builds a DefaultMobileAPIRequest and sends it through the one shared
 * UserServiceRequestExecuter, with a response handler typed for the expected body. A Process
 * method then sets Status, and either Data (raw, or mapped by AutoMapper into a Logic model) or
 * Error and ErrorCode. While the executer reports IsBusy, every handler skips the call and returns
 * an unpopulated CommandResult. Mapping methods reset and reconfigure the static AutoMapper Mapper
 * each time before they map.
 */
using HttpServiceStack.Executer;
using System.Collections.Generic;
using System.Threading.Tasks;
using JalneTo.Logic.Commands.Account;
using JalneTo.Service;
using JalneTo.Service.Handlers.Autopay;
using JalneTo.Service.Handlers.Common;
using JalneTo.Service.Models.AutoPay;
using JalneTo.Resources;
using JalneTo.Service.Models.Accounts;
using JalneTo.Logic.Models.Autopay;
using JalneTo.Logic.Models.Accounts;
using JalneTo.Service.Utility;

namespace JalneTo.Logic.Commands.Autopay
{
    /// <summary>
    /// Command invoker for the autopay family of commands, plugged in through CommandInvokerBase so
    /// callers only ever go through Invoke.
    /// </summary>
    public class AutopayCommandInvoker : CommandInvokerBase
    {
        /// <summary>
        /// One executer per invoker instance, shared by every handler below; its IsBusy flag is
        /// what decides whether a command is sent or silently skipped.
        /// </summary>
        UserServiceRequestExecuter _autopayCommandExecuter = null;
        public AutopayCommandInvoker()
        {
            _autopayCommandExecuter = new UserServiceRequestExecuter();
        }

        /// <summary>
        /// Dispatches by testing the command against each known type in turn and awaiting the
        /// matching handler. The first match wins, and the rest of the chain is not checked.
        /// </summary>
        public async override Task<CommandResult> Invoke(CommandBase command)
        {
            if (command is ActivateAutopayCommand)
            {
                return await InvokeActivateAutopay((ActivateAutopayCommand)command);
            }
            if (command is SaveAutopayCommand)
            {
                return await InvokeSaveAutopay((SaveAutopayCommand)command);
            }
            if (command is GetAutopayByIdCommand)
            {
                return await InvokeGetAutopayById((GetAutopayByIdCommand)command);
            }
            if (command is RescheduleAutopayCommand)
            {
                return await InvokeRescheduleAutopay((RescheduleAutopayCommand)command);
            }
            if (command is EnableAutopayCommand)
            {
                return await InvokeEnableAutopay((EnableAutopayCommand)command);
            }
            if (command is DisableAutopayCommand)
            {
                return await InvokeDisableAutopay((DisableAutopayCommand)command);
            }
            if (command is AccountTakeOverCommand)
            {
                return await InvokeAccountTakeOver((AccountTakeOverCommand)command);
            }
            if (command is GetAutoPayTermsAndConditionsCommand)
            {
                return await InvokeGetTermsAndConditions((GetAutoPayTermsAndConditionsCommand)command);
            }
            if (command is GetPendingPaymentsCommand)
            {
                return await InvokeGetPendingPayments((GetPendingPaymentsCommand)command);
            }
            if (command is EditPendingPaymentCommand)
            {
                return await InvokeEditPendingPayments((EditPendingPaymentCommand)command);
            }
            if (command is DeletePendingPaymentCommand)
            {
                return await InvokeDeletePendingPayments((DeletePendingPaymentCommand)command);
            }
            if (command is CalculateFeesCommand)
            {
                return await InvokeCalculateFees((CalculateFeesCommand)command);
            }
            // A command of any other type falls through to a fresh, unpopulated CommandResult
            // without any request being made, so callers cannot tell it apart from a skipped busy
            // call by this value alone.
            return new CommandResult();
        }

        /// <summary>
        /// Sends ActivateAutopay and converts the reply. If the executer is busy, the fresh result
        /// created here is returned as is.
        /// </summary>
        private async Task<CommandResult> InvokeActivateAutopay(ActivateAutopayCommand command)
        {
            var result = new CommandResult();
            if (!_autopayCommandExecuter.IsBusy)
            {
                // The request is built first and then paired with a handler typed to
                // ActivateAutopayResponse; ProcessActivateAutopayResponse later casts Result to
                // that same type, so the two type arguments must stay in step.
                var response = await _autopayCommandExecuter.MakeRequest(new HttpRequestCall(CreateActivateAutopayRequest(command), new CommonResponseHandler<ActivateAutopayResponse>()));
                result = ProcessActivateAutopayResponse(response);
            }
            return result;
        }

        /// <summary>
        /// Copies the account, entity, wallet and lead-day fields from the command into the
        /// ActivateAutopay body, which is posted to the ActivateAutopay endpoint.
        /// </summary>
        private DefaultMobileAPIRequest CreateActivateAutopayRequest(ActivateAutopayCommand command)
        {
            ActivateAutopay activateAutopay = new ActivateAutopay()
            {
                AccountNumber = command.AccountNumber,
                ConfId = command.ConfId,
                EntityId = command.EntityId,
                PayBeforeDays = command.PayBeforeDays,
                WalletId = command.WalletId

            };
            var request = new DefaultMobileAPIRequest("ActivateAutopay", HttpServiceStack.Request.HttpRequest.HttpMethod.Post, activateAutopay);
            return request;
        }

        /// <summary>
        /// Success needs a non-null response whose IsSuccess is true. Unlike the other Process
        /// methods, a null response leaves Error and ErrorCode at whatever the new CommandResult
        /// holds, and only Status is set to false.
        /// </summary>
        private CommandResult ProcessActivateAutopayResponse(HttpRequestCallResult response)
        {
            CommandResult commandResult = new CommandResult();
            if (response != null && response.IsSuccess())
            {
                commandResult.Status = true;
                commandResult.Data = GetActivateAutopayResponseData((ActivateAutopayResponse)response.Result);
            }
            else
            {
                commandResult.Status = false;
                if (response != null)
                {
                    commandResult.Error = response.ErrorDetails;
                    commandResult.ErrorCode = response.ErrorCode;
                }
            }
            return commandResult;
        }

        /// <summary>
        /// Mapper.Reset discards any global AutoMapper configuration, so the map has to be
        /// registered again before Map is called. Any other code relying on the static Mapper sees
        /// only this single map afterwards.
        /// </summary>
        private ActivateAutopayResponseModel GetActivateAutopayResponseData(ActivateAutopayResponse activateAutopayResponse)
        {
            AutoMapper.Mapper.Reset();
            AutoMapper.Mapper.Initialize(cfg =>
            {
                cfg.CreateMap<ActivateAutopayResponse, ActivateAutopayResponseModel>();
            });
            return AutoMapper.Mapper.Map<ActivateAutopayResponseModel>(activateAutopayResponse);
        }


        /// <summary>
        /// Chooses between creating and editing by AutopayId: null means a new autopay through
        /// AddAutopay, and any value means an edit through EditAutopay. Both replies are read as
        /// SaveAutopayResponse and go through the same processing.
        /// </summary>
        private async Task<CommandResult> InvokeSaveAutopay(SaveAutopayCommand command)
        {
            var result = new CommandResult();
            // This null check is the only thing separating add from edit, so a command that
            // carries a stale AutopayId will edit rather than create.
            if (command.AutopayId == null)
            {
                if (!_autopayCommandExecuter.IsBusy)
                {
                    var response = await _autopayCommandExecuter.MakeRequest(new HttpRequestCall(CreateAddAutopayRequest(command), new CommonResponseHandler<SaveAutopayResponse>()));
                    result = ProcessAddAutopayResponse(response);
                }

            }
            else
            {
                // edit Auto Pay
                if (!_autopayCommandExecuter.IsBusy)
                {
                    var response = await _autopayCommandExecuter.MakeRequest(new HttpRequestCall(CreateEditAutopayRequest(command), new CommonResponseHandler<SaveAutopayResponse>()));
                    result = ProcessAddAutopayResponse(response);
                }
            }
            return result;
        }

        private DefaultMobileAPIRequest CreateAddAutopayRequest(SaveAutopayCommand command)
        {
            var addAutopay = new AutopayModel()
            {
                AccountNumber = command.AccountNumber,
                ConfId = command.ConfId,
                DayOfMonth = command.DayOfMonth,
                DaysBeforeDueDate = command.DaysBeforeDueDate,
                Email = command.Email,
                Email2 = command.Email2,
                EntityId = command.EntityId,
                MaxPayAmount = string.IsNullOrWhiteSpace(command.MaxPayAmount) ? 0 : System.Convert.ToDouble(command.MaxPayAmount),
                NotifyDisable = command.NotifyDisable,
                NotifyEnable = command.NotifyEnable,
                NotifyPayment = command.NotifyPayment,
                NotifyPaymentError = command.NotifyPaymentError,
                NotifySchedule = command.NotifySchedule,
                PayAmount = string.IsNullOrWhiteSpace(command.PayAmount) ? 0 : System.Convert.ToDouble(command.PayAmount),
                PrimaryWalletId = command.PrimaryWalletId,
                RunPeriod = command.RunPeriod,
                SecondaryWalletId = command.SecondaryWalletId,
                End_Date = command.EndAutoPayDate,
                Active = true
            };
            var request = new DefaultMobileAPIRequest("AddAutopay", HttpServiceStack.Request.HttpRequest.HttpMethod.Post, addAutopay);
            return request;
        }

        /// <summary>
        /// Same success and failure split as the other Process methods. On a null response, the
        /// null-conditional reads leave Error null and keep the CommandResult's own ErrorCode
        /// through the ?? fallback.
        /// </summary>
        private CommandResult ProcessAddAutopayResponse(HttpRequestCallResult response)
        {
            CommandResult commandResult = new CommandResult();
            if (response != null && response.IsSuccess())
            {
                commandResult.Status = true;
                commandResult.Data = GetAddAutopayResponseData((SaveAutopayResponse)response.Result);
            }
            else
            {
                commandResult.Status = false;
                commandResult.Error = response?.ErrorDetails;
                commandResult.ErrorCode = response?.ErrorCode ?? commandResult.ErrorCode;
            }
            return commandResult;
        }

        /// <summary>
        /// Registers the SaveAutopayResponse map and a fee map. IsLanbevikFee is filled from
        /// IsXbpFee explicitly because the member names differ and AutoMapper matches by name.
        /// </summary>
        private SaveAutopayResponseModel GetAddAutopayResponseData(SaveAutopayResponse saveAutopayResponse)
        {
            AutoMapper.Mapper.Reset();
            AutoMapper.Mapper.Initialize(cfg =>
            {
                cfg.CreateMap<SaveAutopayResponse, SaveAutopayResponseModel>();
                cfg.CreateMap<Service.Models.Payment.FeeDisclosure, Logic.Models.Payment.FeeModel>().ForMember(d => d.IsLanbevikFee, o => o.MapFrom(s => s.IsXbpFee));
            });
            return AutoMapper.Mapper.Map<SaveAutopayResponseModel>(saveAutopayResponse);
        }


        /// <summary>
        /// Fetches one autopay by id and maps it into GetAutoPayResponseModel when the call
        /// succeeds.
        /// </summary>
        private async Task<CommandResult> InvokeGetAutopayById(GetAutopayByIdCommand command)
        {
            var result = new CommandResult();
            if (!_autopayCommandExecuter.IsBusy)
            {
                var response = await _autopayCommandExecuter.MakeRequest(new HttpRequestCall(CreateGetAutopayByIdRequest(command), new CommonResponseHandler<GetAutoPayResponse>()));
                result = ProcessGetAutopayByIdResponse(response);
            }
            return result;
        }

        /// <summary>
        /// The id travels as an "autopayId" request parameter on a GET to GetAutopay instead of in
        /// a body.
        /// </summary>
        private DefaultMobileAPIRequest CreateGetAutopayByIdRequest(GetAutopayByIdCommand command)
        {
            List<RequestParameter> parameters = new List<RequestParameter>
            {
                new RequestParameter("autopayId", command.AutopayId.ToString()),

            };
            var request = new DefaultMobileAPIRequest("GetAutopay", HttpServiceStack.Request.HttpRequest.HttpMethod.Get, parameters);
            return request;
        }

        private CommandResult ProcessGetAutopayByIdResponse(HttpRequestCallResult response)
        {
            CommandResult commandResult = new CommandResult();
            if (response != null && response.IsSuccess())
            {
                commandResult.Status = true;
                commandResult.Data = GetAutopayByIdResponseData((GetAutoPayResponse)response.Result);
            }
            else
            {
                commandResult.Status = false;
                commandResult.Error = response?.ErrorDetails;
                commandResult.ErrorCode = response?.ErrorCode ?? commandResult.ErrorCode;
            }
            return commandResult;
        }

        /// <summary>
        /// Besides the top-level map, registers maps for the nested wallet, billing-info, address
        /// and fee types so AutoMapper can convert those members of the response. Dropping one
        /// would leave that nested type without a map.
        /// </summary>
        private GetAutoPayResponseModel GetAutopayByIdResponseData(GetAutoPayResponse getAutoPayResponse)
        {
            AutoMapper.Mapper.Reset();
            AutoMapper.Mapper.Initialize(cfg =>
            {
                cfg.CreateMap<GetAutoPayResponse, GetAutoPayResponseModel>();
                cfg.CreateMap<PrimaryWallet, PrimaryWalletModel>();
                cfg.CreateMap<SecondaryWallet, SecondaryWalletModel>();
                cfg.CreateMap<Service.Models.Wallet.BillingInfo, Logic.Models.Wallet.BillingInfoModel>();
                cfg.CreateMap<FullAddress, FullAddressModel>();
                cfg.CreateMap<Service.Models.Payment.FeeDisclosure, Logic.Models.Payment.FeeModel>().ForMember(d => d.IsLanbevikFee, o => o.MapFrom(s => s.IsXbpFee));
            });
            return AutoMapper.Mapper.Map<GetAutoPayResponseModel>(getAutoPayResponse);
        }

        /// <summary>
        /// Builds the EditAutopay body. Unlike the add body, it carries AutopayId and omits
        /// AccountNumber, ConfId and EntityId. The amount parsing and Active = true follow the same
        /// rules as CreateAddAutopayRequest.
        /// </summary>
        private DefaultMobileAPIRequest CreateEditAutopayRequest(SaveAutopayCommand command)
        {
            var editAutopay = new AutopayModel()
            {
                AutopayId = command.AutopayId,
                DayOfMonth = command.DayOfMonth,
                DaysBeforeDueDate = command.DaysBeforeDueDate,
                Email = command.Email,
                Email2 = command.Email2,
                MaxPayAmount = string.IsNullOrWhiteSpace(command.MaxPayAmount) ? 0 : System.Convert.ToDouble(command.MaxPayAmount),
                NotifyDisable = command.NotifyDisable,
                NotifyEnable = command.NotifyEnable,
                NotifyPayment = command.NotifyPayment,
                NotifyPaymentError = command.NotifyPaymentError,
                NotifySchedule = command.NotifySchedule,
                PayAmount = string.IsNullOrWhiteSpace(command.PayAmount) ? 0 : System.Convert.ToDouble(command.PayAmount),
                PrimaryWalletId = command.PrimaryWalletId,
                RunPeriod = command.RunPeriod,
                SecondaryWalletId = command.SecondaryWalletId,
                End_Date = command.EndAutoPayDate,
                Active = true
            };
            var request = new DefaultMobileAPIRequest("EditAutopay", HttpServiceStack.Request.HttpRequest.HttpMethod.Post, editAutopay);
            return request;
        }

        /// <summary>
        /// Moves an autopay to a new date and returns the mapped RescheduleAutopayResponseModel on
        /// success.
        /// </summary>
        private async Task<CommandResult> InvokeRescheduleAutopay(RescheduleAutopayCommand command)
        {
            var result = new CommandResult();
            if (!_autopayCommandExecuter.IsBusy)
            {
                var response = await _autopayCommandExecuter.MakeRequest(new HttpRequestCall(CreateRescheduleAutopayRequest(command), new CommonResponseHandler<RescheduleAutopayResponse>()));
                result = ProcessRescheduleAutopayResponse(response);
            }
            return result;
        }

        private DefaultMobileAPIRequest CreateRescheduleAutopayRequest(RescheduleAutopayCommand command)
        {
            RescheduleAutopay rescheduleAutopay = new RescheduleAutopay()
            {
                AutopayId = command.AutopayId,
                NewDate = command.NewDate
            };
            // Posts to the same EditAutopay endpoint as a full edit, but the body holds only
            // AutopayId and NewDate.
            var request = new DefaultMobileAPIRequest("EditAutopay", HttpServiceStack.Request.HttpRequest.HttpMethod.Post, rescheduleAutopay);
            return request;
        }

        private CommandResult ProcessRescheduleAutopayResponse(HttpRequestCallResult response)
        {
            CommandResult commandResult = new CommandResult();
            if (response != null && response.IsSuccess())
            {
                commandResult.Status = true;
                commandResult.Data = RescheduleAutopayResponseData((RescheduleAutopayResponse)response.Result);
            }
            else
            {
                commandResult.Status = false;
                commandResult.Error = response?.ErrorDetails;
                commandResult.ErrorCode = response?.ErrorCode ?? commandResult.ErrorCode;
            }
            return commandResult;
        }

        /// <summary>
        /// Maps the reschedule reply after resetting the static Mapper, so only this one map is
        /// registered afterwards.
        /// </summary>
        private RescheduleAutopayResponseModel RescheduleAutopayResponseData(RescheduleAutopayResponse rescheduleAutopayResponse)
        {
            AutoMapper.Mapper.Reset();
            AutoMapper.Mapper.Initialize(cfg =>
            {
                cfg.CreateMap<RescheduleAutopayResponse, RescheduleAutopayResponseModel>();
            });
            return AutoMapper.Mapper.Map<RescheduleAutopayResponseModel>(rescheduleAutopayResponse);
        }

        /// <summary>
        /// Enables an autopay. The handler is typed to object, so the reply body is handed back
        /// unmapped in Data.
        /// </summary>
        private async Task<CommandResult> InvokeEnableAutopay(EnableAutopayCommand enableAutopayCommand)
        {
            var result = new CommandResult();
            if (!_autopayCommandExecuter.IsBusy)
            {
                var response = await _autopayCommandExecuter.MakeRequest(new HttpRequestCall(CreateEnableAutopayRequest(enableAutopayCommand), new CommonResponseHandler<object>()));
                result = ProcessEnableAutopayResponse(response);
            }
            return result;
        }

        private DefaultMobileAPIRequest CreateEnableAutopayRequest(EnableAutopayCommand command)
        {
            // When AutopayId has no value, an empty string is sent as the "autopayId" parameter
            // rather than the call being skipped.
            var requestParameters = new List<RequestParameter>
            {
                new RequestParameter("autopayId", command.AutopayId.HasValue ? command.AutopayId.ToString() : string.Empty)
            };
            var request = new DefaultMobileAPIRequest("EnableAutopay", HttpServiceStack.Request.HttpRequest.HttpMethod.Post, requestParameters);
            return request;
        }

        /// <summary>
        /// On success, Data is the raw deserialized object from the response; no model mapping is
        /// done for enable.
        /// </summary>
        private CommandResult ProcessEnableAutopayResponse(HttpRequestCallResult response)
        {
            CommandResult commandResult = new CommandResult();
            if (response != null && response.IsSuccess())
            {
                commandResult.Status = true;
                commandResult.Data = response.Result;
            }
            else
            {
                commandResult.Status = false;
                commandResult.Error = response?.ErrorDetails;
                commandResult.ErrorCode = response?.ErrorCode ?? commandResult.ErrorCode;
            }
            return commandResult;
        }

        /// <summary>
        /// Disables an autopay. It mirrors the enable path, but posts to DisableAutopay.
        /// </summary>
        private async Task<CommandResult> InvokeDisableAutopay(DisableAutopayCommand disableAutopayCommand)
        {
            var result = new CommandResult();
            if (!_autopayCommandExecuter.IsBusy)
            {
                var response = await _autopayCommandExecuter.MakeRequest(new HttpRequestCall(CreateDisableAutopayRequest(disableAutopayCommand), new CommonResponseHandler<object>()));
                result = ProcessDisableAutopayResponse(response);
            }
            return result;
        }

        /// <summary>
        /// Unlike the enable request, AutopayId is converted with ToString directly, without a
        /// HasValue check.
        /// </summary>
        private DefaultMobileAPIRequest CreateDisableAutopayRequest(DisableAutopayCommand command)
        {
            var requestParameters = new List<RequestParameter>
            {
                new RequestParameter("autopayId", command.AutopayId.ToString())
            };
            var request = new DefaultMobileAPIRequest("DisableAutopay", HttpServiceStack.Request.HttpRequest.HttpMethod.Post, requestParameters);
            return request;
        }

        /// <summary>
        /// Same pass-through processing as enable: the raw Result becomes Data on success.
        /// </summary>
        private CommandResult ProcessDisableAutopayResponse(HttpRequestCallResult response)
        {
            CommandResult commandResult = new CommandResult();
            if (response != null && response.IsSuccess())
            {
                commandResult.Status = true;
                commandResult.Data = response.Result;
            }
            else
            {
                commandResult.Status = false;
                commandResult.Error = response?.ErrorDetails;
                commandResult.ErrorCode = response?.ErrorCode ?? commandResult.ErrorCode;
            }
            return commandResult;
        }

        /// <summary>
        /// Deletes a scheduled payment, identified by its confirmation number, using an HTTP
        /// DELETE.
        /// </summary>
        private async Task<CommandResult> InvokeDeletePendingPayments(DeletePendingPaymentCommand command)
        {
            var result = new CommandResult();
            if (!_autopayCommandExecuter.IsBusy)
            {
                List<RequestParameter> parameters = new List<RequestParameter> {
                    new RequestParameter("confirmation_number", command.ConfirmationNumber)
                };
                // The extra "schedulePayment" argument is passed to the request constructor here,
                // as it also is by CalculateFees and Edit below; the autopay calls do not pass it.
                DefaultMobileAPIRequest request = new DefaultMobileAPIRequest("Delete", HttpServiceStack.Request.HttpRequest.HttpMethod.Delete, parameters, "schedulePayment");
                var response = await _autopayCommandExecuter.MakeRequest(new HttpRequestCall(request, new CommonResponseHandler<object>()));
                // ProcessEditPendingPayments is reused because it only passes Result through to
                // Data, which suits this object-typed reply.
                result = ProcessEditPendingPayments(response);
            }

            return result;
        }
        /// <summary>
        /// Asks the API for the fee on a scheduled payment, given an amount and a confirmation
        /// number.
        /// </summary>
        private async Task<CommandResult> InvokeCalculateFees(CalculateFeesCommand command)
        {
            var result = new CommandResult();
            if (!_autopayCommandExecuter.IsBusy)
            {
                var CalculateFees = new CalculateFeesRequestModel()
                {
                    Amount = command.Amount,
                    Confirmation_Number = command.Confirmation_Number
                };
                // Posts a body together with an empty parameter list, plus the same
                // "schedulePayment" argument used by the other scheduled-payment calls.
                DefaultMobileAPIRequest request = new DefaultMobileAPIRequest("CalculateFees", HttpServiceStack.Request.HttpRequest.HttpMethod.Post, CalculateFees, new List<RequestParameter>(), "schedulePayment");
                // The reply is read as a double, so on success Data holds that number boxed as an
                // object.
                var response = await _autopayCommandExecuter.MakeRequest(new HttpRequestCall(request, new CommonResponseHandler<double>()));
                result = ProcessEditPendingPayments(response);
            }

            return result;
        }
        /// <summary>
        /// Edits a scheduled payment's amount and date, keyed by its confirmation number.
        /// </summary>
        private async Task<CommandResult> InvokeEditPendingPayments(EditPendingPaymentCommand command)
        {
            var result = new CommandResult();
            if (!_autopayCommandExecuter.IsBusy)
            {
                var editPendingPayment = new EditPendingPayment()
                {
                    Amount = command.Amount,
                    Confirmation_Number = command.Confirmation_Number,
                    schedule_date = command.Schedule_Date
                };
                // Posts the EditPendingPayment body with an empty parameter list and the
                // "schedulePayment" argument, in the same shape as CalculateFees.
                DefaultMobileAPIRequest request = new DefaultMobileAPIRequest("Edit", HttpServiceStack.Request.HttpRequest.HttpMethod.Post, editPendingPayment, new List<RequestParameter>(), "schedulePayment");
                var response = await _autopayCommandExecuter.MakeRequest(new HttpRequestCall(request, new CommonResponseHandler<object>()));
                result = ProcessEditPendingPayments(response);
            }

            return result;
        }

        /// <summary>
        /// Shared pass-through processor for delete, fee calculation and edit of scheduled
        /// payments. Data is whatever the handler produced, whether an object or a double.
        /// </summary>
        private CommandResult ProcessEditPendingPayments(HttpRequestCallResult response)
        {
            CommandResult commandResult = new CommandResult();
            if (response != null && response.IsSuccess())
            {
                commandResult.Status = true;
                commandResult.Data = response.Result;
            }
            else
            {
                commandResult.Status = false;
                commandResult.Error = response?.ErrorDetails;
                commandResult.ErrorCode = response?.ErrorCode ?? commandResult.ErrorCode;
            }
            return commandResult;
        }

        /// <summary>
        /// Lists pending payments. It uses dedicated request and handler classes instead of
        /// DefaultMobileAPIRequest with CommonResponseHandler, and the command's own fields are not
        /// read.
        /// </summary>
        private async Task<CommandResult> InvokeGetPendingPayments(GetPendingPaymentsCommand command)
        {
            var result = new CommandResult();
            if (!_autopayCommandExecuter.IsBusy)
            {
                var response = await _autopayCommandExecuter.MakeRequest(new HttpRequestCall(new GetPendingPaymentsRequest(), new GetPendingPaymentsListResponseHandler()));
                result = ProcessPendingPaymentsResponse(response);
            }

            return result;
        }
        private CommandResult ProcessPendingPaymentsResponse(HttpRequestCallResult response)
        {
            CommandResult commandResult = new CommandResult();
            if (response != null && response.IsSuccess())
            {
                commandResult.Status = true;
                // The cast assumes GetPendingPaymentsListResponseHandler yields a List of
                // GetPendingPaymentListResponse.
                commandResult.Data = GetPendingPaymentsResponseData((List<GetPendingPaymentListResponse>)response.Result);
            }
            else
            {
                commandResult.Status = false;
                commandResult.Error = response?.ErrorDetails;
                commandResult.ErrorCode = response?.ErrorCode ?? commandResult.ErrorCode;
            }
            return commandResult;
        }

        /// <summary>
        /// Only the element map is registered; AutoMapper maps the list item by item, so an empty
        /// list comes back as an empty list of PendingPaymentModel.
        /// </summary>
        private List<PendingPaymentModel> GetPendingPaymentsResponseData(List<GetPendingPaymentListResponse> PendingsPaymentsResponse)
        {
            AutoMapper.Mapper.Reset();
            AutoMapper.Mapper.Initialize(cfg =>
            {
                cfg.CreateMap<GetPendingPaymentListResponse, PendingPaymentModel>();
            });
            return AutoMapper.Mapper.Map<List<PendingPaymentModel>>(PendingsPaymentsResponse);
        }

        /// <summary>
        /// Retrieves the autopay terms and conditions for one account.
        /// </summary>
        private async Task<CommandResult> InvokeGetTermsAndConditions(GetAutoPayTermsAndConditionsCommand command)
        {
            var result = new CommandResult();
            if (!_autopayCommandExecuter.IsBusy)
            {
                var response = await _autopayCommandExecuter.MakeRequest(new HttpRequestCall(CreateBuildGetTermsAndCondtionRequest(command), new CommonResponseHandler<GetTermsAndConditionsResponse>()));
                result = ProcessGetTermsAndCondtionResponse(response);
            }

            return result;
        }
        private DefaultMobileAPIRequest CreateBuildGetTermsAndCondtionRequest(GetAutoPayTermsAndConditionsCommand command)
        {
            // Type is read from the Strings resource value TermsTypeautopay, and the remaining
            // fields are copied from the command under their underscore-style names.
            var termsAndConditionRequest = new GetTermsAndCondtionRequestModel()
            {
                Account_Num = command.Account_Number,
                Conf_Id = command.Conf_Id,
                Entity_Id = command.Entity_Id,
                Type = Strings.TermsTypeautopay
            };

            DefaultMobileAPIRequest request = new DefaultMobileAPIRequest("GetTermsAndConditions", HttpServiceStack.Request.HttpRequest.HttpMethod.Post, termsAndConditionRequest);
            return request;
        }

        /// <summary>
        /// The GetTermsAndConditionsResponse object is returned as Data without mapping to a Logic
        /// model.
        /// </summary>
        private CommandResult ProcessGetTermsAndCondtionResponse(HttpRequestCallResult response)
        {
            CommandResult commandResult = new CommandResult();
            if (response != null && response.IsSuccess())
            {
                commandResult.Status = true;
                commandResult.Data = response.Result;
            }
            else
            {
                commandResult.Status = false;
                commandResult.Error = response?.ErrorDetails;
                commandResult.ErrorCode = response?.ErrorCode ?? commandResult.ErrorCode;
            }
            return commandResult;
        }


        /// <summary>
        /// Sends an account-takeover request for an account and a primary wallet. The reply is read
        /// as a string.
        /// </summary>
        private async Task<CommandResult> InvokeAccountTakeOver(AccountTakeOverCommand command)
        {
            var result = new CommandResult();
            if (!_autopayCommandExecuter.IsBusy)
            {
                // With a string-typed handler, a successful call places the string body itself in
                // Data.
                var response = await _autopayCommandExecuter.MakeRequest(new HttpRequestCall(CreateAccountTakeOverRequest(command), new CommonResponseHandler<string>()));
                result = ProcessAccountOverTakeResponse(response);

            }

            return result;
        }

        /// <summary>
        /// Builds the AccountTakeOver body from the account, confirmation, entity and primary
        /// wallet fields of the command.
        /// </summary>
        private DefaultMobileAPIRequest CreateAccountTakeOverRequest(AccountTakeOverCommand command)
        {

            var accountToTakeOver = new AccountTakeOver()
            {
                AccountNumber = command.AccountNumber,
                ConfId = command.ConfId,
                EntityId = command.EntityId,
                PrimaryWalletId = command.PrimaryWalletId
            };
            DefaultMobileAPIRequest request = new DefaultMobileAPIRequest("AccountTakeOver", HttpServiceStack.Request.HttpRequest.HttpMethod.Post, accountToTakeOver);
            return request;
        }

        /// <summary>
        /// Passes the string result through on success. On failure it copies the error details and
        /// falls back to the existing ErrorCode when the response is null.
        /// </summary>
        private CommandResult ProcessAccountOverTakeResponse(HttpRequestCallResult response)
        {
            CommandResult commandResult = new CommandResult();
            if (response != null && response.IsSuccess())
            {
                commandResult.Status = true;
                commandResult.Data = response.Result;
            }
            else
            {
                commandResult.Status = false;
                commandResult.Error = response?.ErrorDetails;
                commandResult.ErrorCode = response?.ErrorCode ?? commandResult.ErrorCode;
            }
            return commandResult;
        }

        /// <summary>
        /// Maps an AccountTakeOverResponse to AccountTakeOverModel after resetting the static
        /// Mapper, replacing whatever global configuration was registered before.
        /// </summary>
        private AccountTakeOverModel GetAccountTakeOverModel(AccountTakeOverResponse accountTakeOver)
        {
            AutoMapper.Mapper.Reset();
            AutoMapper.Mapper.Initialize(cfg =>
            {
                cfg.CreateMap<AccountTakeOverResponse, AccountTakeOverModel>();
            });
            return AutoMapper.Mapper.Map<AccountTakeOverModel>(accountTakeOver);

        }
    }
}
