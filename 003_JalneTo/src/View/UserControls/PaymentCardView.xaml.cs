/*
 * Draws a saved payment card as a card-shaped picture that the user can tap to select. CreateView
 * builds the layout once and stores each label, image and stack layout it will change later in
 * fields. UpdateViewData then fills those fields from a CardModel: the last four digits, the owner
 * name, the expiry as MM/YY, a background image chosen by card type, and an expired stamp when the
 * expiry month is over. OnIsSelectedUpdated shows or hides a tick under the card to match
 * IsSelected. CreateView must run before the other two, because they use fields that are still
 * null until the layout is built.
 */
using JalneTo.Logic.Models.Payment;
using JalneTo.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;

namespace JalneTo.View.UserControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentCardView : PaymentMethodView
    {
        /// <summary>
        /// Names of embedded resources loaded with ImageSource.FromResource, one background per
        /// card type that GetCardBackgroundImage recognises, plus a fallback for every other type.
        /// </summary>
        private const string VISA_BACKGROUND_IMAGE = "JalneTo.Images.visa_full_card_background.png";
        private const string MASTERCARD_BACKGROUND_IMAGE = "JalneTo.Images.mastercard_full_card_background.png";
        private const string AMERICAN_EXPRESS_BACKGROUND_IMAGE = "JalneTo.Images.american_express_full_card_background.png";
        private const string JCB_BACKGROUND_IMAGE = "JalneTo.Images.jcb_full_card_background.png";
        private const string DISCOVER_BACKGROUND_IMAGE = "JalneTo.Images.discover_full_card_background.png";
        private const string OTHER_BACKGROUND_IMAGE = "JalneTo.Images.other_full_card_background.png";
        private const string CHECKBOX_IMAGE = "JalneTo.Images.green_tick.png";
        private const string EXPIRED_STAMP_IMAGE = "JalneTo.Images.expired_stamp.png";

        /// <summary>
        /// Placeholder shown in the first three digit groups; only the fourth group gets real
        /// digits.
        /// </summary>
        private const string XXXX_LABEL_TEXT = "XXXX";

        /// <summary>
        /// White caption text for the "card holder" and "expires" headings, drawn small and partly
        /// transparent so the values under them stand out.
        /// </summary>
        private const string CARD_HOLDER_EXPIRES_LABEL_COLOR = "#FFFFFF";
        private const int CARD_HOLDER_EXPIRES_LABEL_FONT = 8;
        private const double CARD_HOLDER_EXPIRES_LABEL_OPACITY = 0.7;

        private const string CARD_HOLDER_EXPIRES_DATE_VALUE_TEXT_COLOR = "#FFFFFF";
        private const double CARD_HOLDER_EXPIRES_DATE_VALUE_FONT_SIZE = 16;

        private const string CARD_NUMBER_COLOR = "#FFFFFF";
        private const double CARD_NUMBER_FONT_SIZE = 16;

        /// <summary>
        /// Built once by the Create* methods and used again by UpdateViewData and UpdateCheckbox;
        /// each is null until CreateView has run.
        /// </summary>
        private Grid _grid = null;

        private StackLayout _checkboxStackLayout = null;
        private Image _checkboxImage = null;

        private Image _backgroundImage = null;

        private Label _firstFourCardNumberLabel = null;
        private Label _secondFourCardNumberLabel = null;
        private Label _thirdFourCardNumberLabel = null;
        private Label _fourthFourCardNumberLabel = null;

        private StackLayout _cardNumberOuterStackLayout = null;
        private StackLayout _cardNumberInnerStackLayout = null;

        private StackLayout _cardHolderAndExpiresStackLayout = null;
        private StackLayout _cardHolderStackLayout = null;
        private StackLayout _expiresStampStackLayout = null;
        private StackLayout _expiresDateStackLayout = null;

        private Label _cardHolderValueLabel = null;
        private Label _cardExpiresDateLabel = null;

        /// <summary>
        /// Passes the card to the base view; this constructor builds no layout itself.
        /// </summary>
        public PaymentCardView(CardModel card) : base(card)
        {
        }

        /// <summary>
        /// Keeps the tick in step with the selection state each time the base view reports a
        /// change.
        /// </summary>
        public override void OnIsSelectedUpdated()
        {
            UpdateCheckbox();
        }

        /// <summary>
        /// Builds the whole layout tree and fills the fields; call it before UpdateViewData or
        /// OnIsSelectedUpdated.
        /// </summary>
        public override void CreateView()
        {
            CreateCardStackLayout();
        }


        /// <summary>
        /// Updates the view only when it is given a CardModel; any other PaymentMethodBaseModel
        /// leaves the view as it is.
        /// </summary>
        public override void UpdateViewData(PaymentMethodBaseModel paymentMethodDetails)
        {
            if (paymentMethodDetails is CardModel)
            {
                var card = paymentMethodDetails as CardModel;
                if (card != null)
                {
                    // Only the last group shows real digits; the other three keep their XXXX
                    // placeholder.
                    _fourthFourCardNumberLabel.Text = card.LastFour;

                    // A card stays valid through the last day of its expiry month. For example,
                    // 02/2024 gives DaysInMonth = 29, so expiredDate is 2024-02-29 and the stamp
                    // first appears on 2024-03-01. DaysInMonth throws if the month is outside 1 to
                    // 12 or the year is outside 1 to 9999.
                    int days = DateTime.DaysInMonth(card.ExpirationYear, card.ExpirationMonth);
                    var expiredDate = new DateTime(card.ExpirationYear, card.ExpirationMonth, days);

                    // Builds today's date with the time set to midnight, so the comparison is by
                    // date only and a card is not expired on its last valid day.
                    var currentDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

                    if(expiredDate < currentDate)
                    {
                        // The stamp starts hidden; this branch only turns it on.
                        _expiresStampStackLayout.IsVisible = true;
                    }

                    _cardHolderValueLabel.Text = card.OwnerName;
                    // The month is padded to two digits, and a year longer than two digits keeps
                    // everything after its first two characters. Month 3 with year 2027 gives
                    // "03/27"; a year stored as 27 stays "27".
                    _cardExpiresDateLabel.Text = $"{card.ExpirationMonth.ToString("D2")}/{(card.ExpirationYear.ToString().Length <= 2 ? card.ExpirationYear.ToString() : card.ExpirationYear.ToString().Substring(2))}";
                    _backgroundImage.Source = GetCardBackgroundImage(card.CardType);
                }
            }
        }

        /// <summary>
        /// Sets this view's own spacing and alignment, then stacks three children in order: the
        /// card, the expired stamp and the tick. The negative top margins of the last two depend on
        /// this order.
        /// </summary>
        private void CreateCardStackLayout()
        {
            Margin = new Thickness(5, 0);
            Padding = new Thickness(0, 10);
            HorizontalOptions = LayoutOptions.CenterAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;
            Spacing = 0;

            Children.Add(CreateGridLayout());
            Children.Add(CreateExpiresStampStackLayout());
            Children.Add(CreateCheckboxStackLayout());

            GestureRecognizers.Add(CreateGestureRecognizer());
        }

        private Grid CreateGridLayout()
        {
            // Grid children with no row or column set share one cell, so the text stack is drawn
            // on top of the background image.
            _grid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0,0,0,10),
                Children =
                {
                    CreateCardBackgroundImage(),
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Padding = new Thickness(20, 40, 20, 20),
                        Children =
                        {
                            CreateCardNumberOuterStackLayout(),
                            CreateCardHolderAndExpiresStackLayout()
                        }
                    }
                }
            };

            return _grid;
        }

        private StackLayout CreateExpiresStampStackLayout()
        {
            // The -180 top margin pulls the stamp up over the card it follows in the stack. It is
            // hidden until UpdateViewData finds the card expired.
            _expiresStampStackLayout = new StackLayout
            {
                IsVisible = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, -180, 0, 0),
                Children =
                {
                    new Image
                    {
                        // The stamp image is fixed, so it is loaded here once and never changed.
                        Source = ImageSource.FromResource(EXPIRED_STAMP_IMAGE),
                        Aspect = Aspect.AspectFit,
                        HeightRequest = 150,
                        WidthRequest = 250
                    }
                }
            };

            return _expiresStampStackLayout;
        }

        private StackLayout CreateCheckboxStackLayout()
        {
            // Hidden at first; UpdateCheckbox shows it. The -35 top margin pulls the tick up
            // toward the bottom edge of the card.
            _checkboxStackLayout = new StackLayout
            {
                IsVisible = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, -35, 0, 5),
                Children = { CreateCheckboxImage() }
            };

            return _checkboxStackLayout;
        }

        private Image CreateCheckboxImage()
        {
            // The tick image never changes; only its container's visibility is switched.
            _checkboxImage = new Image
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                Source = ImageSource.FromResource(CHECKBOX_IMAGE),
                HeightRequest = 25,
                WidthRequest = 25
            };

            return _checkboxImage;
        }

        private Image CreateCardBackgroundImage()
        {
            // No source is set here; UpdateViewData sets it through GetCardBackgroundImage once
            // the card type is known. The size requests give the card's shape, which the stamp's
            // margin is set against.
            _backgroundImage = new Image
            {
                Aspect = Aspect.AspectFit,
                HeightRequest = 193,
                WidthRequest = 300
            };

            return _backgroundImage;
        }

        /// <summary>
        /// Checks the card types in order and returns the first match. Any other CardTypes value,
        /// including ones added later, gets the generic background.
        /// </summary>
        private ImageSource GetCardBackgroundImage(CardTypes cardType)
        {
            if (cardType == CardTypes.Visa)
            {
                return ImageSource.FromResource(VISA_BACKGROUND_IMAGE);
            }
            else if (cardType == CardTypes.MasterCard)
            {
                return ImageSource.FromResource(MASTERCARD_BACKGROUND_IMAGE);
            }
            else if (cardType == CardTypes.AmericanExpress)
            {
                return ImageSource.FromResource(AMERICAN_EXPRESS_BACKGROUND_IMAGE);
            }
            else if (cardType == CardTypes.JCB)
            {
                return ImageSource.FromResource(JCB_BACKGROUND_IMAGE);
            }
            else if (cardType == CardTypes.Discover)
            {
                return ImageSource.FromResource(DISCOVER_BACKGROUND_IMAGE);
            }

            return ImageSource.FromResource(OTHER_BACKGROUND_IMAGE);

        }

        private Label CreateFirstCardNoLabel()
        {
            // The four digit labels use Start, Center, Center and End alignment. The first sits at
            // the left, the last at the right, and the middle two share the space between them.
            _firstFourCardNumberLabel = new Label
            {
                Text = XXXX_LABEL_TEXT,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.FromHex(CARD_NUMBER_COLOR),
                FontSize = CARD_NUMBER_FONT_SIZE
            };

            return _firstFourCardNumberLabel;
        }

        private Label CreateSecondCardNoLabel()
        {
            _secondFourCardNumberLabel = new Label
            {
                Text = XXXX_LABEL_TEXT,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex(CARD_NUMBER_COLOR),
                FontSize = CARD_NUMBER_FONT_SIZE
            };

            return _secondFourCardNumberLabel;
        }

        private Label CreateThirdCardNoLabel()
        {
            _thirdFourCardNumberLabel = new Label
            {
                Text = XXXX_LABEL_TEXT,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex(CARD_NUMBER_COLOR),
                FontSize = CARD_NUMBER_FONT_SIZE
            };

            return _thirdFourCardNumberLabel;
        }

        private Label CreateFourthCardNoLabel()
        {
            // Has no placeholder text; UpdateViewData sets it to LastFour.
            _fourthFourCardNumberLabel = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                TextColor = Color.FromHex(CARD_NUMBER_COLOR),
                FontSize = CARD_NUMBER_FONT_SIZE
            };

            return _fourthFourCardNumberLabel;
        }

        private StackLayout CreateCardNumberOuterStackLayout()
        {
            // The outer horizontal layout holds only the inner row of digit groups and centres
            // that row vertically within the card.
            _cardNumberOuterStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { CreateCardNumberInnerStackLayout() }
            };

            return _cardNumberOuterStackLayout;
        }

        private StackLayout CreateCardNumberInnerStackLayout()
        {
            // The digit groups are added in reading order. UpdateViewData writes only to the
            // fourth one.
            _cardNumberInnerStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Children =
                {
                    CreateFirstCardNoLabel(),
                    CreateSecondCardNoLabel(),
                    CreateThirdCardNoLabel(),
                    CreateFourthCardNoLabel()
                }
            };

            return _cardNumberInnerStackLayout;
        }

        private StackLayout CreateCardHolderAndExpiresStackLayout()
        {
            // Placed at the bottom of the card's text area, with the holder block on the left and
            // the expiry block pushed to the right.
            _cardHolderAndExpiresStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    CreateCardHolderStackLayout(),
                    CreateCardExpiresStackLayout()
                }
            };

            return _cardHolderAndExpiresStackLayout;
        }

        private StackLayout CreateCardHolderStackLayout()
        {
            _cardHolderStackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Children =
                {
                    new Label
                    {
                        // Caption text comes from the localised Strings resources; only the value
                        // label below it changes with the card.
                        Text = Strings.LabelCapitalTextCardHolder,
                        TextColor = Color.FromHex(CARD_HOLDER_EXPIRES_LABEL_COLOR),
                        FontSize = CARD_HOLDER_EXPIRES_LABEL_FONT,
                        Opacity = CARD_HOLDER_EXPIRES_LABEL_OPACITY
                    },
                    CreateCardHolderValueLabel()
                }
            };

            return _cardHolderStackLayout;
        }

        private Label CreateCardHolderValueLabel()
        {
            // Empty until UpdateViewData writes OwnerName into it.
            _cardHolderValueLabel = new Label
            {
                TextColor = Color.FromHex(CARD_HOLDER_EXPIRES_DATE_VALUE_TEXT_COLOR),
                FontSize = CARD_HOLDER_EXPIRES_DATE_VALUE_FONT_SIZE
            };

            return _cardHolderValueLabel;
        }

        private StackLayout CreateCardExpiresStackLayout()
        {
            // EndAndExpand pushes the expiry block to the right edge, opposite the holder block.
            _expiresDateStackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Children = {
                    new Label
                    {
                        // Localised caption, styled the same as the card holder caption.
                        Text = Strings.LabelCapitalTextExpires,
                        TextColor =Color.FromHex(CARD_HOLDER_EXPIRES_LABEL_COLOR),
                        FontSize = CARD_HOLDER_EXPIRES_LABEL_FONT,
                        Opacity = CARD_HOLDER_EXPIRES_LABEL_OPACITY
                    },
                    CreateCardExpiresValueLabel()
                }
            };

            return _expiresDateStackLayout;
        }

        private Label CreateCardExpiresValueLabel()
        {
            // Empty until UpdateViewData writes the MM/YY text into it.
            _cardExpiresDateLabel = new Label
            {
                TextColor = Color.FromHex(CARD_HOLDER_EXPIRES_DATE_VALUE_TEXT_COLOR),
                FontSize = CARD_HOLDER_EXPIRES_DATE_VALUE_FONT_SIZE
            };

            return _cardExpiresDateLabel;
        }

        /// <summary>
        /// Flips the selection. Setting IsSelected in the base view is what leads to
        /// OnIsSelectedUpdated and the tick update.
        /// </summary>
        private void _gestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Toggles the current value, so two taps return the view to its first state.
                this.IsSelected = !IsSelected;
            }
            catch (Exception)
            {

                // Passes any exception on unchanged; nothing is handled here.
                throw;
            }          
        }

        /// <summary>
        /// Shows the tick only while the view is selected. It needs CreateView to have built
        /// _checkboxStackLayout first.
        /// </summary>
        private void UpdateCheckbox()
        {
            _checkboxStackLayout.IsVisible = this.IsSelected;
        }
    }
}
