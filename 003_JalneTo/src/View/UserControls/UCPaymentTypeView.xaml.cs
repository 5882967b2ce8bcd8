/*
 * Builds a vertical list of radio buttons from a fixed two-entry payment-option list and keeps the
 * bindable SelectedItem and the buttons' checked states in step. The constructor calls
 * UpdateDisplay, which fills the list, selects the first entry when nothing is selected, and
 * creates one button per entry. A user tap goes through RadioButton_CheckedChanged, which sets
 * SelectedItem and unchecks the other buttons. A change to SelectedItem from a binding goes
 * through SyncCheckedButtons. The shared _syncingChecks flag keeps these two paths from feeding
 * back into each other, and entries are matched to buttons by Title text, not by Id.
 */
using System;
using System.Collections.Generic;
using JalneTo.ViewModel;
using JalneTo.ViewModel.Autopay;
using JalneTo.JalneToStyles;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalneTo.View.UserControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class UCPaymentTypeRadioButtonList : StackLayout
    {
        /// <summary>
        /// Every change of SelectedItem, whether it comes from a binding or from a tap, re-syncs
        /// the buttons through SyncCheckedButtons.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty =
        BindableProperty.Create(propertyName: "SelectedItem", returnType: typeof(PaymenFrequency), declaringType: typeof(UCPaymentTypeRadioButtonList), defaultValue: null,
            propertyChanged: (bindable, oldValue, newValue) => ((UCPaymentTypeRadioButtonList)bindable).SyncCheckedButtons());

        /// <summary>
        /// True only while SyncCheckedButtons is writing IsChecked, so the check-change handler
        /// ignores any events raised by those writes instead of treating them as taps.
        /// </summary>
        bool _syncingChecks = false;

        private void SyncCheckedButtons()
        {
            // A null selection leaves the buttons as they are.
            if (SelectedItem == null)
                return;
            _syncingChecks = true;
            foreach (Xamarin.Forms.View view in this.Children)
            {
                if (view.GetType() == typeof(UcCustomRadioButton))
                {
                    UcCustomRadioButton button = (UcCustomRadioButton)view;
                    // Checks exactly the buttons whose text equals the selected Title; e.g. with
                    // SelectedItem 'PAY NOW', that button is checked and 'SCHEDULE PAYMENT ON' is
                    // cleared.
                    button.IsChecked = button.Text == SelectedItem.Title;
                }
            }
            _syncingChecks = false;
        }


        public PaymenFrequency SelectedItem
        {
            get { return (PaymenFrequency)GetValue(SelectedItemProperty); }
            set { this.SetValue(SelectedItemProperty, value); }
        }


        List<PaymenFrequency> _paymentFrequencyList = null;
        public List<PaymenFrequency> PaymentFrequencyList
        {
            get
            {
                return _paymentFrequencyList;
            }
            set
            {
                _paymentFrequencyList = value;
            }
        }

        public UCPaymentTypeRadioButtonList()
        {
            UpdateDisplay();
        }


        public void UpdateDisplay()
        {

            try
            {
                PaymentFrequencyList = GetPaymentFrequencyLists();
                //Set default non empty payment frequency list if none is selected
                if (SelectedItem == null)
                    SelectedItem = PaymentFrequencyList[0];

                //radio button list implementation
                if (PaymentFrequencyList != null && PaymentFrequencyList.Count > 0)
                {
                    // Clearing first means a repeated call replaces the buttons rather than
                    // appending a second set.
                    this.Children.Clear();
                    foreach (PaymenFrequency obj in PaymentFrequencyList)
                    {
                        UcCustomRadioButton radioButton = new UcCustomRadioButton()
                        {
                            Text = obj.Title,
                            GroupName = "PaymentFrequency",
                            Margin = new Thickness(30, 0, 0, 0),
                            TextColor = Color.FromHex("#2e4766"),
                            FontSize = JalneToAppStyle.IsTab ? 20 : 15,
                            IsChecked = (obj.Title == SelectedItem.Title ? true : false)
                        };
                        radioButton.CheckChanged += RadioButton_CheckedChanged;
                        this.Children.Add(radioButton);
                    }

                }
            }

            catch (Exception)
            {
            }
        }

        void RadioButton_CheckedChanged(object sender, SelectionChangeEventArgs e)
        {
            var button = (UcCustomRadioButton)sender;

            // Only a button turning on counts; unchecking events and events raised during a sync
            // are ignored.
            if (button.IsChecked && !_syncingChecks)
            {
                // Maps the tapped button back to its entry by Title; if no title matches,
                // SelectedItem becomes null and the sync step leaves the buttons alone.
                var checkedValue = PaymentFrequencyList.FindLast((obj) => obj.Title == button.Text.ToString());
                SelectedItem = checkedValue;

                foreach (Xamarin.Forms.View view in this.Children)
                {
                    if (view.GetType() == typeof(UcCustomRadioButton))
                    {
                        UcCustomRadioButton unSelectedButton = (UcCustomRadioButton)view;
                        if (unSelectedButton != sender)
                        {
                            unSelectedButton.IsChecked = false;
                        }

                    }

                }
            }
        }

        private List<PaymenFrequency> GetPaymentFrequencyLists()
        {
            List<PaymenFrequency> lstPaymentFrequency = new List<PaymenFrequency>()
                {
                new PaymenFrequency(){ Id = 1,Title = "PAY NOW"},
                new PaymenFrequency(){ Id = 2,Title = "SCHEDULE PAYMENT ON"},
                };

            return lstPaymentFrequency;

        }

    }


}
