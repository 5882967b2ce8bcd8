// The test's side of the phone: the user's answers, the phone's other apps (card scanner, SMS,
// Google Pay) and what the app showed or started.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Gms.Auth.Api.Phone;
using Android.Gms.Common.Apis;
using Card.IO;

namespace Android
{
    public static class TestPhone
    {
        static readonly object _gate = new();
        static readonly List<ShownDialog> _dialogs = new();
        static readonly List<Intent> _startedIntents = new();
        static (Activity Activity, int RequestCode)? _waitingForResult;
        static DateTime? _smsListeningSince;

        /// <summary>
        /// Answers to the next two-button alerts: true presses accept, false cancel. When empty,
        /// accept.
        /// </summary>
        public static ConcurrentQueue<bool> AlertAnswers { get; } = new();

        /// <summary>
        /// The buttons to press in the next action sheets. When empty, the first button.
        /// </summary>
        public static ConcurrentQueue<string> ActionSheetAnswers { get; } = new();

        /// <summary>
        /// The texts to enter in the next prompts (null presses cancel). When empty, the prompt's
        /// initial text is accepted.
        /// </summary>
        public static ConcurrentQueue<string> PromptAnswers { get; } = new();

        /// <summary>
        /// Every alert, action sheet and prompt shown, in order, with the answer given.
        /// </summary>
        public static IReadOnlyList<ShownDialog> Dialogs
        {
            get { lock (_gate) return _dialogs.ToArray(); }
        }

        /// <summary>
        /// Every intent the app started, in order.
        /// </summary>
        public static IReadOnlyList<Intent> StartedIntents
        {
            get { lock (_gate) return _startedIntents.ToArray(); }
        }

        /// <summary>
        /// The card in front of the camera when the app scans one; null: the user backs out.
        /// </summary>
        public static CreditCard CardToScan { get; set; }

        /// <summary>
        /// The token Google Pay pays with; null: the user closes the pay sheet unpaid.
        /// </summary>
        public static string GooglePayToken { get; set; }

        /// <summary>
        /// Starts the app's activity as the launcher does: OnCreate, OnStart, OnResume.
        /// </summary>
        public static void Launch(Activity activity)
        {
            activity.PerformCreate(null);
            activity.PerformStart();
            activity.PerformResume();
        }

        /// <summary>
        /// Ends the activity the app started for a result: the app's activity gets
        /// OnActivityResult with its request code and comes back to the front.
        /// </summary>
        public static void FinishStartedActivity(Result resultCode, Intent data)
        {
            (Activity Activity, int RequestCode) waiting;
            lock (_gate)
            {
                waiting = _waitingForResult ?? throw new InvalidOperationException("No activity was started for a result.");
                _waitingForResult = null;
            }
            waiting.Activity.PerformActivityResult(waiting.RequestCode, resultCode, data);
            waiting.Activity.PerformResume();
        }

        /// <summary>
        /// The phone gets an SMS. While the SMS Retriever waits (up to five minutes after it was
        /// started) it is broadcast to the app's receivers; returns whether it was.
        /// </summary>
        public static bool ReceiveSms(string message)
        {
            lock (_gate)
            {
                if (_smsListeningSince is not DateTime since || DateTime.UtcNow - since > TimeSpan.FromMinutes(5))
                    return false;
                _smsListeningSince = null;
            }
            var intent = new Intent(SmsRetriever.SmsRetrievedAction)
                .PutExtra(SmsRetriever.ExtraStatus, new Statuses(CommonStatusCodes.Success))
                .PutExtra(SmsRetriever.ExtraSmsMessage, message);
            foreach (var receiver in ReceiversFor(intent.Action))
                receiver.OnReceive(Application.Context, intent);
            return true;
        }

        internal static void AddDialog(ShownDialog dialog)
        {
            lock (_gate)
                _dialogs.Add(dialog);
        }

        internal static void ListenForSms()
        {
            lock (_gate)
                _smsListeningSince = DateTime.UtcNow;
        }

        /// <summary>
        /// An activity started for a result covers the requester until it finishes; the card
        /// scanner finishes at once.
        /// </summary>
        internal static void Start(Intent intent, Activity requester, int requestCode)
        {
            lock (_gate)
            {
                _startedIntents.Add(intent);
                if (requester != null)
                    _waitingForResult = (requester, requestCode);
            }
            if (requester == null)
                return;
            requester.PerformPause();
            if (intent.Component?.ClassName == typeof(CardIOActivity).FullName)
                CardIOActivity.Scan();
        }

        /// <summary>
        /// The receivers the app declares ([BroadcastReceiver]) with an intent filter for the action.
        /// </summary>
        static List<BroadcastReceiver> ReceiversFor(string action)
        {
            var phone = typeof(TestPhone).Assembly.GetName().Name;
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(assembly => assembly.GetReferencedAssemblies().Any(reference => reference.Name == phone))
                .SelectMany(assembly => assembly.GetTypes())
                .Where(type => type.IsSubclassOf(typeof(BroadcastReceiver)) && !type.IsAbstract
                    && type.IsDefined(typeof(BroadcastReceiverAttribute))
                    && type.GetCustomAttributes<IntentFilterAttribute>().Any(filter => filter.Actions.Contains(action)))
                .Select(type => (BroadcastReceiver)Activator.CreateInstance(type))
                .ToList();
        }
    }

    public sealed class ShownDialog
    {
        internal ShownDialog(string kind, string title, string message, IReadOnlyList<string> buttons, string answer)
        {
            Kind = kind;
            Title = title;
            Message = message;
            Buttons = buttons;
            Answer = answer;
        }

        /// <summary>
        /// "Alert", "ActionSheet" or "Prompt".
        /// </summary>
        public string Kind { get; }

        public string Title { get; }

        public string Message { get; }

        public IReadOnlyList<string> Buttons { get; }

        /// <summary>
        /// The button pressed; for a prompt, the text entered (null for cancel).
        /// </summary>
        public string Answer { get; }
    }
}
