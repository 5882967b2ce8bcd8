/*
 * Dependency-service implementation that starts Google Play services' SMS Retriever, which waits
 * for a single SMS addressed to this app. The message itself is not returned here. It arrives
 * later as a broadcast that SmsReceiver handles. The success and failure listeners have empty
 * bodies, so the outcome of starting is not acted upon.
 */
using System;
using Android.App;
using Xamarin.Forms;
using Android.Gms.Auth.Api.Phone;
using Android.Gms.Tasks;
using JalneTo.Droid.Services;
using Java.Lang;
using Exception = System.Exception;
using Object = Java.Lang.Object;
using JalneTo.Utility;
using Microsoft.AppCenter.Analytics;

[assembly: Dependency(typeof(ListenToSms))]

namespace JalneTo.Droid.Services
{
    public class ListenToSms : IListenToSmsRetriever
    {
        public void ListenToSmsRetriever()
        {
            SmsRetrieverClient client = SmsRetriever.GetClient(Android.App.Application.Context);
            // Returns a Play services task. Listeners are attached afterwards and fire when the
            // retriever has started or failed to start.
            var listenSmsRespondTask = client.StartSmsRetriever();
            listenSmsRespondTask.AddOnSuccessListener(new SuccessListener());
            listenSmsRespondTask.AddOnFailureListener(new FailureListener());
        }

        class SuccessListener : Object, IOnSuccessListener
        {
            public void OnSuccess(Object result)
            {
            }
        }

        class FailureListener : Object, IOnFailureListener
        {
            public void OnFailure(Java.Lang.Exception e)
            {

            }
        }
    }
}
