/*
 * Shows scheduled payments as a stack of bordered cards generated in code, one per entry of
 * ScheduledPayments. Changing that bindable property invokes UpdateDisplay, which clears every
 * child and rebuilds the list from the current sequence, so the cards reflect the most recently
 * assigned collection. Each card combines the entity name and account number into one heading,
 * then shows the scheduled date and the amount with the currency symbol. Date and number text
 * follow the device's current culture. Errors during the rebuild are caught and surfaced through
 * the shared error dialog.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.Logic.Models.Wallet;
using JalneTo.Resources;
using JalneTo.Utility;
using System.Collections.Generic;

namespace JalneTo.View.UserControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class WalletScheduledPaymentsView : StackLayout
    {
        /// <summary>
        /// Defaults to null and binds one-way. The callback reruns the rebuild whenever a different
        /// collection is assigned, but in-place changes to the same collection are not observed.
        /// </summary>
        public static readonly BindableProperty ScheduledPaymentsProperty = BindableProperty.Create(
            propertyName: nameof(ScheduledPayments),
            returnType: typeof(IEnumerable<AssociateScheduledPaymentModel>),
            declaringType: typeof(WalletScheduledPaymentsView),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                ((WalletScheduledPaymentsView)bindable).UpdateDisplay();
            });
        /// <summary>
        /// Accessor pair over the bindable property, so setting it in code also triggers the
        /// rebuild.
        /// </summary>
        public IEnumerable<AssociateScheduledPaymentModel> ScheduledPayments
        {
            set => SetValue(ScheduledPaymentsProperty, value);
            get => (IEnumerable<AssociateScheduledPaymentModel>)GetValue(ScheduledPaymentsProperty);
        }

        /// <summary>
        /// Same rebuild pattern as the other wallet list views: synchronous construction inside
        /// try, with await used only to show the error dialog.
        /// </summary>
        public async void UpdateDisplay()
        {
            try
            {
                // Clearing first means calling again with the same data yields the same cards
                // rather than duplicates; a null or empty sequence leaves no cards.
                Children.Clear();

                if (ScheduledPayments != null)
                {
    
                    // Enumerated once; if building a card throws, earlier cards remain and the
                    // rest are skipped.
                    foreach (var ap in ScheduledPayments)
                    {

                            // Each card is a zero-spacing wrapper around a Frame with a border,
                            // 2-unit padding and a 3-unit vertical margin, which holds an inner
                            // stack of three rows spaced 10 apart.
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
                                                        // The heading merges two fields with a literal
                                                        // separator rather than a resource string. For
                                                        // example, Entity_Name "City Water" and
                                                        // Account_Number "1234" give "City Water Account #:
                                                        // 1234". A null field interpolates as empty text.
                                                        Text = $"{ap.Entity_Name} Account #: {ap.Account_Number}",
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
                                                        // Date row: the localized caption, then
                                                        // Scheduled_Date via ToShortDateString, whose
                                                        // pattern comes from the current culture, so the
                                                        // same date can read differently on different
                                                        // devices.
                                                        Text = Strings.LabelTextscheduledDate,
                                                        TextColor = Color.FromHex("#616161"),
                                                    },
                                                    new Label
                                                    {
                                                        Text = $"{ap.Scheduled_Date.ToShortDateString()}",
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
                                                        // Amount row: the localized caption, then the
                                                        // currency symbol prepended to Amount's default
                                                        // ToString output. No fixed decimal count is
                                                        // applied, so an amount of 25.5 appears as the
                                                        // symbol followed by 25.5.
                                                        Text = Strings.LabelTextAmountPaidToAccount,
                                                        TextColor = Color.FromHex("#616161"),
                                                    },
                                                    new Label
                                                    {
                                                        Text = $"{Strings.CurrencySymbol}{ap.Amount.ToString()}",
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
                // Displays the generic localized error with the exception's stack trace.
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
    }
}
