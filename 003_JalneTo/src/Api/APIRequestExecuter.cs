/*
 * Sends GET, POST and DELETE requests through one shared static RestClient and turns the reply
 * body into an ApiResponse. Each call appends query parameters via getURL, adds the stored
 * session's access token as a bearer Authorization header when one is present, and executes with a
 * 10-second timeout. The response then goes to LoggedOut before its Content is deserialized. An
 * unauthorized status, or any exception whose text contains Strings.UnautorizedMessage, broadcasts
 * "Logout" over MessagingCenter and yields null; other exceptions are reported to Crashes and
 * rethrown.
 */
using RestSharp;
using SessionRepository;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using JalneTo.Resources;
using Xamarin.Forms;
using JalneTo.Service.Utility;

namespace JalneTo.Api
{
    public class APIRequestExecuter
    {
        /// <summary>
        /// Static, so every instance shares one client and one base address built from
        /// ServiceEndpoints; the url passed to Post, Get and Delete is resolved against it.
        /// </summary>
        public static RestClient client = new RestClient($"{ServiceEndpoints.SCHEME}://{ServiceEndpoints.DOMAIN}");
        /// <summary>
        /// Held around each Mapper.Reset/Initialize/Map, which share AutoMapper's static configuration.
        /// </summary>
        internal static readonly object MapperLock = new object();
        public string Controller { get; set; }
        /// <summary>
        /// Stores an endpoint and parameter list in fields; Post, Get and Delete take their own url
        /// and parameters and do not read these fields (getURL's parameter named _parameters
        /// shadows the field).
        /// </summary>
        public APIRequestExecuter(string endPoint,List<RequestParameter> parameters)
        {
            _EndPoint = endPoint;
            _parameters = parameters;
        }

        /// <summary>
        /// Leaves _EndPoint null and _parameters as the empty list from its initializer.
        /// </summary>
        public APIRequestExecuter()
        {
            IsBusy = false;
        }
        string _EndPoint;
        List<RequestParameter> _parameters = new List<RequestParameter>();
        public async Task<ApiResponse> Post(string url, object postData,List<RequestParameter> parameterData = null)
        {
            try
            {
                IsBusy = true;

                // Post accepts a null or empty parameter list and then sends the url unchanged.
                if (parameterData!=null && parameterData.Count > 0)
                {
                    url = getURL(url, parameterData);
                }

                var requestRest = new RestRequest(url, Method.Post);
                // Timeout is in milliseconds: 10000 gives 10 seconds.
                requestRest.Timeout = 10000;
                //getting stored session from local storage  
                var session = await UserSessionRepository.GetCurrentSession();
                //adding token to request header for each request if it exists  
                if (session != null && session.AccessToken.Length > 0)
                    requestRest.AddHeader("Authorization", "bearer " + session.AccessToken);
                requestRest.AddHeader("ContentType", "application/json");
                if (postData != null)
                {
                    // Dates are written in ISO 8601 form and DateTime kinds are left unspecified,
                    // so no UTC/local conversion happens before the string is passed to
                    // AddJsonBody.
                    var postdataString = JsonConvert.SerializeObject(postData, new JsonSerializerSettings { DateFormatHandling = DateFormatHandling.IsoDateFormat, DateTimeZoneHandling= DateTimeZoneHandling.Unspecified});
                    requestRest = requestRest.AddJsonBody(postdataString);
                }
                // The typed result is used only for its status fields; the returned ApiResponse is
                // rebuilt from the raw Content with Newtonsoft below.
                var response = await client.ExecuteAsync<ApiResponse>(requestRest);
                if (response == null)
                    return null;
                // A timed-out request is sent once more with the same RestRequest; a second
                // timeout falls through to LoggedOut and deserialization of whatever Content it
                // holds.
                if (response.ResponseStatus == ResponseStatus.TimedOut)
                {
                    response = await client.ExecuteAsync<ApiResponse>(requestRest);
                    if (response == null)
                        return null;
                }

                if (LoggedOut(response))
                    return null;

                string responseJSON = response.Content;
                // Content that is not valid JSON makes Newtonsoft throw, which lands in the catch
                // below.
                return JsonConvert.DeserializeObject<ApiResponse>(responseJSON);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                // The check searches the whole exception text, message and stack trace alike, for
                // the unauthorized string.
                if (ex.ToString().Contains(Strings.UnautorizedMessage))
                {
                    MessagingCenter.Send<string>("FromNativeCode", "Logout");
                    return null;
                }
                else
                    throw;
            }
            finally{
                // Runs on every exit, including the early null returns and the rethrow, so IsBusy
                // never stays true after a call ends.
                IsBusy = false;
            }
        }

        public async Task<ApiResponse> Get(string url,List<RequestParameter> parameterData)
        {
            try
            {
                IsBusy = true;

                // Get reads Count directly, so it needs a non-null list; pass an empty list for no
                // query string.
                if (parameterData.Count > 0)
                {
                    url = getURL(url, parameterData);
                }

                var requestRest = new RestRequest(url, Method.Get);  

                //getting stored session from local storage  
                var session = await UserSessionRepository.GetCurrentSession();
                //adding token to request header for each request if it exists  
                if (session != null && session.AccessToken.Length > 0)
                    requestRest.AddHeader("Authorization", "bearer " + session.AccessToken);

                requestRest.Timeout = 10000;
                var response = await client.ExecuteAsync<ApiResponse>(requestRest);
                if (response == null)
                    return null;

                if (response.ResponseStatus == ResponseStatus.TimedOut)
                {
                    response = await client.ExecuteAsync<ApiResponse>(requestRest);
                    if (response == null)
                        return null;
                }

                if (LoggedOut(response))
                    return null;

                string responseJSON = response.Content;
                return JsonConvert.DeserializeObject<ApiResponse>(responseJSON);
            }
           
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                if (ex.ToString().Contains(Strings.UnautorizedMessage))
                {
                    MessagingCenter.Send<string>("FromNativeCode", "Logout");
                    return null;
                }
                else
                    throw;
            }
            finally
            {
                IsBusy = false;
            }
        }


        public async Task<ApiResponse> Delete(string url, List<RequestParameter> parameterData)
        {
            IsBusy = true;
            try
            {

                if (parameterData.Count > 0)
                {
                    url = getURL(url, parameterData);
                }

                var requestRest = new RestRequest(url, Method.Delete);
                requestRest.Timeout = 10000;

                //getting stored session from local storage  
                var session = await UserSessionRepository.GetCurrentSession();
                //adding token to request header for each request if it exists  
                if (session != null && session.AccessToken.Length > 0)
                    requestRest.AddHeader("Authorization", "bearer " + session.AccessToken);
                requestRest.AddHeader("ContentType", "application/json");

                // Unlike Post and Get, Delete does not resend on timeout.
                var response =await client.ExecuteAsync<ApiResponse>(requestRest);
                if (response == null)                
                    return null; 

                if (LoggedOut(response))
                    return null;

                string responseJSON = response.Content;
                return JsonConvert.DeserializeObject<ApiResponse>(responseJSON);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                if (ex.ToString().Contains(Strings.UnautorizedMessage))
                {
                    MessagingCenter.Send<string>("FromNativeCode", "Logout");
                    return null;
                }
                else
                    throw;
            }
            finally
            {
                IsBusy = false;
            }

        }

        /// <summary>
        /// An unauthorized reply broadcasts "Logout", as an exception with the unauthorized text
        /// does.
        /// </summary>
        bool LoggedOut(RestResponse response)
        {
            // Only HTTP 401 counts; any other error status goes on to deserialization.
            if (response.StatusCode != System.Net.HttpStatusCode.Unauthorized)
                return false;
            MessagingCenter.Send<string>("FromNativeCode", "Logout");
            return true;
        }

        /// <summary>
        /// Builds url?name=value&amp;... and drops the final character. For "orders" with
        /// (id,5),(page,2): "orders?" → "orders?id=5&amp;" → "orders?id=5&amp;page=2&amp;" →
        /// "orders?id=5&amp;page=2". Values are inserted as they are, without URL encoding; an
        /// empty list yields "orders" once the '?' is cut.
        /// </summary>
        string getURL(string url, List<RequestParameter> _parameters)
        {
            url = $"{url}?";
            foreach (RequestParameter parameter in _parameters)
            {
                url = $"{url}{parameter.ParameterName}={parameter.ParameterValue}&";
            }
            url = url.Substring(0, url.Length - 1);
            return url;
        }

        public bool IsBusy { get; set; }
    }
}
