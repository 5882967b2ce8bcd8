/*
 * A tappable radio button made of an image and a label. The label's text, colour and size are
 * bound to the control's own properties. A tap only ever sets IsChecked to true; unchecking the
 * others is left to whoever handles CheckChanged. CheckChanged fires on every real change of
 * IsChecked, in either direction, whether the change comes from a tap, from code or from a
 * binding.
 */
using System;
using Xamarin.Forms;

namespace JalneTo.View.UserControls
{
    /// <summary>
    /// Raised by UcCustomRadioButton when IsChecked changes; the listeners read the sender.
    /// </summary>
    public class SelectionChangeEventArgs : EventArgs
    {
    }

    /// <summary>
    /// A radio image with a text. A tap checks it; the containing list unchecks the others.
    /// </summary>
    public class UcCustomRadioButton : ContentView
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(UcCustomRadioButton), null);

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(UcCustomRadioButton), Color.Default);

        /// <summary>
        /// A plain number default of 14 when neither XAML nor code sets a size.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(UcCustomRadioButton), 14d);

        /// <summary>
        /// TwoWay lets a tap's check reach the bound view model value. Bindable properties run
        /// propertyChanged only when the value differs, so tapping a button that is already checked
        /// raises no CheckChanged.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(UcCustomRadioButton), false, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((UcCustomRadioButton)bindable).OnCheckChanged());

        private readonly Image _radioImage;

        public event EventHandler<SelectionChangeEventArgs> CheckChanged;

        public UcCustomRadioButton()
        {
            _radioImage = new Image { Source = "radio_gray.png", WidthRequest = 20, HeightRequest = 20 };
            var label = new Label { VerticalTextAlignment = TextAlignment.Center };
            // With source: this the label reads the control's own properties rather than the
            // inherited BindingContext.
            label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            label.SetBinding(Label.TextColorProperty, new Binding(nameof(TextColor), source: this));
            label.SetBinding(Label.FontSizeProperty, new Binding(nameof(FontSize), source: this));
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { _radioImage, label } };

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (sender, e) => IsChecked = true;
            GestureRecognizers.Add(tapGestureRecognizer);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        /// <summary>
        /// The converter lets XAML give a named size such as Medium as well as a number.
        /// </summary>
        [TypeConverter(typeof(FontSizeConverter))]
        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public string GroupName { get; set; }

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        private void OnCheckChanged()
        {
            // Switches the image before notifying, so listeners see the matching image when they
            // read the sender.
            _radioImage.Source = IsChecked ? "radio_green.png" : "radio_gray.png";
            CheckChanged?.Invoke(this, new SelectionChangeEventArgs());
        }
    }
}
