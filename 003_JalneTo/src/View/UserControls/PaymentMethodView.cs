using JalneTo.Logic.Models.Payment;
using Xamarin.Forms;

namespace JalneTo.View.UserControls
{
    /// <summary>
    /// Base of the card and bank tiles: builds the tile, fills it from its payment method and
    /// toggles IsSelected on a tap; PaymentMethodListView keeps one of them selected.
    /// </summary>
    public abstract class PaymentMethodView : StackLayout
    {
        public static readonly BindableProperty IsSelectedProperty =
            BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(PaymentMethodView), false,
                propertyChanged: (bindable, oldValue, newValue) => ((PaymentMethodView)bindable).OnIsSelectedUpdated());

        protected PaymentMethodView(PaymentMethodBaseModel paymentMethod)
        {
            PaymentMethod = paymentMethod;
            CreateView();
            UpdateViewData(paymentMethod);
        }

        public PaymentMethodBaseModel PaymentMethod { get; }

        public bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        public abstract void CreateView();

        public abstract void UpdateViewData(PaymentMethodBaseModel paymentMethodDetails);

        public abstract void OnIsSelectedUpdated();

        protected GestureRecognizer CreateGestureRecognizer()
        {
            var gestureRecognizer = new TapGestureRecognizer();
            gestureRecognizer.Tapped += (sender, e) =>
            {
                if (IsEnabled)
                    IsSelected = !IsSelected;
            };
            return gestureRecognizer;
        }
    }
}
