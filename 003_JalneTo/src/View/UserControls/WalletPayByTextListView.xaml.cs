/*
 * Lists linked pay-by-text entries as bordered cards, one per item, built in code rather than from
 * markup. Assigning a collection to LinkedPayByTexts, directly or through a binding, triggers
 * UpdateDisplay via the bindable property's change callback. UpdateDisplay throws away the current
 * children before adding a card per entry. Each card carries only the entity name and the account
 * number. A failure while building is caught and shown in the error dialog.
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
    public class WalletPayByTextListView : StackLayout
    {
        /// <summary>
        /// One-way bindable property whose change callback drives the rebuild. It fires when a new
        /// collection instance is assigned, not on edits inside the same instance, since no
        /// collection-change handler is attached.
        /// </summary>
        public static readonly BindableProperty LinkedPayByTextsProperty = BindableProperty.Create(
            propertyName: nameof(LinkedPayByTexts),
            returnType: typeof(IEnumerable<AssociatePayByTextModel>),
            declaringType: typeof(WalletPayByTextListView),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                ((WalletPayByTextListView)bindable).UpdateDisplay();
            });
        /// <summary>
        /// The getter and setter go through GetValue and SetValue, so code assignments and bindings
        /// share the callback.
        /// </summary>
        public IEnumerable<AssociatePayByTextModel> LinkedPayByTexts
        {
            set => SetValue(LinkedPayByTextsProperty, value);
            get => (IEnumerable<AssociatePayByTextModel>)GetValue(LinkedPayByTextsProperty);
        }

        /// <summary>
        /// Builds synchronously unless an exception occurs; awaiting is confined to the error path,
        /// so callers see the finished layout when the call returns.
        /// </summary>
        public async void UpdateDisplay()
        {
            try
            {
                // Prevents stacking a second copy of the cards on each property change; null or
                // empty input leaves the control blank.
                Children.Clear();

                if (LinkedPayByTexts != null)
                {
                    // Makes a single pass over the sequence; cards built before a throwing item
                    // remain.
                    foreach (var ap in LinkedPayByTexts)
                    {
                        // Card layout: a Frame with 2 units of inner padding and a 3-unit vertical
                        // margin wraps a stack of two rows spaced 10 apart.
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
                                                        // Bold heading from the model's Entity_Name; null
                                                        // text simply renders empty.
                                                        Text = ap.Entity_Name,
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
                                                        // Second row: the localized account label followed
                                                        // by Account_Number, in the same fixed hex color.
                                                        Text = Strings.LabelTextAccountHash,
                                                        TextColor = Color.FromHex("#616161"),
                                                    },
                                                    new Label
                                                    {
                                                        Text = ap.Account_Number,
                                                        TextColor = Color.FromHex("#616161"),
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
                // Reports the failure with the generic localized message and the stack trace.
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);
            }
        }
    }
}
