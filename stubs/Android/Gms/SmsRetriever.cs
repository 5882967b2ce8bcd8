// Stands in for Google Play services' SMS Retriever (Android.Gms.Auth.Api.Phone, Android.Gms.Tasks,
// Android.Gms.Common.Apis): once started, the next SMS the phone gets (TestPhone.ReceiveSms) is
// broadcast to the app's receivers.
using Android.Content;
using Android.Gms.Tasks;
using Android.OS;

namespace Android.Gms.Auth.Api.Phone
{
    public static class SmsRetriever
    {
        public const string SmsRetrievedAction = "com.google.android.gms.auth.api.phone.SMS_RETRIEVED";
        public const string SendPermission = "com.google.android.gms.auth.api.phone.permission.SEND";
        public const string ExtraStatus = "com.google.android.gms.auth.api.phone.EXTRA_STATUS";
        public const string ExtraSmsMessage = "com.google.android.gms.auth.api.phone.EXTRA_SMS_MESSAGE";

        public static SmsRetrieverClient GetClient(Context context) => new();
    }

    public class SmsRetrieverClient : Java.Lang.Object
    {
        /// <summary>
        /// Waits up to five minutes for one SMS; the task succeeds once the wait has started.
        /// </summary>
        public Task StartSmsRetriever()
        {
            TestPhone.ListenForSms();
            return new Task(null);
        }
    }
}

namespace Android.Gms.Tasks
{
    public interface IOnSuccessListener
    {
        void OnSuccess(Java.Lang.Object result);
    }

    public interface IOnFailureListener
    {
        void OnFailure(Java.Lang.Exception e);
    }

    /// <summary>
    /// A finished, successful Play services task.
    /// </summary>
    public class Task : Java.Lang.Object
    {
        readonly Java.Lang.Object _result;

        internal Task(Java.Lang.Object result) => _result = result;

        public Task AddOnSuccessListener(IOnSuccessListener listener)
        {
            listener.OnSuccess(_result);
            return this;
        }

        public Task AddOnFailureListener(IOnFailureListener listener) => this;
    }
}

namespace Android.Gms.Common.Apis
{
    public static class CommonStatusCodes
    {
        public const int Success = 0;
        public const int Timeout = 15;
    }

    public sealed class Statuses : Java.Lang.Object, IParcelable
    {
        public Statuses(int statusCode) => StatusCode = statusCode;

        public int StatusCode { get; }
    }
}
