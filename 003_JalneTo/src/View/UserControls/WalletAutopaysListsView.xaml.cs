/*
 * Renders a read-only list of linked autopay entries as a vertical stack of bordered cards built
 * entirely in code. Binding or assigning a collection to LinkedAutopays fires the property-changed
 * callback, which calls UpdateDisplay. UpdateDisplay discards every existing child and builds one
 * card per item, so after a successful rebuild the view shows exactly the last collection
 * assigned. Nothing here tracks item-level changes. Any exception while building is reported
 * through the shared error dialog instead of propagating.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.Logic.Models.Wallet;
using JalneTo.Resources;
using JalneTo.Utility;

namespace JalneTo.View.UserControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class WalletAutopaysListsView : StackLayout
    {
        /// <summary>
        /// Backing store for LinkedAutopays, one-way by default so the control only reads the
        /// source. The callback runs when the stored value changes, that is, when a different
        /// collection instance is assigned. Adding to or removing from the same instance does not
        /// rebuild the cards, because no collection-change events are subscribed.
        /// </summary>
        public static readonly BindableProperty LinkedAutopaysProperty = BindableProperty.Create(
            propertyName: nameof(LinkedAutopays),
            returnType: typeof(IEnumerable<AssociateAutopayModel>),
            declaringType: typeof(WalletAutopaysListsView),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                ((WalletAutopaysListsView)bindable).UpdateDisplay();
            });
        /// <summary>
        /// Typed wrapper over the bindable property; setting it from code goes through SetValue, so
        /// the same rebuild callback runs as for a binding.
        /// </summary>
        public IEnumerable<AssociateAutopayModel> LinkedAutopays
        {
            set => SetValue(LinkedAutopaysProperty, value);
            get => (IEnumerable<AssociateAutopayModel>)GetValue(LinkedAutopaysProperty);
        }

        /// <summary>
        /// Rebuilds the children from scratch. The only await sits in the catch block, so the whole
        /// layout is built synchronously before control returns to the caller, which here is the
        /// property-changed callback.
        /// </summary>
        public async void UpdateDisplay()
        {
            try
            {
                // Clearing first makes repeated calls replace the cards instead of appending
                // duplicates; with a null or empty collection the view ends up with no children.
                Children.Clear();

                if (LinkedAutopays != null)
                {
                    // The sequence is enumerated once here. If an item throws partway through, the
                    // cards added before it stay on screen and the catch block shows the error.
                    foreach (var ap in LinkedAutopays)
                    {
                        // Each item becomes an outer zero-spacing stack holding a single Frame,
                        // which gives the card its border and 3 units of margin above and below.
                        // Inside, three rows are stacked 10 apart: name, account number and
                        // payment type.
                        Children.Add(new StackLayout
                        {
                            Spacing = 0,

                            Children =
                            {
                                new Frame
                                {
                                    Padding = 2,
                                    BorderColor = Color.White,
                                    Margin = new Thickness(0,3),

                                    Content = new StackLayout
                                    {
                                        Spacing = 10,
                                        Padding = new Thickness(10),

                                        Children =
                                        {
                                            new StackLayout
                                            {
                                                Orientation = StackOrientation.Horizontal,

                                                Children =
                                                {
                                                    new Label
                                                    {
                                                        // The entity name is the bold heading;
                                                        // StartAndExpand lets it take the remaining width of
                                                        // the row.
                                                        Text = ap.EntityName,
                                                        HorizontalOptions = LayoutOptions.StartAndExpand,
                                                        TextColor = Color.FromHex("#5e5e5e"),
                                                        FontAttributes = Xamarin.Forms.FontAttributes.Bold
                                                    }
                                                }

                                            },
                                            new StackLayout
                                            {
                                                Orientation = StackOrientation.Horizontal,
                                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                                VerticalOptions = LayoutOptions.FillAndExpand,

                                                Children =
                                                {
                                                    new Label
                                                    {
                                                        // The account row pairs the localized label with the
                                                        // raw account number, both in the same fixed hex
                                                        // text color.
                                                        Text = Strings.LabelTextAccountHash,
                                                        TextColor = Color.FromHex("#616161"),
                                                    },
                                                    new Label
                                                    {
                                                        Text = ap.AccountNumber,
                                                        TextColor = Color.FromHex("#616161"),
                                                    }
                                                }
                                            },
                                            new StackLayout
                                            {
                                                Orientation = StackOrientation.Horizontal,
                                                Children =
                                                {
                                                    new Label
                                                    {
                                                        // The third row shows the payment type text as-is,
                                                        // with the default label color.
                                                        Text = ap.PaymentType,
                                                        HorizontalOptions = LayoutOptions.StartAndExpand,
                                                    }

                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // Shows the localized generic message together with the exception's stack trace
                // through the app's Dialog helper.
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
    }
}
