/*
 * A Xamarin.Forms page for choosing autopay payment methods. Each time it appears it builds a new
 * view model from the page's Navigation and the injected save command, keeping the primary-method
 * visibility flag from any model already bound. The cancel toolbar item is added only when no such
 * model is bound yet, and its command binds by name to the view model's cancel command. The
 * primary and backup list tap handlers wait, then scroll the selected payment method card to the
 * center of its list.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using JalneTo.Logic.Commands.Autopay;
using JalneTo.Resources;
using JalneTo.ViewModel.Autopay;

namespace JalneTo.View.Autopay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddAutopayPaymentMethodsView : ContentPage
    {
        /// <summary>
        /// Set at construction and read only when OnAppearing finds no bound view model, to decide
        /// whether a cancel item is added.
        /// </summary>
        private bool _isCancelToolbarButtonShow;
        /// <summary>
        /// Kept so that every view model created in OnAppearing gets the same save command.
        /// </summary>
        private SaveAutopayCommand _saveAutopayCommand;

        public AddAutopayPaymentMethodsView(SaveAutopayCommand saveAutopayCommand, bool isCancelToolbarButtonShow)
        {
            InitializeComponent();

            _saveAutopayCommand = saveAutopayCommand;
            _isCancelToolbarButtonShow = isCancelToolbarButtonShow;
        }

        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Null when no view model of this type is bound. That case adds the cancel item,
                // so later appearances carry over state instead of adding a second item.
                var tmpModel = BindingContext as AddAutopayPaymentMethodsViewModel;
                var newModel = new AddAutopayPaymentMethodsViewModel(Navigation, _saveAutopayCommand);
                if (tmpModel != null)
                {
                    newModel.IsPrimaryMethodVisible = tmpModel.IsPrimaryMethodVisible;
                }
                else
                {
                    AddCancelToolbarButton(_isCancelToolbarButtonShow);
                }
                // The context is replaced before the command below runs, so the command executes
                // on the new model and not the old one.
                BindingContext = newModel;

                (BindingContext as AddAutopayPaymentMethodsViewModel).OnPageAppearedCommand.Execute(null);
            }
            catch (Exception exception)
            {
                // Any failure while building or starting the view model is shown as an error
                // dialog with the exception's stack trace.
                await Utility.Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, exception.StackTrace);
            }
        }

        private void AddCancelToolbarButton(bool isCancelToolbarButtonShow)
        {
            if (isCancelToolbarButtonShow)
            {
                var cancel = new ToolbarItem
                {
                    Text = Strings.ToolbarButtonTextCancel,
                    Order = ToolbarItemOrder.Primary,
                    Priority = 1
                };
                // A binding by path resolves against the page's BindingContext, so it follows
                // whichever view model OnAppearing has set.
                cancel.SetBinding(MenuItem.CommandProperty, new Binding("CancelAutopayCommand"));
                ToolbarItems.Add(cancel);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // The page pops itself and returns true, which suppresses the default back handling;
            // the pop is not awaited.
            Navigation.PopAsync();
            return true;
        }

        async void primaryTapped_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Requires a selection (index -1 means none) and an existing child at that index
                // before casting it to a payment method view.
                if (primaryPaymentMethodList.SelectedIndex > -1 && 
                    primaryPaymentMethodList._pagerStackLayout != null && 
                    primaryPaymentMethodList._pagerStackLayout.Children != null && 
                    primaryPaymentMethodList._pagerStackLayout.Children[primaryPaymentMethodList.SelectedIndex] != null)
                {
                    await Task.Delay(900);
                    var paymentMethodView = (UserControls.PaymentMethodView)
                        primaryPaymentMethodList._pagerStackLayout.Children[primaryPaymentMethodList.SelectedIndex];
                    // Animates the list's scroll view so the selected card sits in the center.
                    await primaryPaymentMethodList._scrollView.ScrollToAsync(paymentMethodView, ScrollToPosition.Center, true);
                }
            }
            catch (Exception exception)
            {
                await Utility.Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, exception);
            }
        }

        async void backupTapped_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Mirrors the primary handler, applied to the backup list with the same checks,
                // 900 ms delay and centered scroll.
                if (backupPaymentMethodList.SelectedIndex > -1 &&
                    backupPaymentMethodList._pagerStackLayout != null &&
                    backupPaymentMethodList._pagerStackLayout.Children != null &&
                    backupPaymentMethodList._pagerStackLayout.Children[backupPaymentMethodList.SelectedIndex] != null)
                {
                    await Task.Delay(900);
                    var paymentMethodView = (UserControls.PaymentMethodView)
                        backupPaymentMethodList._pagerStackLayout.Children[backupPaymentMethodList.SelectedIndex];
                    await backupPaymentMethodList._scrollView.ScrollToAsync(paymentMethodView, ScrollToPosition.Center, true);
                }
            }
            catch (Exception exception)
            {
                await Utility.Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, exception);
            }
        }
    }
}
