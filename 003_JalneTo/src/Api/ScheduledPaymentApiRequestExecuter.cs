/*
 * Wraps the server's scheduled-payment endpoints: listing pending payments, editing one, deleting
 * one by confirmation number, and calculating fees. Each method builds a request model or
 * parameter list, calls the inherited Get, Post or Delete, and then handles the ApiResponse the
 * same way. An unsuccessful response shows its error message, if there is one, in an information
 * dialog and yields a failure value (null, false or 0.00). An exception is reported to App Center
 * Crashes and shown in an error dialog, and then the same failure value is returned. Only the
 * listing and fee methods read response.data.
 */
using AutoMapper;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JalneTo.Logic.Commands.Autopay;
using JalneTo.Logic.Models.Autopay;
using JalneTo.Resources;
using JalneTo.Service.Models.AutoPay;
using JalneTo.Service.Models.Payment;
using JalneTo.Service.Utility;
using JalneTo.Utility;
using Xamarin.Forms;

namespace JalneTo.Api
{
    public class ScheduledPaymentApiRequestExecuter : APIRequestExecuter
    {
        private INavigation _navigation;
        public ScheduledPaymentApiRequestExecuter(INavigation navigation)
        {
            _navigation = navigation;
        }

        public ScheduledPaymentApiRequestExecuter() : base()
        {
        }

        public async Task<List<PendingPaymentModel>> GetPendingPayments()
        {
            try
            {
                // The list endpoint takes no query parameters, so an empty list is passed.
                List<RequestParameter> parameters = new List<RequestParameter>
                {
                    
                };

                ApiResponse response = await base.Get("SchedulePayment/GetList", parameters);

                // A null response skips this branch and returns null in the else without any
                // dialog, so data is read only from a non-null successful response.
                if (response != null && !response.success)
                {
                    if (response.error != null)
                        await Dialog.ShowInformationDialog(response.error.message);

                    return null;
                }
                else
                {
                    if (response != null)
                    {
                        // response.data is turned back into JSON text with ToString and then
                        // parsed as a list of response items.
                        List<GetPendingPaymentListResponse> apiResponse = JsonConvert.DeserializeObject<List<GetPendingPaymentListResponse>>(response.data.ToString());

                        // Mapper is AutoMapper's static configuration, shared by the whole
                        // process. Holding MapperLock across Reset, Initialize and Map keeps
                        // another caller from replacing the configuration between setting it up
                        // and using it.
                        lock (MapperLock)
                        {
                            Mapper.Reset();
                            Mapper.Initialize(cfg =>
                            {
                                cfg.CreateMap<GetPendingPaymentListResponse, PendingPaymentModel>();
                            });

                            // By default each response item's properties are copied onto a
                            // PendingPaymentModel by matching names.
                            return Mapper.Map<List<PendingPaymentModel>>(apiResponse);
                        }
                    }

                    return null;
                }
            }
            catch (Exception ex)
            {
                // Reports the exception to App Center, then shows a generic message with the full
                // exception text as detail.
                Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return null;
            }
        }

        public async Task<bool> EditPendingPayments(EditPendingPaymentCommand command)
        {
            try
            {
                // Only the amount, confirmation number and schedule date are copied from the
                // command into the body sent to the edit endpoint.
                EditPendingPayment requestModel = new EditPendingPayment
                {
                    Amount = command.Amount,
                    Confirmation_Number = command.Confirmation_Number,
                    schedule_date = command.Schedule_Date,
                };

                ApiResponse response = await Post("SchedulePayment/Edit", requestModel);

                if (response != null && !response.success)
                {
                    if (response.error != null)
                        await Dialog.ShowInformationDialog(response.error.message);

                    return false;
                }
                else
                {
                    // Success needs only a non-null response, and the response body is never read.
                    if (response != null)
                    {
                        return true;
                    }

                    return false;
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return false;
            }

        }

        public async Task<bool> DeletePendingPayments(string ConfirmationNumber)
        {
            try
            {
                // The confirmation number is the only parameter and selects which scheduled
                // payment is deleted.
                List<RequestParameter> parameters = new List<RequestParameter>()
                {
                    new RequestParameter("confirmation_number", ConfirmationNumber)
                };

                ApiResponse response = await Delete("SchedulePayment/Delete", parameters);

                if (response != null && !response.success)
                {
                    if (response.error != null)
                        await Dialog.ShowInformationDialog(response.error.message);

                    return false;
                }
                else
                {
                    if (response != null)
                    {
                        return true;
                    }

                    return false;
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return false;
            }
        }

        public async Task<double> CalculateFees(CalculateFeesCommand command)
        {
            try
            {
                // The fee request carries only the amount and the confirmation number of the
                // scheduled payment.
                CalculateFeesRequestModel requestModel = new CalculateFeesRequestModel
                {
                    Amount = command.Amount,
                    Confirmation_Number = command.Confirmation_Number
                };

                ApiResponse response = await Post("SchedulePayment/CalculateFees", requestModel);

                if (response != null && !response.success)
                {
                    if (response.error != null)
                        await Dialog.ShowInformationDialog(response.error.message);

                    // An unsuccessful response returns 0.00 after any server message has been
                    // shown.
                    return 0.00;
                }
                else
                {
                    if (response != null)
                    {
                        // data must hold a single JSON number; for example, data text 2.5 gives
                        // fees of 2.5.
                        double fees = JsonConvert.DeserializeObject<double>(response.data.ToString());
                        return fees;
                    }

                    return 0.00;
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.ToString());
                return 0.00;
            }
        }
    }
}
