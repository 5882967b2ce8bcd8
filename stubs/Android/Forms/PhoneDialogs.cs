// Stands in for the Android platform's alert, action sheet and prompt dialogs: the user's answer
// is the one a test queued in TestPhone, else the first button.
using System.Linq;
using Android;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    static class PhoneDialogs
    {
        // MessagingCenter holds its subscribers weakly.
        static readonly object _subscriber = new();

        internal static void Subscribe()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(_subscriber, Page.AlertSignalName, (_, arguments) => Answer(arguments));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(_subscriber, Page.ActionSheetSignalName, (_, arguments) => Answer(arguments));
            MessagingCenter.Subscribe<Page, PromptArguments>(_subscriber, Page.PromptSignalName, (_, arguments) => Answer(arguments));
        }

        /// <summary>
        /// Each dialog is answered at once, before this returns, from the queue in TestPhone or a
        /// default; Xamarin.Forms on Android shows a real dialog and sets the result only when the
        /// user taps a button.
        /// </summary>
        static void Answer(AlertArguments arguments)
        {
            // A one-button alert only has its (cancel) button to press.
            var accepted = arguments.Accept != null && (!TestPhone.AlertAnswers.TryDequeue(out var answer) || answer);
            var buttons = new[] { arguments.Accept, arguments.Cancel }.Where(button => button != null).ToArray();
            TestPhone.AddDialog(new ShownDialog("Alert", arguments.Title, arguments.Message, buttons, accepted ? arguments.Accept : arguments.Cancel));
            arguments.SetResult(accepted);
        }

        static void Answer(ActionSheetArguments arguments)
        {
            var buttons = arguments.Buttons.Append(arguments.Destruction).Append(arguments.Cancel).Where(button => button != null).ToArray();
            var pressed = TestPhone.ActionSheetAnswers.TryDequeue(out var answer) ? answer : buttons.FirstOrDefault();
            TestPhone.AddDialog(new ShownDialog("ActionSheet", arguments.Title, null, buttons, pressed));
            arguments.SetResult(pressed);
        }

        static void Answer(PromptArguments arguments)
        {
            var text = TestPhone.PromptAnswers.TryDequeue(out var answer) ? answer : arguments.InitialValue ?? "";
            var buttons = new[] { arguments.Accept, arguments.Cancel }.Where(button => button != null).ToArray();
            TestPhone.AddDialog(new ShownDialog("Prompt", arguments.Title, arguments.Message, buttons, text));
            arguments.SetResult(text);
        }
    }
}
