/*
 * Builds each autopay list cell in code. The cell is a frame holding the entity name and account
 * number, then a block shown only when the "boolIsAutopayCreated" converter on ApMasterId yields
 * true, then a setup button that a DataTrigger hides in that same case. CreateRow and CreateButton
 * make the caption/value rows and the command buttons. Every style and converter is resolved
 * through FindResource, which walks parentValues and then the application resources, so root and
 * parentValues must both be set before the ListView first asks for a cell. Commands bind to the
 * page's view model, and their parameter is the row item.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace JalneTo.View.Autopay
{
    public partial class AutopayView : ContentPage
    {
        #region CodeBehind

        /// <summary>
        /// Builds one autopay cell; its bindings resolve against the row's AutopayListingModel, the
        /// commands against the page's view model (root.BindingContext).
        /// </summary>
        private sealed class AutopayTemplate
        {
            /// <summary>
            /// The page whose BindingContext supplies the commands; it must be assigned before
            /// LoadDataTemplate runs, because it is the explicit Binding source for every command.
            /// </summary>
            internal AutopayView root;
            /// <summary>
            /// Ordered lookup chain for FindResource: an earlier element wins when a key appears in
            /// several, entries that are not VisualElements are skipped, and null leaves only the
            /// application resources.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Used as the DataTemplate factory, so the ListView calls it for each cell it creates;
            /// every call builds a fresh ViewCell, so no control is shared between rows.
            /// </summary>
            internal object LoadDataTemplate()
            {
                ViewCell viewCell = new ViewCell();

                Frame frame = new Frame();
                frame.Style = (Style)FindResource("listViewFrame");

                StackLayout content = new StackLayout();
                // Copied into the created block below so nested rows get the same 6-unit gap as
                // the outer ones.
                content.Spacing = 6d;

                Label entityName = new Label();
                entityName.Style = (Style)FindResource("listViewHeaderLabel");
                entityName.SetBinding(Label.TextProperty, "EntityName");
                content.Children.Add(entityName);

                content.Children.Add(CreateRow("LabelTextAccountHash", new Binding("AccountNumber")));

                StackLayout created = new StackLayout();
                created.Spacing = content.Spacing;
                // This block and the setup button both read ApMasterId through the same converter,
                // one as visibility and one as a hiding trigger, so they show in turn rather than
                // together.
                created.SetBinding(VisualElement.IsVisibleProperty, new Binding("ApMasterId", converter: (IValueConverter)FindResource("boolIsAutopayCreated")));

                StackLayout runDate = CreateRow("LabelTextscheduledDate", new Binding("RunDate", converter: (IValueConverter)FindResource("dateTimeConverter"), converterParameter: "MMM d, yyyy"));
                // Run date and amount share this RunDate check, so an amount only appears with a
                // scheduled date; the noPayments label uses the inverse converter to take their
                // place.
                runDate.SetBinding(VisualElement.IsVisibleProperty, new Binding("RunDate", converter: (IValueConverter)FindResource("isAutopayRunDateExists")));
                created.Children.Add(runDate);

                StackLayout amount = CreateRow("LabelTextTransactionAmount", new Binding("Amount", converter: (IValueConverter)FindResource("amountFormatConverter")));
                amount.SetBinding(VisualElement.IsVisibleProperty, new Binding("RunDate", converter: (IValueConverter)FindResource("isAutopayRunDateExists")));
                created.Children.Add(amount);

                Label noPayments = new Label();
                noPayments.Style = (Style)FindResource("listViewContentLabel");
                // Set once at build time through Translate, so this text does not follow the row's
                // data.
                noPayments.Text = Translate("LabelValueTextNoPaymentsScheduled");
                noPayments.SetBinding(VisualElement.IsVisibleProperty, new Binding("RunDate", converter: (IValueConverter)FindResource("inverseIsAutopayRunDateExists")));
                created.Children.Add(noPayments);

                created.Children.Add(CreateRow("LabelTextPayMethod", new Binding("PrimaryPayment")));

                // The switch only shows the state; a tap on its row asks ConfigureAutopayCommand to
                // enable or disable, which reloads the list.
                StackLayout activeRow = CreateRow("LabelTextAutopay", null);
                Switch activeSwitch = new Switch();
                // Lets taps fall through to the row's TapGestureRecognizer, and the OneWay binding
                // never writes IsActive back, so the toggle changes only when the command updates
                // the data.
                activeSwitch.InputTransparent = true;
                activeSwitch.HorizontalOptions = LayoutOptions.EndAndExpand;
                activeSwitch.SetBinding(Switch.IsToggledProperty, new Binding("IsActive", BindingMode.OneWay));
                activeRow.Children.Add(activeSwitch);
                TapGestureRecognizer configureTap = new TapGestureRecognizer();
                // With root as source, the path resolves on the page's view model; the "."
                // parameter hands the command the row item itself.
                configureTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ConfigureAutopayCommand", source: root));
                configureTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                activeRow.GestureRecognizers.Add(configureTap);
                created.Children.Add(activeRow);

                StackLayout buttons = new StackLayout();
                buttons.Orientation = StackOrientation.Horizontal;
                buttons.Children.Add(CreateButton("ButtonEditTitle", "EditAutopayCommand"));
                buttons.Children.Add(CreateButton("ReschedulePageTitle", "RescheduleAutopayCommand"));
                created.Children.Add(buttons);
                content.Children.Add(created);

                Button setupButton = CreateButton("ButtonTitleCapsSetupAutoPay", "SetupAutopayCommand");
                // When the converted ApMasterId equals true, the setter hides the button;
                // otherwise the trigger is inactive and the button keeps its default visibility.
                DataTrigger hideWhenCreated = new DataTrigger(typeof(Button));
                hideWhenCreated.Binding = new Binding("ApMasterId", converter: (IValueConverter)FindResource("boolIsAutopayCreated"));
                hideWhenCreated.Value = true;
                hideWhenCreated.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
                setupButton.Triggers.Add(hideWhenCreated);
                content.Children.Add(setupButton);

                frame.Content = content;
                viewCell.View = frame;
                return viewCell;
            }

            /// <summary>
            /// Returns a horizontal caption-plus-value row; a null valueBinding gives a
            /// caption-only row that the caller can extend, as the switch row does.
            /// </summary>
            private StackLayout CreateRow(string captionKey, Binding valueBinding)
            {
                StackLayout row = new StackLayout();
                row.Orientation = StackOrientation.Horizontal;

                Label caption = new Label();
                caption.Style = (Style)FindResource("listViewContentLabel");
                // An unboxing cast, so the resource must be stored as a double (13d on the page);
                // an int there would throw InvalidCastException.
                caption.FontSize = (double)FindResource("smallLabelFontSize");
                caption.Text = Translate(captionKey);
                caption.VerticalOptions = LayoutOptions.Center;
                row.Children.Add(caption);

                if (valueBinding != null)
                {
                    Label value = new Label();
                    value.Style = (Style)FindResource("listViewLabelValueLabel");
                    value.HorizontalOptions = LayoutOptions.EndAndExpand;
                    value.SetBinding(Label.TextProperty, valueBinding);
                    row.Children.Add(value);
                }
                return row;
            }

            /// <summary>
            /// Prefixes commandName with "BindingContext." and sources it from root, so
            /// "EditAutopayCommand" resolves to root.BindingContext.EditAutopayCommand, with the
            /// row item passed as the parameter.
            /// </summary>
            private Button CreateButton(string textKey, string commandName)
            {
                Button button = new Button();
                button.Style = (Style)FindResource("primaryButton");
                button.HorizontalOptions = LayoutOptions.FillAndExpand;
                button.Text = Translate(textKey);
                button.SetBinding(Button.CommandProperty, new Binding("BindingContext." + commandName, source: root));
                button.SetBinding(Button.CommandParameterProperty, ".");
                return button;
            }

            /// <summary>
            /// Looks the key up in each element of parentValues in order, then in the application's
            /// resources; a key found in neither throws KeyNotFoundException.
            /// </summary>
            private object FindResource(string key)
            {
                // When parentValues is null, the search goes straight to the application
                // resources.
                if (parentValues != null)
                {
                    foreach (object parent in parentValues)
                    {
                        // The DataTemplate entry fails the VisualElement test, and an element
                        // whose Resources is null is passed over instead of dereferenced.
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value))
                            return value;
                    }
                }

                // Checks Application.Current for null first, so a missing key always ends in the
                // KeyNotFoundException below rather than a NullReferenceException.
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out object appValue))
                    return appValue;

                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }

        #endregion CodeBehind
    }
}
