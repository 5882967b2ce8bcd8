/*
 * Turns app command objects into HTTP calls on mobile, wallet and SchedulePayment endpoints, and
 * turns the replies into service or logic-layer models. Each public method builds a request model
 * or parameter list, awaits the inherited Get or Post, and then branches on the reply. An
 * unsuccessful reply is reported through ShowError or an information dialog and yields null,
 * false, 0 or a failed CommandResult; a successful one has its data parsed with Json.NET. Where a
 * service model must become a logic model, the method rebuilds the static AutoMapper configuration
 * under MapperLock and maps inside that lock. Exceptions go to App Center Crashes, and most
 * methods also show an error dialog.
 */
using AutoMapper;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using JalneTo.Logic.Commands;
using JalneTo.Logic.Commands.Account;
using JalneTo.Logic.Commands.Autopay;
using JalneTo.Logic.Commands.Payment;
using JalneTo.Logic.Commands.Wallet;
using JalneTo.Logic.Models.Accounts;
using JalneTo.Logic.Models.Autopay;
using JalneTo.Logic.Models.Payment;
using JalneTo.Logic.Models.Wallet;
using JalneTo.Resources;
using JalneTo.Service.Models.Accounts;
using JalneTo.Service.Models.AutoPay;
using JalneTo.Service.Models.Payment;
using JalneTo.Service.Models.Wallet;
using JalneTo.Service.Utility;
using JalneTo.Utility;

namespace JalneTo.Api
{
    /// <summary>
    /// Uses Get, Post, Controller, Dialog and MapperLock, none of which is declared in this class.
    /// Each public method catches exceptions from its own body and returns an empty value instead,
    /// so callers test for null, false, 0 or a failed CommandResult rather than catching.
    /// </summary>
    public class MobileApiRequestExecuter : APIRequestExecuter
    {
        /// <summary>
        /// Set only by the first constructor; the parameterless constructor leaves it null.
        /// </summary>
        Xamarin.Forms.INavigation _navigation;

        /// <summary>
        /// Runs the base constructor first, then keeps the Xamarin.Forms navigation and sets
        /// Controller.
        /// </summary>
        public MobileApiRequestExecuter(Xamarin.Forms.INavigation navigation) : base()
        {
            this._navigation = navigation;
            // Both constructors set this same value, yet every endpoint path below still spells
            // out its own mobile/, wallet/ or SchedulePayment/ prefix.
            Controller = "mobile";
        }

        /// <summary>
        /// For callers with no navigation at hand; _navigation stays null.
        /// </summary>
        public MobileApiRequestExecuter() : base()
        {
            Controller = "mobile";
        }

        /// <summary>
        /// Fetches the billers with an empty parameter list. Like GetAccounts, its catch block only
        /// reports to Crashes and shows no dialog, so a failure reaches the user only as a null
        /// list.
        /// </summary>
        public async System.Threading.Tasks.Task<List<JalneTo.Service.Models.Accounts.Entity>> GetPotentialBillers()
        {
            try
            {
                var parameters = new List<JalneTo.Service.Utility.RequestParameter>();

                var response = await Get("mobile/PotentialBillers", parameters);
                // A reply that arrived but reports failure is shown to the user only when it
                // carries an error object. Either way null comes back, so the caller cannot
                // mistake a failure for a parsed result. Most methods below repeat this branch.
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
                    // The data member is turned back into JSON text with ToString and parsed again
                    // into the target type. Text that does not fit the type throws, and so does a
                    // null data member; both end in the catch block and give null.
                    return JsonConvert.DeserializeObject<System.Collections.Generic.List<JalneTo.Service.Models.Accounts.Entity>>(response.data.ToString());
                }
                return null;
            }
            catch (Exception ex)
            {
                // Only Crashes.TrackError runs here. No dialog is shown, unlike the methods from
                // GetAccountDetails onward.
                Crashes.TrackError(ex);
                return null;
            }
        }


        /// <summary>
        /// Same flow as GetPotentialBillers against mobile/Accounts: null for a failed reply, a
        /// null reply or an exception, with exceptions tracked but not shown.
        /// </summary>
        public async System.Threading.Tasks.Task<List<JalneTo.Service.Models.Accounts.UserAccounts>> GetAccounts()
        {
            try
            {
                var parameters = new List<JalneTo.Service.Utility.RequestParameter>();

                var response = await Get("mobile/Accounts", parameters);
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
                    return JsonConvert.DeserializeObject<System.Collections.Generic.List<JalneTo.Service.Models.Accounts.UserAccounts>>(response.data.ToString());
                }
                return null;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return null;
            }
        }

        /// <summary>
        /// Looks up one e-bill by id, sent as the eBillId parameter. It converts the service
        /// BillingDetails into a BillingDetailsModel through GetBillingDetailsModel, which rebuilds
        /// the mapper configuration for the whole nested graph.
        /// </summary>
        public async System.Threading.Tasks.Task<BillingDetailsModel> GetAccountDetails(AccountDetailsCommand command)
        {
            try
            {
                var parameters = new List<JalneTo.Service.Utility.RequestParameter>();
                parameters.Add(new RequestParameter("eBillId", command.EbillId.ToString()));
                var response = await Get("mobile/GetEbillDetails", parameters);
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
                    var accounts = JsonConvert.DeserializeObject<JalneTo.Service.Models.Accounts.BillingDetails>(response.data.ToString());
                    // The deserialized service object is handed to GetBillingDetailsModel, which
                    // takes MapperLock itself, so no lock is taken here.
                    return GetBillingDetailsModel(accounts);
                }
                return null;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                // From here on, catch blocks also show the generic error dialog with
                // ex.ToString(), the exception type, message and stack trace, as its detail text.
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Searches for an account by number, entity, bill type and last or business name.
        /// AddNewAccount builds the same four fields from the LocateAccountCommand it carries.
        /// </summary>
        public async System.Threading.Tasks.Task<LocateAccountModel> LocateAccount(LocateAccountCommand command)
        {
            try
            {
                var addAccount = new JalneTo.Service.Models.Accounts.AddAccount();
                addAccount.AccountNumber = command.AccountNumber;
                addAccount.EntityId = command.EntityId;
                // A missing BillType is sent as ConfId 0 instead of throwing on the null.
                addAccount.ConfId = command.BillType != null ? command.BillType.Id : 0;
                addAccount.LastOrBusinessName = command.BusinessName;
                var response = await Post("mobile/LocateAccount", addAccount);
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
                    // When the data text starts with "{{", the first and last characters are cut
                    // off before parsing, so a text of {{...}} becomes {...}. Any other text is
                    // parsed as it is. Only the start is checked; the last character is dropped
                    // whatever it is.
                    var data = response.data.ToString().StartsWith("{{") ? response.data.ToString().Substring(1, response.data.ToString().Length - 2) : response.data.ToString();
                    var locateAccount = JsonConvert.DeserializeObject<JalneTo.Service.Models.Accounts.LocateAccount>(data);
                    // Reset, Initialize and Map run as one unit under MapperLock. Without the
                    // lock, another call in this class could reset the static configuration
                    // between this Initialize and this Map, and the Map would run against missing
                    // or different maps.
                    lock (MapperLock)
                    {
                        // Reset discards every map registered by earlier calls. Each Initialize
                        // block must therefore list every type pair its own Map call needs, nested
                        // pairs included; a pair left out here is not available from an earlier
                        // call.
                        Mapper.Reset();
                        Mapper.Initialize(cfg =>
                        {
                            cfg.CreateMap<JalneTo.Service.Models.Accounts.LocateAccount, JalneTo.Logic.Models.Accounts.LocateAccountModel>();
                            cfg.CreateMap<JalneTo.Service.Models.Accounts.AccountDetails, JalneTo.Logic.Models.Accounts.AccountDetailsModel>();
                        });
                        return Mapper.Map<JalneTo.Logic.Models.Accounts.LocateAccountModel>(locateAccount);
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Adds the located account. It copies the locate fields plus PaperLess, TakeOver and
        /// AmountDue, and returns true once a successful reply's data parses as AddAccountResponse.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> AddNewAccount(AddAccountCommand command)
        {
            try
            {
                var addAccount = new JalneTo.Service.Models.Accounts.AddAccount();
                addAccount.AccountNumber = command.LocateAccountCommand.AccountNumber;
                addAccount.EntityId = command.LocateAccountCommand.EntityId;
                addAccount.ConfId = command.LocateAccountCommand.BillType != null ? command.LocateAccountCommand.BillType.Id : 0;
                addAccount.LastOrBusinessName = command.LocateAccountCommand.BusinessName;
                addAccount.PaperLess = command.PaperLess;
                addAccount.TakeOver = command.TakeOver;
                addAccount.AmountDue = command.AmountDue;
                var response = await Post("mobile/Accounts", addAccount);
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
                    // The parsed AddAccountResponse is not passed back, but parsing still decides
                    // the result: data that cannot be read as that type throws, and the catch
                    // block returns false.
                    var addAccountResponse = JsonConvert.DeserializeObject<JalneTo.Service.Models.Accounts.AddAccountResponse>(response.data.ToString());
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Adds an account by e-bill id and service address rather than by account number and
        /// entity. Like AddNewAccount, it returns true only after the reply data parses as
        /// AddAccountResponse.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> AddAccountWithPayers(AccountsWithPayersCommand command)
        {
            try
            {
                var accountsWithPayers = new JalneTo.Service.Models.Accounts.AccountsWithPayers();
                // Convert.ToDecimal produces the decimal the request carries. A value it cannot
                // convert throws, and the method returns false from the catch block.
                accountsWithPayers.AmountDue = Convert.ToDecimal(command.AmountDue);
                accountsWithPayers.EbillId = command.EbillId;
                accountsWithPayers.Paperless = command.PaperLess;
                accountsWithPayers.ServiceAddress = command.ServiceAddress;
                accountsWithPayers.TakeOver = command.TakeOver;
                var response = await Post("mobile/AccountsWithPayers", accountsWithPayers);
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
                    var addAccountResponse = JsonConvert.DeserializeObject<JalneTo.Service.Models.Accounts.AddAccountResponse>(response.data.ToString());
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Removes an account by id. Success is decided by the reply's success flag alone; the
        /// reply data is never read.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> RemoveAccount(RemoveAccountCommand command)
        {
            try
            {
                var requestParameters = new List<JalneTo.Service.Utility.RequestParameter>();
                requestParameters.Add(new RequestParameter("accountId", command.AccountId.ToString()));
                // Post takes a null body here and passes the id as a request parameter.
                // RemoveAccount, EnableAutopay, DisableAutopay and ProcessSchedulePayment use this
                // three-argument form.
                var response = await Post("mobile/RemoveAccount", null, requestParameters);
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
                Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// One endpoint turns paperless both on and off; the direction is the Paperless value
        /// copied from the command.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> EnableDisablePaperless(EnablePaperlessCommand command)
        {
            try
            {
                var request = new JalneTo.Service.Models.Accounts.EnablePaperless();
                request.AccountId = command.AccountId;
                request.Paperless = command.Paperless;
                var response = await Post("mobile/EnableDisablePaperless", request);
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
                Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Posts the same AccountTakeOver body to the same endpoint as AccountTakeOver further
        /// down. The only difference is that this one parses the reply data as a plain object
        /// first, so data that is not valid JSON gives false here but true there.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> CreateAccountTakeOver(AccountTakeOverCommand command)
        {
            try
            {
                var accountTakeOver = new AccountTakeOver();
                accountTakeOver.AccountNumber = command.AccountNumber;
                accountTakeOver.ConfId = command.ConfId;
                accountTakeOver.EntityId = command.EntityId;
                accountTakeOver.PrimaryWalletId = command.PrimaryWalletId;
                var response = await Post("mobile/AccountTakeOver", accountTakeOver);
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
                    var addAccountResponse = JsonConvert.DeserializeObject<object>(response.data.ToString());
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return false;
            }
        }

        #region ApplePay
        /// <summary>
        /// Posts the ApplePayRequest as it is, with no field copying. Returns the parsed
        /// AddPaymentMethodResponse, or null when the call fails.
        /// </summary>
        public async System.Threading.Tasks.Task<AddPaymentMethodResponse> ApplePayAddWallet(ApplePayRequest command)
        {
            try
            {
                var response = await Post("wallet/AddApplePayWallet", command);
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
                    return JsonConvert.DeserializeObject<AddPaymentMethodResponse>(response.data.ToString());
                }
                return null;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return null;
            }
        }
        #endregion

        #region Google
        /// <summary>
        /// Wraps the token string in a GooglePayTokenRequest, as its google_pay_token member,
        /// before posting it to the wallet endpoint.
        /// </summary>
        public async System.Threading.Tasks.Task<GooglePayResponse> GooglePayAddWallet(string token)
        {
            try
            {
                var requestParameters = new GooglePayTokenRequest();
                requestParameters.google_pay_token = token;
                var response = await Post("wallet/AddGooglePayWallet", requestParameters);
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
                    return JsonConvert.DeserializeObject<GooglePayResponse>(response.data.ToString());
                }
                return null;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return null;
            }
        }
        #endregion

        #region Autopay

        /// <summary>
        /// Returns a CommandResult instead of a bool, so the caller sees the server's errorCode and
        /// message on failure. A null reply returns null rather than a CommandResult, so callers
        /// must test for that as well.
        /// </summary>
        public async System.Threading.Tasks.Task<CommandResult> EnableAutopay(EnableAutopayCommand command)
        {
            try
            {
                var requestParameters = new List<JalneTo.Service.Utility.RequestParameter>();
                // An autopay id with no value is sent as an empty string instead of leaving the
                // parameter out. An id of 42 goes out as "42".
                requestParameters.Add(new RequestParameter("autopayId", command.AutopayId.HasValue ? command.AutopayId.ToString() : string.Empty));
                var response = await Post("mobile/EnableAutopay", null, requestParameters);
                if (response != null && !response.success)
                {
                    if (response.error != null)
                    {
                        await ShowError(response);
                    }

                    // The failed result carries the server's errorCode and message with Status
                    // false, so the caller can react to the specific code after any dialog has
                    // closed.
                    return new CommandResult
                    {
                        ErrorCode = response.error.errorCode,
                        Error = response.error.message,
                        Status = false
                    };
                }
                if (response != null)
                {
                    // The data is parsed untyped and handed back in Data. ErrorCode 0 with an
                    // empty Error and Status true marks success.
                    var saveAutopayResponse = JsonConvert.DeserializeObject<object>(response.data.ToString());
                    return new CommandResult
                    {
                        ErrorCode = 0,
                        Error = string.Empty,
                        Status = true,
                        Data = saveAutopayResponse
                    };
                }
                return null;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                // An exception becomes a failed CommandResult with code 500 and the generic
                // message. Every path except a null reply therefore yields a result object.
                return new CommandResult
                {
                    ErrorCode = 500,
                    Error = Strings.ErrorMessageOopsSomethingWentWrong,
                    Status = false
                };
            }
        }

        /// <summary>
        /// Lists autopays with no parameters and returns the service AutopayListing objects
        /// directly, without mapping.
        /// </summary>
        public async System.Threading.Tasks.Task<List<AutopayListing>> GetAutopays()
        {
            try
            {
                var parameters = new List<JalneTo.Service.Utility.RequestParameter>();

                var response = await Get("mobile/ListAutopays", parameters);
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
                    return JsonConvert.DeserializeObject<System.Collections.Generic.List<JalneTo.Service.Models.AutoPay.AutopayListing>>(response.data.ToString());
                }

                return null;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Sends account, conf id, entity, wallet and PayBeforeDays, then maps the reply onto
        /// ActivateAutopayResponseModel under MapperLock.
        /// </summary>
        public async System.Threading.Tasks.Task<ActivateAutopayResponseModel> ActivateAutopay(ActivateAutopayCommand command)
        {
            try
            {
                var request = new ActivateAutopay();
                request.AccountNumber = command.AccountNumber;
                request.ConfId = command.ConfId;
                request.EntityId = command.EntityId;
                request.PayBeforeDays = command.PayBeforeDays;
                request.WalletId = command.WalletId;
                var response = await Post("mobile/ActivateAutopay", request);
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
                    // The reply is parsed into the service type first; only that object goes
                    // through the mapper.
                    var activateAutopayResponse = JsonConvert.DeserializeObject<ActivateAutopayResponse>(response.data.ToString());
                    lock (MapperLock)
                    {
                        Mapper.Reset();
                        Mapper.Initialize(cfg =>
                        {
                            cfg.CreateMap<ActivateAutopayResponse, ActivateAutopayResponseModel>();
                        });
                        return Mapper.Map<ActivateAutopayResponseModel>(activateAutopayResponse);
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Creates or edits an autopay from one command: whether AutopayId has a value picks the
        /// endpoint. The reply is mapped with fee disclosures renamed for the logic layer.
        /// </summary>
        public async System.Threading.Tasks.Task<SaveAutopayResponseModel> SaveAutopay(SaveAutopayCommand command)
        {
            try
            {
                var request = new AutopayModel();
                request.AccountNumber = command.AccountNumber;
                request.ConfId = command.ConfId;
                request.DayOfMonth = command.DayOfMonth;
                request.DaysBeforeDueDate = command.DaysBeforeDueDate;
                request.Email = command.Email;
                request.Email2 = command.Email2;
                request.EntityId = command.EntityId;
                request.MaxPayAmount = string.IsNullOrWhiteSpace(command.MaxPayAmount) ? 0 : Convert.ToDouble(command.MaxPayAmount);
                request.NotifyDisable = command.NotifyDisable;
                request.NotifyEnable = command.NotifyEnable;
                request.NotifyPayment = command.NotifyPayment;
                request.NotifyPaymentError = command.NotifyPaymentError;
                request.NotifySchedule = command.NotifySchedule;
                request.PayAmount = string.IsNullOrWhiteSpace(command.PayAmount) ? 0 : Convert.ToDouble(command.PayAmount);
                request.PrimaryWalletId = command.PrimaryWalletId;
                request.RunPeriod = command.RunPeriod;
                request.SecondaryWalletId = command.SecondaryWalletId;
                request.End_Date = command.EndAutoPayDate;
                // Every save, add or edit, sends Active as true.
                request.Active = true;
                ApiResponse response;
                // With no AutopayId, a new autopay is added through AddAutopay. With an id, the
                // same body, now also carrying that id, goes to EditAutopay.
                if (!command.AutopayId.HasValue)
                    response = await Post("mobile/AddAutopay", request);
                else
                {
                    request.AutopayId = command.AutopayId;
                    response = await Post("mobile/EditAutopay", request);
                }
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
                    var saveAutopayResponse = JsonConvert.DeserializeObject<SaveAutopayResponse>(response.data.ToString());
                    lock (MapperLock)
                    {
                        Mapper.Reset();
                        Mapper.Initialize(cfg =>
                        {
                            cfg.CreateMap<SaveAutopayResponse, SaveAutopayResponseModel>();
                            // FeeDisclosure.IsXbpFee is mapped onto FeeModel.IsLanbevikFee
                            // explicitly because the names differ. AutoMapper matches the
                            // remaining members by name.
                            cfg.CreateMap<FeeDisclosure, FeeModel>().ForMember(d => d.IsLanbevikFee, o => o.MapFrom(s => s.IsXbpFee));
                        });
                        return Mapper.Map<SaveAutopayResponseModel>(saveAutopayResponse);
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return null;
            }
        }


        /// <summary>
        /// Fetches one autopay by id and maps it, together with both wallets, billing info, address
        /// and fee disclosures, onto GetAutoPayResponseModel.
        /// </summary>
        public async System.Threading.Tasks.Task<GetAutoPayResponseModel> GetAutopayById(GetAutopayByIdCommand command)
        {
            try
            {
                var parameters = new List<JalneTo.Service.Utility.RequestParameter>();
                parameters.Add(new RequestParameter("autopayId", command.AutopayId.ToString()));
                var response = await Get("mobile/GetAutopay", parameters);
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
                    var getAutoPayResponse = JsonConvert.DeserializeObject<GetAutoPayResponse>(response.data.ToString());
                    lock (MapperLock)
                    {
                        Mapper.Reset();
                        Mapper.Initialize(cfg =>
                        {
                            cfg.CreateMap<GetAutoPayResponse, GetAutoPayResponseModel>();
                            cfg.CreateMap<PrimaryWallet, PrimaryWalletModel>();
                            cfg.CreateMap<SecondaryWallet, SecondaryWalletModel>();
                            // The nested pairs use full namespaces to say exactly which service
                            // type maps onto which logic model. Both Service and Logic namespaces
                            // are imported, and Service has more than one FullAddress.
                            cfg.CreateMap<JalneTo.Service.Models.Wallet.BillingInfo, JalneTo.Logic.Models.Wallet.BillingInfoModel>();
                            cfg.CreateMap<JalneTo.Service.Models.Accounts.FullAddress, JalneTo.Logic.Models.Accounts.FullAddressModel>();
                            cfg.CreateMap<JalneTo.Service.Models.Payment.FeeDisclosure, JalneTo.Logic.Models.Payment.FeeModel>().ForMember(d => d.IsLanbevikFee, o => o.MapFrom(s => s.IsXbpFee));
                        });
                        // Map runs before the lock is released, so the returned model is built
                        // with exactly the maps registered just above.
                        return Mapper.Map<GetAutoPayResponseModel>(getAutoPayResponse);
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Moves an autopay to NewDate and maps the reply onto RescheduleAutopayResponseModel under
        /// MapperLock.
        /// </summary>
        public async System.Threading.Tasks.Task<RescheduleAutopayResponseModel> RescheduleAutopay(RescheduleAutopayCommand command)
        {
            try
            {
                var request = new RescheduleAutopay();
                request.AutopayId = command.AutopayId;
                request.NewDate = command.NewDate;
                var response = await Post("mobile/RescheduleAutopay", request);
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
                    var rescheduleAutopayResponse = JsonConvert.DeserializeObject<RescheduleAutopayResponse>(response.data.ToString());
                    lock (MapperLock)
                    {
                        Mapper.Reset();
                        Mapper.Initialize(cfg =>
                        {
                            cfg.CreateMap<RescheduleAutopayResponse, RescheduleAutopayResponseModel>();
                        });
                        return Mapper.Map<RescheduleAutopayResponseModel>(rescheduleAutopayResponse);
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Disables an autopay by id, sent as a request parameter with no body. As in
        /// RemoveAccount, the reply data is ignored and a successful reply alone yields true.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> DisableAutopay(DisableAutopayCommand command)
        {
            try
            {
                var parameters = new List<JalneTo.Service.Utility.RequestParameter>();
                parameters.Add(new RequestParameter("autopayId", command.AutopayId.ToString()));

                var response = await Post("mobile/DisableAutopay", null, parameters);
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
                Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Takes over an account for the given primary wallet. It posts the same body as
        /// CreateAccountTakeOver but skips parsing the reply, so any successful reply gives true.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> AccountTakeOver(AccountTakeOverCommand command)
        {
            try
            {

                var accountTakeOver = new AccountTakeOver();
                accountTakeOver.AccountNumber = command.AccountNumber;
                accountTakeOver.ConfId = command.ConfId;
                accountTakeOver.EntityId = command.EntityId;
                accountTakeOver.PrimaryWalletId = command.PrimaryWalletId;
                var response = await Post("mobile/AccountTakeOver", accountTakeOver);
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
                Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return false;
            }
        }


        /// <summary>
        /// Requests the autopay terms. GetTermsAndConditions further down posts the same request
        /// model to the same endpoint, with Type set to the payment-terms string instead.
        /// </summary>
        public async System.Threading.Tasks.Task<GetTermsAndConditionsResponse> GetAutoPayTermsAndConditions(GetAutoPayTermsAndConditionsCommand command)
        {
            try
            {
                var request = new GetTermsAndCondtionRequestModel();
                request.Account_Num = command.Account_Number;
                request.Conf_Id = command.Conf_Id;
                request.Entity_Id = command.Entity_Id;
                // Type is the only field that separates this request from the payment-terms one;
                // its value comes from the Strings resources.
                request.Type = Strings.TermsTypeautopay;
                var response = await Post("mobile/GetTermsAndConditions", request);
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
                    return JsonConvert.DeserializeObject<GetTermsAndConditionsResponse>(response.data.ToString());
                }
                return null;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return null;
            }
        }

        #endregion

        #region Wallet

        /// <summary>
        /// Lists the user's wallets and returns the service models without mapping. Like the
        /// payment-method calls below, it uses a wallet/ path rather than mobile/.
        /// </summary>
        public async System.Threading.Tasks.Task<List<GetWalletListResponse>> GetPaymentMethods()
        {
            try
            {
                var parameters = new List<JalneTo.Service.Utility.RequestParameter>();

                var response = await Get("wallet/GetList", parameters);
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
                    return JsonConvert.DeserializeObject<List<JalneTo.Service.Models.Wallet.GetWalletListResponse>>(response.data.ToString());
                }
                return null;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// One request model serves both cards and bank accounts. Card fields and bank fields are
        /// all copied, and MethodType is sent as Type alongside them. Returns true on any
        /// successful reply without reading its data.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> AddPaymentMethod(AddPaymentMethodCommand command)
        {
            try
            {
                var request = new JalneTo.Service.Models.Wallet.PaymentMethod();
                request.CardholderName = command.NameOnCard;
                request.CardNumber = command.CardNumber;
                request.ExpMonth = string.IsNullOrWhiteSpace(command.CardExpirationMonth) ? 0 : Convert.ToInt32(command.CardExpirationMonth);
                // A two-digit year gets "20" in front, so "27" becomes 2027. A blank month or year
                // is sent as 0. Text that Convert.ToInt32 cannot parse throws, and the method
                // returns false from the catch block.
                request.ExpYear = string.IsNullOrWhiteSpace(command.CardExpirationYear) ? 0 : Convert.ToInt32("20" + command.CardExpirationYear);

                request.BillingInfo = new JalneTo.Service.Models.Wallet.BillingInfo();
                request.BillingInfo.FirstName = command.FirstName;
                request.BillingInfo.LastName = command.LastName;
                request.BillingInfo.BusinessName = command.BankName;
                request.BillingInfo.Address = new JalneTo.Service.Models.Wallet.FullAddress();
                request.BillingInfo.Address.Address = command.Address;
                request.BillingInfo.Address.City = command.City;
                request.BillingInfo.Address.State = command.State;
                request.BillingInfo.Address.Zip = command.ZipCode;
                request.BillingInfo.Phone = command.Phone;
                request.BillingInfo.Email = command.Email;
                request.Type = command.MethodType;
                request.Business = command.Business;
                request.AccountType = command.AccountType;
                request.AccountNumber = command.AccountNumber;
                request.RoutingNumber = command.RoutingNumber;
                request.CVV = command.CardSecurityCode;
                // An EntityId of 0 is sent as null, so 0 never goes out as an entity id.
                if (command.EntityId == 0)
                    request.EntityId = null;
                else
                    request.EntityId = command.EntityId;

                // Must run after the BillingInfo above is built. When the address is not the
                // default one, it replaces that BillingInfo with one carrying the same fields
                // except BusinessName. The bank name set above therefore survives only when the
                // default address is used.
                BindBillingAddress(request, command);

                var response = await Post("wallet/AddWallet", request);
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
                Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Edits a wallet and returns the WalletId from the reply, or 0 on every failure path, so
        /// callers test for 0 rather than for false.
        /// </summary>
        public async System.Threading.Tasks.Task<long> UpdatePaymentMethod(UpdatePaymentMethodCommand command)
        {
            try
            {
                var request = new JalneTo.Service.Models.Wallet.PaymentMethod();
                request.WalletId = command.WalletId;
                // EntityId is always sent as null on an edit. AddPaymentMethod, by contrast, sends
                // the command's id whenever it is not 0.
                request.EntityId = null;
                request.CardholderName = command.NameOnCard;
                // A blank or whitespace card number is sent as null instead of as empty text.
                request.CardNumber = (string.IsNullOrWhiteSpace(command.CardNumber)) ? null : command.CardNumber;
                request.ExpMonth = string.IsNullOrWhiteSpace(command.CardExpirationMonth) ? 0 : Convert.ToInt32(command.CardExpirationMonth);
                request.ExpYear = string.IsNullOrWhiteSpace(command.CardExpirationYear) ? 0 : Convert.ToInt32("20" + command.CardExpirationYear);

                request.BillingInfo = new JalneTo.Service.Models.Wallet.BillingInfo();
                request.BillingInfo.FirstName = command.FirstName;
                request.BillingInfo.LastName = command.LastName;
                request.BillingInfo.BusinessName = command.BusinessName;
                request.BillingInfo.Address = new JalneTo.Service.Models.Wallet.FullAddress();
                request.BillingInfo.Address.State = command.State;
                request.BillingInfo.Address.City = command.City;
                request.BillingInfo.Address.Zip = command.ZipCode;
                request.BillingInfo.Address.Address = command.Address;
                request.BillingInfo.Phone = command.Phone;
                request.BillingInfo.Email = command.Email;
                request.Type = command.MethodType;
                request.Business = command.Business;
                request.AccountType = command.AccountType;
                // An account number containing "****" is sent as null instead of the masked text.
                // A null AccountNumber throws on Contains, and the method returns 0 from the catch
                // block.
                request.AccountNumber = (command.AccountNumber.Contains("****")) ? null : command.AccountNumber;
                request.RoutingNumber = command.RoutingNumber;
                request.CVV = command.CardSecurityCode;

                // The same replacement as BindBillingAddress, written inline. When the address is
                // not the default one, BillingInfo is rebuilt without BusinessName; otherwise the
                // object built above, BusinessName included, is sent.
                if (!command.IsDefaultBillingAddress)
                {
                    request.BillingInfo = new JalneTo.Service.Models.Wallet.BillingInfo();
                    request.BillingInfo.FirstName = command.FirstName;
                    request.BillingInfo.LastName = command.LastName;
                    request.BillingInfo.Address = new JalneTo.Service.Models.Wallet.FullAddress();
                    request.BillingInfo.Address.Address = command.Address;
                    request.BillingInfo.Address.Zip = command.ZipCode;
                    request.BillingInfo.Address.City = command.City;
                    request.BillingInfo.Address.State = command.State;
                    request.BillingInfo.Phone = command.Phone;
                    request.BillingInfo.Email = command.Email;
                }

                var response = await Post("wallet/EditWallet", request);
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
                    var rescheduleAutopayResponse = JsonConvert.DeserializeObject<AddPaymentMethodResponse>(response.data.ToString());
                    // The reply is read as AddPaymentMethodResponse only to take its WalletId.
                    return rescheduleAutopayResponse.WalletId;
                }
                return 0;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// Removes a wallet and can name another wallet to take its place. Returns true on any
        /// successful reply.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> DeletePaymentMethod(DeletePaymentMethodCommand command)
        {
            try
            {
                var request = new WalletModel();
                request.WalletId = command.WalletId;
                // A ReplaceWithWalletId of 0 is sent as null, so 0 on the command stands for no
                // replacement on the request.
                if (command.ReplaceWithWalletId == 0)
                    request.ReplaceWithWalletId = null;
                else
                    request.ReplaceWithWalletId = command.ReplaceWithWalletId;

                var response = await Post("wallet/RemoveWallet", request);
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
                Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Looks up a bank name from a routing number and returns the service response without
        /// mapping.
        /// </summary>
        public async System.Threading.Tasks.Task<GetBankNameByRoutingNumberResponse> GetBankNameByRoutingNumber(GetBankNameByRoutingNumberCommand command)
        {
            try
            {
                // RoutingNumber goes out as text via ToString; a value of 123456789 is sent as
                // "123456789".
                var requestParameters = new List<RequestParameter>() { new RequestParameter("routingNumber", command.RoutingNumber.ToString()) };
                var response = await Get("wallet/GetBankName",requestParameters);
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
                    return JsonConvert.DeserializeObject<GetBankNameByRoutingNumberResponse>(response.data.ToString());
                }
                return null;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Unlike most reads here, it also checks that data is not null. An empty successful reply
        /// therefore returns null quietly, instead of throwing into the catch block and showing the
        /// error dialog.
        /// </summary>
        public async System.Threading.Tasks.Task<BillingInfo> GetDefaultBilling()
        {
            try
            {
                var requestParameters = new List<RequestParameter> { };
                var response = await Get("wallet/GetDefaultBilling", requestParameters);
                if (response != null && !response.success)
                {
                    if (response.error != null)
                    {
                        await ShowError(response);
                    }
                    return null;
                }
                if (response != null && response.data != null)
                {
                    return JsonConvert.DeserializeObject<BillingInfo>(response.data.ToString());
                }
                return null;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Fetches one wallet by the id string exactly as given. Like GetDefaultBilling, it returns
        /// null without a dialog when the reply data is null.
        /// </summary>
        public async System.Threading.Tasks.Task<GetWalletresponse> GetWallet(string walletID)
        {
            try
            {
                var requestParameters = new List<RequestParameter> { new RequestParameter("walletId", walletID) };
                var response = await Get("wallet/GetWallet", requestParameters);
                if (response != null && !response.success)
                {
                    if (response.error != null)
                    {
                        await ShowError(response);
                    }
                    return null;
                }
                if (response != null && response.data != null)
                {
                    return JsonConvert.DeserializeObject<GetWalletresponse>(response.data.ToString());
                }
                return null;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Asks which wallets can pay one account. Only tempAccounts is posted, and its list always
        /// holds exactly one entry.
        /// </summary>
        public async System.Threading.Tasks.Task<GetAvailableWalletResponse> GetAvailableWallets(PayMethodsByAccountRequestModel payMethodsByAccountRequestModel)
        {
            try
            {
                AccountsList tempAccounts = new AccountsList();
                PayMethodsByAccount walletsRequest = new PayMethodsByAccount();
                walletsRequest.AccountNumber = payMethodsByAccountRequestModel.AccountNumber;
                // ConfId and EntityId are sent as strings, so 3 and 17 go out as "3" and "17".
                walletsRequest.ConfId = payMethodsByAccountRequestModel.ConfId.ToString();
                walletsRequest.EntityId = payMethodsByAccountRequestModel.EntityId.ToString();
                tempAccounts.accounts = new List<PayMethodsByAccount>();
                tempAccounts.accounts.Add(walletsRequest);
                var parameters = new List<JalneTo.Service.Utility.RequestParameter>();

                var response = await Post("wallet/GetAvailableWallets", tempAccounts);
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
                    return JsonConvert.DeserializeObject<GetAvailableWalletResponse>(response.data.ToString());
                }
                return null;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return null;
            }
        }

        #endregion

        #region Payments

        /// <summary>
        /// Starts a payment for one account, given by number, conf id and entity. The reply maps
        /// onto BuildCartResponseModel with fee disclosures renamed as in SaveAutopay.
        /// </summary>
        public async System.Threading.Tasks.Task<BuildCartResponseModel> BuildCart(BuildCartCommand command)
        {
            try
            {
                var buildCart = new BuildCart();
                buildCart.AccountNumber = command.AccountNumber;
                buildCart.ConfId = command.ConfId;
                buildCart.EntityId = command.EntityId;
                var response = await Post("mobile/BuildCart", buildCart);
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
                    var apiResponse = JsonConvert.DeserializeObject<BuildCartResponse>(response.data.ToString());

                    lock (MapperLock)
                    {
                        Mapper.Reset();
                        Mapper.Initialize(cfg =>
                        {
                            cfg.CreateMap<BuildCartResponse, BuildCartResponseModel>();
                            cfg.CreateMap<FeeDisclosure, FeeModel>().ForMember(d => d.IsLanbevikFee, o => o.MapFrom(s => s.IsXbpFee));
                        });

                        return Mapper.Map<BuildCartResponseModel>(apiResponse);
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Confirms an amount and wallet for the account and maps the reply, with its billing info,
        /// fees and disclaimers, onto ConfirmCartResponseModel.
        /// </summary>
        public async System.Threading.Tasks.Task<ConfirmCartResponseModel> ConfirmCart(ConfirmCartCommand command)
        {
            try
            {
                var confirmCart = new ConfirmCart();
                confirmCart.AccountNumber = command.AccountNumber;
                confirmCart.Amount = command.Amount;
                confirmCart.ConfId = command.ConfId;
                confirmCart.EntityId = command.EntityId;
                confirmCart.WalletId = command.WalletId;
                var response = await Post("mobile/ConfirmCart", confirmCart);
                if (response != null && !response.success)
                {

                    // The server message is shown directly instead of through ShowError, so here
                    // it appears even for error code 1, which ShowError does not show.
                    if (response.error != null)
                        await Dialog.ShowInformationDialog(response.error.message);
                    return null;
                }
                if (response != null)
                {
                    var apiResponse = JsonConvert.DeserializeObject<ConfirmCartResponse>(response.data.ToString());
                    lock (MapperLock)
                    {
                        Mapper.Reset();
                        Mapper.Initialize(cfg =>
                        {
                            // PaymentMethod stays unmapped (nothing reads it): on .NET 7+ AutoMapper 8
                            // throws while matching CardDetails against the IList<Card> "Card".
                            cfg.CreateMap<ConfirmCartResponse, ConfirmCartResponseModel>().ForMember(d => d.PaymentMethod, o => o.Ignore());
                            // BillingInfo maps onto itself, so members of that type are copied as
                            // BillingInfo objects rather than converted into a logic model.
                            cfg.CreateMap<BillingInfo, BillingInfo>();
                            cfg.CreateMap<JalneTo.Service.Models.Wallet.FullAddress, JalneTo.Logic.Models.Accounts.FullAddressModel>();
                            cfg.CreateMap<JalneTo.Service.Models.Payment.ConfirmCartBillingInfo, ConfirmCartBillingInfoModel>();
                            cfg.CreateMap<FeeDisclosure, FeeModel>().ForMember(d => d.IsLanbevikFee, o => o.MapFrom(s => s.IsXbpFee));
                            cfg.CreateMap<Disclaimer, DisclaimerModel>();

                        });

                        return Mapper.Map<ConfirmCartResponseModel>(apiResponse);
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Submits the payment with amount, total, wallet and scheduled date. Reports the outcome
        /// as a CommandResult whose Data holds the mapped CheckoutCartResponseModel on success.
        /// </summary>
        public async System.Threading.Tasks.Task<CommandResult> CheckoutCart(CheckoutCartCommand command)
        {
            try
            {
                var checkoutCart = new CheckoutCart();
                checkoutCart.AccountNumber = command.AccountNumber;
                checkoutCart.Amount = command.Amount;
                checkoutCart.ConfId = command.ConfId;
                checkoutCart.EntityId = command.EntityId;
                checkoutCart.TotalAmount = command.TotalAmount;
                checkoutCart.WalletId = command.WalletId;
                checkoutCart.Scheduled_Date = command.Scheduled_Date;
                var response = await Post("mobile/CheckoutCart", checkoutCart);
                if (response != null && !response.success)
                {

                    // The message is shown directly, as in ConfirmCart, so error code 1 is not
                    // filtered out here either.
                    if (response.error != null) await Dialog.ShowInformationDialog(response.error.message);
                    // The failure carries the server's code and message with Status false, so the
                    // caller can branch on ErrorCode.
                    return new CommandResult { Error = response.error.message, ErrorCode = response.error.errorCode, Status = false };
                }
                // Only a non-null reply whose success flag is true reaches this block; the branch
                // above took every unsuccessful one.
                if (response != null && response.success)
                {
                    var apiResponse = JsonConvert.DeserializeObject<CheckoutCartResponse>(response.data.ToString());
                    lock (MapperLock)
                    {
                        Mapper.Reset();
                        Mapper.Initialize(cfg =>
                        {
                            // The fee total is renamed from XBPFee to LANBEVIKFee on its way to
                            // the model. Nested fee disclosures get the same IsXbpFee rename used
                            // elsewhere.
                            cfg.CreateMap<CheckoutCartResponse, CheckoutCartResponseModel>().ForMember(d => d.LANBEVIKFee, o => o.MapFrom(s => s.XBPFee));
                            cfg.CreateMap<CheckoutPaymentMethod, CheckoutPaymentMethodModel>();
                            cfg.CreateMap<JalneTo.Service.Models.Wallet.BillingInfo, JalneTo.Logic.Models.Wallet.BillingInfoModel>();
                            cfg.CreateMap<JalneTo.Service.Models.Wallet.FullAddress, JalneTo.Logic.Models.Accounts.FullAddressModel>();
                            cfg.CreateMap<FeeDisclosure, FeeModel>().ForMember(d => d.IsLanbevikFee, o => o.MapFrom(s => s.IsXbpFee));
                        });

                        // The map is built inside the CommandResult initializer, so it still runs
                        // under MapperLock.
                        return new CommandResult { Error = string.Empty, ErrorCode = 0, Status = true, Data = Mapper.Map<CheckoutCartResponseModel>(apiResponse) };
                    }
                }
                return new CommandResult { Error = response.error.message, ErrorCode = response.error.errorCode, Status = false };
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                // An exception becomes a failed CommandResult with code 500 and the generic
                // message, after the dialog has closed.
                return new CommandResult { Error = Strings.ErrorMessageOopsSomethingWentWrong, ErrorCode = 500, Status = false };
            }
        }

        /// <summary>
        /// Schedules a payment for OrderDate. In the reply's transaction items, XbpFeeConf is
        /// renamed to LanbevikFeeConf on the way to the model.
        /// </summary>
        public async System.Threading.Tasks.Task<SchedulePaymentResponseModel> SchedulePayment(SchedulePaymentCommand command)
        {
            try
            {
                var schedulePayment = new SchedulePayment();
                schedulePayment.AccountNumber = command.AccountNumber;
                schedulePayment.Amount = command.Amount;
                schedulePayment.ConfId = command.ConfId;
                schedulePayment.EntityId = command.EntityId;
                schedulePayment.TotalAmount = command.TotalAmount;
                schedulePayment.WalletId = command.WalletId;
                schedulePayment.OrderDate = command.OrderDate;
                var response = await Post("mobile/SchedulePayment", schedulePayment);
                if (response != null && !response.success)
                {
                    // As in ConfirmCart, the server message is shown directly rather than through
                    // ShowError.
                    if (response.error != null) await Dialog.ShowInformationDialog(response.error.message);
                    return null;
                }
                if (response != null)
                {
                    var apiResponse = JsonConvert.DeserializeObject<JalneTo.Service.Models.Payment.SchedulePaymentResponse>(response.data.ToString());
                    lock (MapperLock)
                    {
                        Mapper.Reset();
                        Mapper.Initialize(cfg =>
                        {
                            cfg.CreateMap<JalneTo.Service.Models.Payment.SchedulePaymentResponse, JalneTo.Logic.Models.Payment.SchedulePaymentResponseModel>();
                            cfg.CreateMap<SchedulePaymentTransItems, SchedulePaymentTransItemsModel>().ForMember(d => d.LanbevikFeeConf, o => o.MapFrom(s => s.XbpFeeConf));
                        });
                        return Mapper.Map<SchedulePaymentResponseModel>(apiResponse);
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return null;
            }
        }


        /// <summary>
        /// Payment-terms counterpart of GetAutoPayTermsAndConditions. It reuses the autopay command
        /// type for its three identifiers and returns the reply without mapping.
        /// </summary>
        public async System.Threading.Tasks.Task<GetTermsAndConditionsResponse> GetTermsAndConditions(GetAutoPayTermsAndConditionsCommand command)
        {
            try
            {
                var termsAndCondtionRequest = new GetTermsAndCondtionRequestModel();
                termsAndCondtionRequest.Account_Num = command.Account_Number;
                termsAndCondtionRequest.Conf_Id = command.Conf_Id;
                termsAndCondtionRequest.Entity_Id = command.Entity_Id;
                termsAndCondtionRequest.Type = Strings.TermsTypePayment;
                var response = await Post("mobile/GetTermsAndConditions", termsAndCondtionRequest);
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
                    var apiResponse = JsonConvert.DeserializeObject<GetTermsAndConditionsResponse>(response.data.ToString());

                    return apiResponse;
                }
                return null;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Processes a scheduled payment by confirmation number. The number is sent as the
        /// confirmation_number parameter with no body, on a SchedulePayment/ path rather than
        /// mobile/ or wallet/.
        /// </summary>
        public async System.Threading.Tasks.Task<object> ProcessSchedulePayment(ProcessSchedulePaymentCommand command)
        {
            try
            {
                var parameters = new List<RequestParameter>();

                parameters.Add(new RequestParameter("confirmation_number", command.ConfirmationNumber));

                var response = await Post("SchedulePayment/Process" , null , parameters);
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
                    // Untyped DeserializeObject returns Json.NET's own representation, such as a
                    // JObject for an object or a JArray for an array. That value is handed back as
                    // object for the caller to inspect.
                    var apiResponse = JsonConvert.DeserializeObject(response.data.ToString());

                    return apiResponse;
                }
                return null;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return null;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Converts the whole e-bill detail graph in one Map call. Every nested service type needs
        /// its pair listed below, because Reset clears the maps registered by any earlier call.
        /// </summary>
        private BillingDetailsModel GetBillingDetailsModel(JalneTo.Service.Models.Accounts.BillingDetails billingDetails)
        {
            lock (MapperLock)
            {
                Mapper.Reset();
                Mapper.Initialize(cfg =>
                {
                    cfg.CreateMap<JalneTo.Service.Models.Accounts.BillingDetails, JalneTo.Logic.Models.Accounts.BillingDetailsModel>();
                    cfg.CreateMap<JalneTo.Service.Models.Accounts.BillingDetailsStatementServices, JalneTo.Logic.Models.Accounts.BillingDetailsStatementServicesModel>();
                    cfg.CreateMap<JalneTo.Service.Models.Accounts.BillingDetailsStatementAdjustments, JalneTo.Logic.Models.Accounts.BillingDetailsStatementAdjustmentsModel>();
                    cfg.CreateMap<JalneTo.Service.Models.Accounts.BillingDetailsAllowedPaymentMethod, JalneTo.Logic.Models.Accounts.BillingDetailsAllowedPaymentMethodModel>();
                    cfg.CreateMap<JalneTo.Service.Models.Accounts.BillingDetailsAPMaster, JalneTo.Logic.Models.Accounts.BillingDetailsAPMasterModel>();
                    cfg.CreateMap<JalneTo.Service.Models.Accounts.BillingDetailsAPSchedules, JalneTo.Logic.Models.Accounts.BillingDetailsAPSchedulesModel>();
                    cfg.CreateMap<JalneTo.Service.Models.Accounts.BillingDetailsConfPaymentTypes, JalneTo.Logic.Models.Accounts.BillingDetailsConfPaymentTypesModel>();
                    cfg.CreateMap<JalneTo.Service.Models.Accounts.BillingDetailsCustomizations, JalneTo.Logic.Models.Accounts.BillingDetailsCustomizationsModel>();
                    cfg.CreateMap<JalneTo.Service.Models.Accounts.BillingDetailsGraphConfig, JalneTo.Logic.Models.Accounts.BillingDetailsGraphConfigModel>();
                    cfg.CreateMap<JalneTo.Service.Models.Accounts.BillingDetailsEbills, JalneTo.Logic.Models.Accounts.BillingDetailsEbillsModel>();
                    cfg.CreateMap<JalneTo.Service.Models.Accounts.BillingDetailsEntity, JalneTo.Logic.Models.Accounts.BillingDetailsEntityModel>();
                    cfg.CreateMap<JalneTo.Service.Models.Accounts.BillType, JalneTo.Logic.Models.Accounts.BillTypeModel>();
                    cfg.CreateMap<JalneTo.Service.Models.Accounts.BillingDetailsLinkedAccount, JalneTo.Logic.Models.Accounts.BillingDetailsLinkedAccountModel>();
                    cfg.CreateMap<JalneTo.Service.Models.Accounts.AccountDetailMeterReading, JalneTo.Logic.Models.Accounts.AccountDetailMeterReadingModel>();
                    cfg.CreateMap<JalneTo.Service.Models.Accounts.BillingDetailsTransactions, JalneTo.Logic.Models.Accounts.BillingDetailsTransactionsModel>();
                    cfg.CreateMap<JalneTo.Service.Models.Accounts.BillingDetailsKeyValue, JalneTo.Logic.Models.Accounts.BillingDetailsKeyValueModel>();
                    cfg.CreateMap<JalneTo.Service.Models.Accounts.StatementMessage, JalneTo.Logic.Models.Accounts.StatementMessageModel>();
                    cfg.CreateMap<JalneTo.Service.Models.Accounts.BillingDetailsBillAddress, JalneTo.Logic.Models.Accounts.BillingDetailsBillAddressModel>();
                    cfg.CreateMap<JalneTo.Service.Models.Accounts.BillingDetailsServiceAddress, JalneTo.Logic.Models.Accounts.BillingDetailsServiceAddressModel>();
                    cfg.CreateMap<JalneTo.Service.Models.Accounts.BillingDetailsInfo, JalneTo.Logic.Models.Accounts.BillingDetailsInfoModel>();
                    cfg.CreateMap<JalneTo.Service.Models.Accounts.BillingDetailsReadings, JalneTo.Logic.Models.Accounts.BillingDetailsReadingsModel>();
                    cfg.CreateMap<JalneTo.Service.Models.Accounts.BillingDetailsServices, JalneTo.Logic.Models.Accounts.BillingDetailsServicesModel>();
                    cfg.CreateMap<JalneTo.Service.Models.Accounts.BillingDetailsEntityAddress, JalneTo.Logic.Models.Accounts.BillingDetailsEntityAddressModel>();
                    cfg.CreateMap<JalneTo.Service.Models.Accounts.BillingDetailsAllowedPaymentMethod, JalneTo.Logic.Models.Accounts.BillingDetailsAllowedPaymentMethodModel>();
                    cfg.CreateMap<JalneTo.Service.Models.Accounts.MessageOptions, JalneTo.Logic.Models.Accounts.MessageOptionsModel>();
                    cfg.CreateMap<JalneTo.Service.Models.Accounts.BillingDetailsInfoFields, JalneTo.Logic.Models.Accounts.BillingDetailsInfoFieldsModel>();
                    cfg.CreateMap<JalneTo.Service.Models.Accounts.ScheduledPayment, JalneTo.Logic.Models.Accounts.ScheduledPaymentsModel>();
                    cfg.CreateMap<JalneTo.Service.Models.Accounts.Ebill_Message, JalneTo.Logic.Models.Accounts.EbillMessageModel>();
                    cfg.CreateMap<JalneTo.Service.Models.Accounts.GraphData, JalneTo.Logic.Models.Accounts.GraphDataModel>();
                    cfg.CreateMap<JalneTo.Service.Models.Accounts.AccountGraphConfig, JalneTo.Logic.Models.Accounts.AccountGraphConfigModel>();

                });
                // The mapping runs inside the lock. Under AutoMapper's default settings, a null
                // billingDetails maps to null.
                return Mapper.Map<BillingDetailsModel>(billingDetails);
            }
        }

        /// <summary>
        /// When IsDefaultBillingAddress is false, it replaces request.BillingInfo with a new one
        /// built from the command's name, address, phone and email. When it is true, the
        /// BillingInfo already on the request is left as it is.
        /// </summary>
        private void BindBillingAddress(JalneTo.Service.Models.Wallet.PaymentMethod request, AddPaymentMethodCommand command)
        {
            if (!command.IsDefaultBillingAddress)
            {
                request.BillingInfo = new JalneTo.Service.Models.Wallet.BillingInfo();
                request.BillingInfo.FirstName = command.FirstName;
                request.BillingInfo.LastName = command.LastName;
                request.BillingInfo.Address = new JalneTo.Service.Models.Wallet.FullAddress();
                request.BillingInfo.Address.Address = command.Address;
                request.BillingInfo.Address.Zip = command.ZipCode;
                request.BillingInfo.Address.City = command.City;
                request.BillingInfo.Address.State = command.State;
                request.BillingInfo.Phone = command.Phone;
                request.BillingInfo.Email = command.Email;
            }
        }

        /// <summary>
        /// Error code 1 is the only code that shows no dialog; any other code shows the message as
        /// it is, empty or not. Callers already test error for null, and this method tests it
        /// again, so it does nothing for a reply without an error.
        /// </summary>
        private async System.Threading.Tasks.Task ShowError(ApiResponse response)
        {

            if (response.error != null)
            {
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

        #endregion
    }
}
