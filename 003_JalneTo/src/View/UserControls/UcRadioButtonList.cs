/*
 * Offers five payment frequencies as a vertical group of radio buttons and exposes the chosen one
 * as the bindable SelectedItem. The frequency titles come from localized resource strings. The
 * constructor builds the list through UpdateDisplay and selects its first entry if nothing was
 * bound. Taps flow through RadioButton_CheckedChanged into SelectedItem, and SelectedItem changes
 * flow back to the buttons through SyncCheckedButtons; _syncingChecks stops the two paths from
 * re-triggering each other. Buttons and entries are linked only by their displayed Title.
 */
using System;
using System.Collections.Generic;
using JalneTo.ViewModel;
using JalneTo.ViewModel.Autopay;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalneTo.View.UserControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class UcRadioButtonList : StackLayout
    {
        /// <summary>
        /// Any new SelectedItem, including one set by the tap handler itself, rechecks the buttons
        /// to match it.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty =
        BindableProperty.Create(propertyName: "SelectedItem", returnType: typeof(PaymenFrequency), declaringType: typeof(UcRadioButtonList), defaultValue: null,
            propertyChanged: (bindable, oldValue, newValue) => ((UcRadioButtonList)bindable).SyncCheckedButtons());

        /// <summary>
        /// Set for the span of SyncCheckedButtons; while it is true, check changes are not read as
        /// user choices.
        /// </summary>
        bool _syncingChecks = false;

        private void SyncCheckedButtons()
        {
            if (SelectedItem == null)
                return;
            _syncingChecks = true;
            foreach (Xamarin.Forms.View view in this.Children)
            {
                if (view.GetType() == typeof(UcCustomRadioButton))
                {
                    UcCustomRadioButton button = (UcCustomRadioButton)view;
                    // With the quarterly entry selected, only the button whose text equals that
                    // entry's Title stays checked; every other button is set unchecked.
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

        public UcRadioButtonList()
        {
            UpdateDisplay();
        }


        public void UpdateDisplay()
        {
          
            try
            {
                // The list is rebuilt from resources on every call, and a bound SelectedItem is
                // matched to the new entries by Title, not by reference.
                PaymentFrequencyList = GetPaymentFrequencyLists();
                //Set default non empty payment frequency list if none is selected
                if (SelectedItem == null)
                    SelectedItem = PaymentFrequencyList[0];

                //radio button list implementation
                if (PaymentFrequencyList != null && PaymentFrequencyList.Count > 0)
                {
                    this.Children.Clear();
                    foreach (PaymenFrequency obj in PaymentFrequencyList)
                    {
                        UcCustomRadioButton radioButton = new UcCustomRadioButton()
                        {
                            Text = obj.Title,
                            GroupName = "PaymentFrequency",
                            Margin = new Thickness(30, 0, 0, 0),
                            TextColor = Color.FromHex("#2e4766"),
                            FontSize = JalneToStyles.JalneToAppStyle.IsTab ? 20: 15,
                            IsChecked = (obj.Title == SelectedItem.Title ? true:false)
                        };
                        radioButton.CheckChanged += RadioButton_CheckedChanged;
                        this.Children.Add(radioButton);
                    }

                }
            }

            catch (Exception )
            {
            }
        }

        void RadioButton_CheckedChanged(object sender, SelectionChangeEventArgs e)
        {
            var button = (UcCustomRadioButton)sender;
            
            // A button being unchecked, or any change made during a sync, does not alter the
            // selection.
            if (button.IsChecked && !_syncingChecks)
            {
                // FindLast picks the last entry with this title; a title that is not in the list
                // sets SelectedItem to null.
                var checkedValue = PaymentFrequencyList.FindLast((obj) => obj.Title == button.Text.ToString());
                SelectedItem = checkedValue;

                foreach (Xamarin.Forms.View view in this.Children)
                {
                   if(view.GetType() == typeof(UcCustomRadioButton))
                    {
                        UcCustomRadioButton unSelectedButton = (UcCustomRadioButton)view;
                        // The tapped button is left as it is; every other button in the group is
                        // cleared.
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
            // The Ids are not consecutive, and this control never reads them; all matching uses
            // Title.
            List<PaymenFrequency> lstPaymentFrequency = new List<PaymenFrequency>()
                {
                new PaymenFrequency(){ Id = 1,Title = JalneTo.Resources.Strings.PaymenFrequencyMonthly},
                new PaymenFrequency(){ Id = 2,Title = JalneTo.Resources.Strings.PaymenFrequencyBiMonthly},
                new PaymenFrequency(){ Id = 3,Title = JalneTo.Resources.Strings.PaymenFrequencyQuarterly},
                new PaymenFrequency(){ Id = 6,Title = JalneTo.Resources.Strings.PaymenFrequencySemiAnnually},
                new PaymenFrequency(){ Id = 12,Title = JalneTo.Resources.Strings.PaymenFrequencyAnnually},
                };

            return lstPaymentFrequency;

        }
    }
}
