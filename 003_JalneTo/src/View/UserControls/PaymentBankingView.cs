/*
 * Builds a tappable bank-account card in Xamarin.Forms: a background image with the bank name and
 * the masked account and routing numbers drawn over it, and a tick image below it. CreateView
 * builds the control tree and keeps the controls it will later change in fields. UpdateViewData
 * then writes a BankingModel's values into those fields, so it has to run after CreateView.
 * Selection state comes from the base class's IsSelected: _gestureRecognizer_Tapped flips it, and
 * OnIsSelectedUpdated turns it into the tick's visibility. The tick stays hidden while the payment
 * method is EFT blacklisted, whatever the selection.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JalneTo.Logic.Models.Payment;

namespace JalneTo.View.UserControls
{
    /// <summary>
    /// Card view for a BankingModel payment method. Its layout is built entirely in code by the
    /// Create methods below, and it adds its rows to its own Children.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class PaymentBankingView : PaymentMethodView
    {

        #region Constants

        /// <summary>
        /// Resource names are loaded with ImageSource.FromResource, so they must match embedded
        /// resources in the assembly exactly or the images come up empty.
        /// </summary>
        private const string BANKING_BACKGROUND_IMAGE = "JalneTo.Images.banking_full_background.png";
        private const string CHECKBOX_IMAGE = "JalneTo.Images.green_tick.png";
        private const string BANK_IMAGE = "JalneTo.Images.bank_blue.png";
        /// <summary>
        /// Four-character placeholder given to the first three account-number group labels when
        /// they are created.
        /// </summary>
        private const string XXXX_LABEL_TEXT = "XXXX";
        private const string ACCOUNT_NUMBER_LABEL = "Account Number: ";
        private const string ROUTING_NUMBER_LABEL = "Routing Number: ";
        /// <summary>
        /// Mask prefix. UpdateViewData puts it in front of both the account and the routing value,
        /// and the value labels show it alone until data arrives.
        /// </summary>
        private const string NUMBERSTARTWITH = "*****";
        private const string ACCOUNT_NUMBER_TEXT_COLOR = "#585858";
        private const string BANK_NAME_TEXT_COLOR = "#1d67b4";
        private const double ACCOUNT_NUMBER_FONT_SIZE = 16;
        /// <summary>
        /// Shared width for the card background. Together with the 193 height below it sets the box
        /// that the image is fitted into.
        /// </summary>
        private const double BANKING_CARD_WIDTH = 300;

        #endregion

        #region Variables

        /// <summary>
        /// Every control field is null until CreateView runs. Each Create method stores the control
        /// it builds here, so calling a Create method again points the field at the newest control.
        /// </summary>
        private Grid _grid = null;
        private StackLayout _checkboxStackLayout = null;
        private Image _checkboxImage = null;
        private Image _bankImage = null;
        private Image _backgroundImage = null;

        //AccountNumber

        private Label _firstFourAccountNumberLabel = null;
        /// <summary>
        /// The four group labels are built by the Create...AccountNoLabel methods; UpdateViewData
        /// never writes to them.
        /// </summary>
        private Label _secondFourAccountNumberLabel = null;
        private Label _thirdFourAccountNumberLabel = null;
        private Label _fourthFourAccountNumberLabel = null;
        private StackLayout _accountNumberOuterStackLayout = null;
        /// <summary>
        /// Assigned only by CreateRoutingNumberOuterStackLayout.
        /// </summary>
        private StackLayout _routingNumberOuterStackLayout = null;
        private StackLayout _accountNumberInnerStackLayout = null;
        private StackLayout _routingNumberInnerStackLayout = null;
        private StackLayout _bankNameStackLayout = null;
        private Label _bankNameLabel = null;
        private Label _accountNumberHeaderLabel = null;
        /// <summary>
        /// Receives the masked last four digits in UpdateViewData.
        /// </summary>
        private Label _accountNumberValueLabel = null;

        private Label _routingNumberHeaderLabel = null;
        /// <summary>
        /// Receives the masked routing number in UpdateViewData.
        /// </summary>
        private Label _routingNumberValueLabel = null;

        #endregion

        #region Construction

        /// <summary>
        /// Passes the model to the base class and does no layout work of its own, so the control
        /// fields stay null until CreateView runs.
        /// </summary>
        public PaymentBankingView(BankingModel banking) : base(banking)
        {
            
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Turns a change of the base IsSelected value into tick visibility. It relies on
        /// CreateView having already created _checkboxStackLayout.
        /// </summary>
        public override void OnIsSelectedUpdated() => UpdateCheckbox();

        #endregion

        #region Create View

        /// <summary>
        /// Builds the whole card. It has to run before UpdateViewData or UpdateCheckbox, because
        /// both dereference fields set here.
        /// </summary>
        public override void CreateView()
        {
            CreateBankingStackLayout();
        }
        /// <summary>
        /// Fills the labels from the model, for example LastFour "1234" becomes "*****1234" and
        /// RoutingNumber "123456789" becomes "*****123456789". Any other PaymentMethodBaseModel
        /// subtype leaves the labels as they are.
        /// </summary>
        public override void UpdateViewData(PaymentMethodBaseModel paymentMethodDetails)
        {
            if(paymentMethodDetails is BankingModel)
            {
               
                var banking = paymentMethodDetails as BankingModel;
                if(banking != null)
                {
                    // Only the last four digits are shown, behind the mask. The routing number
                    // below is appended in full.
                    _accountNumberValueLabel.Text = NUMBERSTARTWITH + banking.LastFour;
                    _routingNumberValueLabel.Text = NUMBERSTARTWITH + banking.RoutingNumber;
                    _bankNameLabel.Text = banking.BankName;
                }
            }
        }

        #region Banking Stack layout

        /// <summary>
        /// Configures this view itself (margin, padding, zero spacing), then stacks the card grid
        /// and the tick layouts under it and attaches the tap recognizer from the base class.
        /// </summary>
        private void CreateBankingStackLayout()
        {
            Margin = new Thickness(5, 0);
            Padding = new Thickness(0, 10);
            HorizontalOptions = LayoutOptions.CenterAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;
            Spacing = 0;
            // The grid must be added first. The tick layout's negative top margin then lifts it
            // into the lower edge of the card.
            Children.Add(CreateGridLayout());
            Children.Add(CreateCheckboxStackLayout());
            Children.Add(CreateCheckboxStackLayout());
            GestureRecognizers.Add(CreateGestureRecognizer());
        }


        #region Create Grid Layout
        /// <summary>
        /// Both children go into the grid's single default cell, so the text stack is drawn on top
        /// of the background image rather than beside it.
        /// </summary>
        private Grid CreateGridLayout()
        {
            _grid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, 10)
            };
            _grid.Children.Add(CreateBankingBackgroundImage());
            // Padding of 20, 40, 20, 20 keeps the bank name and numbers inside the card artwork.
            // The larger top inset leaves room at the top of the image.
            _grid.Children.Add(new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(20, 40, 20, 20),
                Children =
                {
                    CreateBankNameStackLayout(),
                    CreateAccountNumberOuterStackLayout()
                }
            });
            return _grid;
        }
        #endregion

        #region Create Checkbox Layout
        /// <summary>
        /// Starts hidden; UpdateCheckbox is what shows it. Its -35 top margin against the grid's 10
        /// bottom margin places it about 25 units up into the card area, which is the tick's own
        /// height.
        /// </summary>
        private StackLayout CreateCheckboxStackLayout()
        {
            _checkboxStackLayout = new StackLayout
            {
                IsVisible = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, -35, 0, 5),
                Children =
                {
                    CreateCheckboxImage()
                }
            };

            return _checkboxStackLayout;
        }
        /// <summary>
        /// A 25 by 25 tick pinned to the end of its layout, so it rests at the bottom of the
        /// overlapping strip.
        /// </summary>
        private Image CreateCheckboxImage()
        {
            _checkboxImage = new Image
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                Source = ImageSource.FromResource(CHECKBOX_IMAGE),
                HeightRequest = 25,
                WidthRequest = 25
            };
            return _checkboxImage;
        }
        #endregion

        #region Create Background Image

        /// <summary>
        /// AspectFit scales the artwork to fit within 300 by 193 without cropping or distorting it,
        /// which can leave empty bands on one side.
        /// </summary>
        private Image CreateBankingBackgroundImage()
        {
            _backgroundImage = new Image { Source = ImageSource.FromResource(BANKING_BACKGROUND_IMAGE), Aspect = Aspect.AspectFit, HeightRequest = 193, WidthRequest = BANKING_CARD_WIDTH };
            return _backgroundImage;
        }
        #endregion

        #region Account Numbers

        /// <summary>
        /// Placeholder group anchored to the left edge of its row.
        /// </summary>
        private Label CreateFirstAccountNoLabel()
        {
            _firstFourAccountNumberLabel = new Label
            {
                Text = XXXX_LABEL_TEXT,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.FromHex(ACCOUNT_NUMBER_TEXT_COLOR),
                FontSize = ACCOUNT_NUMBER_FONT_SIZE
            };
            return _firstFourAccountNumberLabel;
        }

        /// <summary>
        /// The second and third groups are centred, so in a horizontal row they share the space
        /// between the outer groups.
        /// </summary>
        private Label CreateSecondAccountNoLabel()
        {
            _secondFourAccountNumberLabel = new Label
            {
                Text = XXXX_LABEL_TEXT,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex(ACCOUNT_NUMBER_TEXT_COLOR),
                FontSize = ACCOUNT_NUMBER_FONT_SIZE
            };
            return _secondFourAccountNumberLabel;
        }

        private Label CreateThirdAccountNoLabel()
        {
            _thirdFourAccountNumberLabel = new Label
            {
                Text = XXXX_LABEL_TEXT,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex(ACCOUNT_NUMBER_TEXT_COLOR),
                FontSize = ACCOUNT_NUMBER_FONT_SIZE
            };
            return _thirdFourAccountNumberLabel;
        }

        /// <summary>
        /// Right-aligned closing group. Unlike the other three it gets no placeholder text, so it
        /// stays blank until something sets Text.
        /// </summary>
        private Label CreateFourthAccountNoLabel()
        {
            _fourthFourAccountNumberLabel = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                TextColor = Color.FromHex(ACCOUNT_NUMBER_TEXT_COLOR),
                FontSize = ACCOUNT_NUMBER_FONT_SIZE
            };
            return _fourthFourAccountNumberLabel;
        }
        #endregion

        #region Bank Name

        /// <summary>
        /// Anchored to the top of the card's text stack, above the account and routing rows.
        /// </summary>
        private StackLayout CreateBankNameStackLayout()
        {
            _bankNameStackLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                Children =
                {
                    CreateBankNameLabel()
                }
            };

            return _bankNameStackLayout;
        }

        /// <summary>
        /// A fixed 200-unit width with word wrap makes long bank names break onto extra lines
        /// instead of running past the card art.
        /// </summary>
        private Label CreateBankNameLabel()
        {
            _bankNameLabel = new Label
            {
                TextColor = Color.FromHex(BANK_NAME_TEXT_COLOR),
                LineBreakMode = LineBreakMode.WordWrap,
                WidthRequest = 200

            };
            return _bankNameLabel;
        }

        /// <summary>
        /// 60 by 40 bank icon taken from the embedded BANK_IMAGE resource.
        /// </summary>
        private Image CreateBankImage()
        {
            _bankImage = new Image
            {
                Source = ImageSource.FromResource(BANK_IMAGE),
                HeightRequest = 40,
                WidthRequest = 60,
            };
            return _bankImage;
        }
        #endregion

        #region Account Number

        /// <summary>
        /// Vertical stack with the account row above the routing row, centred in the space left
        /// below the bank name.
        /// </summary>
        private StackLayout CreateAccountNumberOuterStackLayout()
        {
            _accountNumberOuterStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    CreateAccountNumberInnerStackLayout(),
                    CreateRoutingNumberInnerStackLayout()

                }
            };

            return _accountNumberOuterStackLayout;
        }
        /// <summary>
        /// Wraps a fresh routing row in a horizontal stack. Because
        /// CreateRoutingNumberInnerStackLayout overwrites _routingNumberInnerStackLayout and
        /// _routingNumberValueLabel, calling this changes which label UpdateViewData writes to.
        /// </summary>
        private StackLayout CreateRoutingNumberOuterStackLayout()
        {
            _routingNumberOuterStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                  
                    CreateRoutingNumberInnerStackLayout()

                }
            };

            return _routingNumberOuterStackLayout;
        }
        /// <summary>
        /// One horizontal row: the header expands from the start and the value from the end, so the
        /// caption sits left and the number is pushed to the right. The 5-unit bottom margin
        /// separates it from the routing row.
        /// </summary>
        private StackLayout CreateAccountNumberInnerStackLayout()
        {
            _accountNumberInnerStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 0, 0, 5),
                Children =
                {
                    CreateAccountNumberHeader(),
                    CreateAccountNumberValue()
                }
            };

            return _accountNumberInnerStackLayout;
        }

        /// <summary>
        /// Static caption in the shared account-number colour and font size.
        /// </summary>
        private Label CreateAccountNumberHeader()
        {
            _accountNumberHeaderLabel = new Label
            {
                Text = ACCOUNT_NUMBER_LABEL,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                TextColor = Color.FromHex(ACCOUNT_NUMBER_TEXT_COLOR),
                FontSize = ACCOUNT_NUMBER_FONT_SIZE
            };
            return _accountNumberHeaderLabel;
        }

        /// <summary>
        /// Shows only the mask until UpdateViewData supplies the digits.
        /// </summary>
        private Label CreateAccountNumberValue()
        {
            _accountNumberValueLabel = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Start,
                Text = NUMBERSTARTWITH,
                TextColor = Color.FromHex(ACCOUNT_NUMBER_TEXT_COLOR),
                FontSize = ACCOUNT_NUMBER_FONT_SIZE
            };
            return _accountNumberValueLabel;
        }

        #endregion

        #region Routing Number
        /// <summary>
        /// Same header-left, value-right pattern as the account row, but without a bottom margin,
        /// because it is the last row.
        /// </summary>
        private StackLayout CreateRoutingNumberInnerStackLayout()
        {
            _routingNumberInnerStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Children =
                {
                    CreateRoutingNumberHeader(),
                    CreateRoutingNumberValue()
                }
            };

            return _routingNumberInnerStackLayout;
        }
        private Label CreateRoutingNumberHeader()
        {
            _routingNumberHeaderLabel = new Label
            {
                Text = ROUTING_NUMBER_LABEL,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                TextColor = Color.FromHex(ACCOUNT_NUMBER_TEXT_COLOR),
                FontSize = ACCOUNT_NUMBER_FONT_SIZE
            };
            return _routingNumberHeaderLabel;
        }

        /// <summary>
        /// Holds the masked routing number. It starts as the mask alone.
        /// </summary>
        private Label CreateRoutingNumberValue()
        {
            _routingNumberValueLabel = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Start,
                Text = NUMBERSTARTWITH,
                TextColor = Color.FromHex(ACCOUNT_NUMBER_TEXT_COLOR),
                FontSize = ACCOUNT_NUMBER_FONT_SIZE
            };
            return _routingNumberValueLabel;
        }


        #endregion
        #endregion

        #endregion

        #region Events

        /// <summary>
        /// Inverts IsSelected on each call, so two taps in a row return the card to its previous
        /// state.
        /// </summary>
        void _gestureRecognizer_Tapped(object sender, EventArgs e) => IsSelected = !IsSelected;

        #endregion

        #region Private Methods

        /// <summary>
        /// First mirrors IsSelected into the tick's visibility, then forces it off for blacklisted
        /// EFT methods. A selected, blacklisted card therefore shows no tick.
        /// </summary>
        private void UpdateCheckbox()
        {
            _checkboxStackLayout.IsVisible = IsSelected;
            if (PaymentMethod.IsEftBlacklisted && _checkboxStackLayout.IsVisible)
                _checkboxStackLayout.IsVisible = false;
        }

        #endregion
    }
}
