/*
 * Broadcast receiver for SMS Retriever results. It reads the delivered message, and if the message
 * contains a one-time-code keyword, it extracts the first run of six or more digits. That code is
 * passed to the app through Utilities.Notify under the VERIFICATION_CODE event. Progress is logged
 * to App Center Analytics.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Android.App;
using Android.Content;
using Android.Gms.Auth.Api.Phone;
using Android.Gms.Common.Apis;
using Android.OS;
using Android.Runtime;
using JalneTo.Utility;

namespace JalneTo.Droid.Services

{
    /// <summary>
    /// The permission means only senders holding the SMS Retriever send permission can deliver this
    /// broadcast.
    /// </summary>
    [BroadcastReceiver(Enabled = true, Exported = true, Permission = SmsRetriever.SendPermission)]
    [IntentFilter(new[] { SmsRetriever.SmsRetrievedAction })]
    public class SmsReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                if (intent.Action != SmsRetriever.SmsRetrievedAction)
                    return;

                var extras = intent.Extras;
                if (extras == null)
                    return;

                // The status decides whether the extras hold a message or reflect a timeout.
                var status = (Statuses)extras.Get(SmsRetriever.ExtraStatus);

                switch (status.StatusCode)
                {
                    case CommonStatusCodes.Success:
                        // Get SMS message contents
                        var message = (string)extras.Get(SmsRetriever.ExtraSmsMessage);
                        Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Message received");
                        // Extract one-time code from the message and pass it on to the app.

                        if (OtpMessageBodyKeywordSet.Any(k => message.ToLower().Contains(k)))
                        {
                            Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Code found");
                            // For example, "Your verification code is 123456" gives "123456". A
                            // message whose digit runs are all shorter than six gives "".
                            var code = ExtractNumber(message);
                            Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Verification code extracted");
                            Utilities.Notify(Events.VERIFICATION_CODE, code);
                        }
                        break;

                    case CommonStatusCodes.Timeout:
                        // Waiting for SMS timed out (5 minutes)
                        break;
                }
            }
            catch (Exception ex)
            {

            }
        }

        // Returns the first match of six or more consecutive digits, so "code 1234567890" gives
        // the whole run "1234567890". Empty or null input gives "".
        private static string ExtractNumber(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return "";
            }

            Match match = Regex.Match(text, @"\d{6,}");
            return match.Value;
        }

        // A message must contain at least one of these phrases before a code is extracted.
        private static readonly string[] OtpMessageBodyKeywordSet =
        {
            "verification code",
        };
    }
}
