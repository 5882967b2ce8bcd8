/*
 * Sets up the autopay summary page: the constructor gives it a SummaryViewModel built from the
 * page's Navigation and the passed save command, then adds a secondary Cancel toolbar item. A
 * MessagingCenter message on "AutoPay_Save" relabels that item to Close. Each time the page
 * appears it runs the view model's OnPageAppearedCommand.
 */
using System;
using JalneTo.Logic.Commands.Autopay;
using JalneTo.Resources;
using JalneTo.Utility;
using JalneTo.ViewModel.Autopay;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalneTo.View.Autopay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SummaryView : ContentPage
    {
        public SummaryView(SaveAutopayCommand saveAutopayCommand)
        {
            InitializeComponent();
            this.BindingContext = new SummaryViewModel(Navigation, saveAutopayCommand);

            AddCancelToolbarButton(isCancelToolbarButtonShow: true);
        }

        #region Events

        /// <summary>
        /// Add toolbar to cancel autopay setup
        /// </summary>
        /// <param name="isCancelToolbarButtonShow">cancel toolbar button is shown or not</param>
        private void AddCancelToolbarButton(bool isCancelToolbarButtonShow)
        {
            // Add cancel button which is bound to the cancel autopay command
            if (isCancelToolbarButtonShow)
            {
                var cancelToolbarItem = new ToolbarItem
                {
                    Text = Strings.ToolbarButtonTextCancel,
                    Order = ToolbarItemOrder.Secondary,
                    Priority = 1
                };

                // The path resolves against the page's BindingContext, so tapping runs the
                // SummaryViewModel's CancelAutopayCommand.
                cancelToolbarItem.SetBinding(MenuItem.CommandProperty, new Binding("CancelAutopayCommand"));
                                
                this.ToolbarItems.Add(cancelToolbarItem);

                // Only messages published with a string sender type under this name reach the
                // handler; the lambda captures this toolbar item.
                MessagingCenter.Subscribe<string>(this, "AutoPay_Save", (sender) => 
                {
                    // Change cancel button text to close after autopay added successfully
                    cancelToolbarItem.Text = Strings.ToolbarButtonTextClose;
                });
            }
        }

        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                (this.BindingContext as SummaryViewModel).OnPageAppearedCommand.Execute(null);
            }
            catch (Exception exception)
            {
                // The exception's stack trace is shown as the dialog detail, and the page stays
                // open.
                await Dialog.ShowErrorDialogAsync(Strings.ErrorMessageOopsSomethingWentWrong, exception.StackTrace);
            }

        }

        #endregion
    }
}
