/*
 * Builds a vertical stack of bordered cards, one per pending payment, entirely in code. Setting
 * ScheduledPaymentList fires the bindable property's change callback, which calls UpdateDisplay.
 * That method clears every child and rebuilds all cards from the current list, so the list
 * reference is the only state the view keeps between rebuilds. Each card holds the entity name, an
 * account and payment-type block, a date, amount and wallet row, and a row of three buttons. Any
 * exception during the rebuild is caught and shown through Dialog rather than propagated.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.Logic.Models.Autopay;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.JalneToStyles;

namespace JalneTo.View.UserControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class PendingPaymentListView : StackLayout
    {
        /// <summary>
        /// The ScheduledPayment list property
        /// </summary>
        public static readonly BindableProperty ScheduledPaymentListProperty =
            BindableProperty.Create(nameof(ScheduledPaymentList), typeof(List<PendingPaymentModel>),
            typeof(PendingPaymentListView), default(List<PendingPaymentModel>), BindingMode.TwoWay, null,
            (bindable, oldValue, newValue) => ((PendingPaymentListView)bindable).UpdateDisplay());

        /// <summary>
        /// Nothing is drawn here; the control stays empty until ScheduledPaymentList is set to a
        /// value different from its null default, which is what first triggers UpdateDisplay.
        /// </summary>
        public PendingPaymentListView()
        {
        }

        /// <summary>
        /// Gets or sets the ScheduledPayment list.
        /// </summary>
        /// <value>The ScheduledPayment list.</value>
        public List<PendingPaymentModel> ScheduledPaymentList
        {
            get { return (List<PendingPaymentModel>)GetValue(ScheduledPaymentListProperty); }
            // The change callback runs only when the assigned value differs from the old one, so
            // adding or removing items inside the same List instance does not rebuild the cards;
            // assign a new list to refresh the display.
            set { SetValue(ScheduledPaymentListProperty, value); }
        }

        /// <summary>
        /// Updates the display.
        /// </summary>
        public async void UpdateDisplay()
        {
            // UpdateDisplay is async void and awaits only inside the catch block, so the whole
            // rebuild runs synchronously on the caller's thread.
            try
            {
                // The control and each card request the same 450 width, so the cards line up with
                // the control's edges.
                WidthRequest = 450;

                //Clear control first
                Children.Clear();
                Orientation = StackOrientation.Vertical;

                var stacklayoutHorizontal = new StackLayout() { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center, Orientation = StackOrientation.Horizontal };

                var labelNamedSize = NamedSize.Medium;

                //Clear control first
                Children.Clear();
                // With a null list the view ends up empty, because its children were already
                // cleared above.
                if (this.ScheduledPaymentList != null)
                {
                    foreach (var item in this.ScheduledPaymentList)
                    {
                        // One framed card is built per item and appended in list order, so card
                        // order on screen follows the list.
                        Frame frame = new Frame();
                        frame.BackgroundColor = Color.White;
                        frame.BorderColor = Color.Gray;
                        //Main container stack layout
                        var mainStack = new StackLayout();
                        // The amount text computed next takes its sign from the plain ToString
                        // form and its digits from the currency ("c") form with the first
                        // character dropped, then prefixes Strings.CurrencySymbol. For example,
                        // 12.5 under en-US formats as "$12.50", is trimmed to "12.50" and is shown
                        // as CurrencySymbol + "12.50". This relies on the current culture's
                        // currency pattern starting with a one-character symbol.
                        frame.WidthRequest = 450;

                        //Total fees
                        var totalFeesToDisplay = item.Total_Plus_Fees.ToString().StartsWith("-") ? $"-{Strings.CurrencySymbol}{item.Total_Plus_Fees.ToString("c").Substring(1)}" : $"{Strings.CurrencySymbol}{item.Total_Plus_Fees.ToString("c").Substring(1)}";


                        #region Cell A
                        // First row
                        var label = new Label
                        {
                            FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            TextColor = Color.FromHex("#5e5e5e"),
                            FontAttributes = FontAttributes.Bold,
                            Text = item.Entity_Name,
                            VerticalOptions = LayoutOptions.Center,
                            HorizontalTextAlignment = TextAlignment.Center,
                            WidthRequest = 450
                        };
                         mainStack.Children.Add(label);
                        #endregion


                        #region Cell B and C
                        //Cell B and C
                        var stackcelby = new StackLayout() { HorizontalOptions = LayoutOptions.StartAndExpand, Margin = new Thickness(20, 15, 0, 0) };

                        //Cell B

                        stacklayoutHorizontal = new StackLayout() { Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.CenterAndExpand, Padding = new Thickness(0) };
                        stacklayoutHorizontal.Children.Add(new Label { Text = $"{Strings.LabelTextAccount} #: {item.Account_Num}", HorizontalOptions = LayoutOptions.EndAndExpand, TextColor = Color.FromHex("#47758d"), FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) });

                        stackcelby.Children.Add(stacklayoutHorizontal);


                        // Sixth row payment type
                        stackcelby.Children.Add(new Label { FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)), HorizontalOptions = LayoutOptions.StartAndExpand, TextColor = Color.FromHex("#5e5e5e"), Text = item.Payment_Type });

                        //main stacklayout
                        mainStack.Children.Add(stackcelby);
                        //Cell C

                        //Fourth row date
                        stacklayoutHorizontal = new StackLayout { Margin = new Thickness(0, 10, 0, 0), Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.CenterAndExpand, Padding = new Thickness(0) };
                        // In the custom format MM/dd/yyyy, "/" is replaced by the culture's date
                        // separator. The date, amount and wallet labels each request a width of
                        // 150, which adds up to the card's 450.
                        stacklayoutHorizontal.Children.Add(new Label { Text = $"{item.Order_Date.ToString("MM/dd/yyyy")}", HorizontalOptions = LayoutOptions.StartAndExpand, WidthRequest = 150, TextColor = Color.FromHex("#5e5e5e"), FontSize = Device.GetNamedSize(labelNamedSize, typeof(Label)) });

                        //Fifth row amount
                        stacklayoutHorizontal.Children.Add(new Label { Text = $"{totalFeesToDisplay}", HorizontalOptions = LayoutOptions.StartAndExpand, FontAttributes = FontAttributes.Bold, WidthRequest = 150, TextColor = Color.FromHex("#5e5e5e"), FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)) });

                        //Sixth row wallet
                        stacklayoutHorizontal.Children.Add(new Label { Text = $"{item.Wallet_Name}", HorizontalOptions = LayoutOptions.StartAndExpand, WidthRequest = 150, TextColor = Color.FromHex("#5e5e5e"), FontSize = Device.GetNamedSize(labelNamedSize, typeof(Label)) });
                        mainStack.Children.Add(stacklayoutHorizontal);
                        #endregion

                        #region Last row button

                        // Last row Pay Now btn
                        var stacklayoutMain = new StackLayout() { Margin = new Thickness(0, 10, 0, 0), Orientation = StackOrientation.Horizontal };
                        // The buttons are laid out left to right; the second and third get a
                        // 5-unit left margin as spacing between them.
                        stacklayoutMain.Children.Add(new Button { Text = Strings.ButtonTitlePayNow, HeightRequest = 35, WidthRequest = 100, BackgroundColor = Color.FromHex("#06b700"), TextColor = Color.White, Margin = new Thickness(0, 0, 0, 0) });
                        stacklayoutMain.Children.Add(new Button { Text = Strings.ButtonEditTitle, HeightRequest = 35, WidthRequest = 100, BackgroundColor = Color.FromHex("#003366"), TextColor = Color.White, Margin = new Thickness(5, 0, 0, 0) });
                        stacklayoutMain.Children.Add(new Button { Text = Strings.ButtonTitlePayNow, HeightRequest = 35, WidthRequest = 100, BackgroundColor = Color.FromHex("#898989"), TextColor = Color.White, Margin = new Thickness(5, 0, 0, 0) });
                        mainStack.Children.Add(stacklayoutMain);
                        #endregion

                        frame.Content = mainStack;


                        //Cell A,B,C, Last row add cells to main
                        this.Children.Add(frame);
                    }

                }

            }
            catch (Exception ex)
            {
                // Only the stack trace is passed as detail, after the generic error message. Cards
                // added before the failure stay on screen, because nothing is cleared in the catch
                // block.
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, ex.StackTrace);

            }

        }



    }

}
