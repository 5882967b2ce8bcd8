/*
 * Holds the list of messages printed on a bill for a page to bind to; the constructor keeps the
 * caller's list by reference, and later replacements go through SetValue.
 */
using System.Collections.Generic;
using JalneTo.Logic.Models.Accounts;

namespace JalneTo.ViewModel.Accounts
{
    /// <summary>
    /// View model for the messages printed on a bill.
    /// </summary>
    public class AccountMessageViewModel : BaseViewModel
    {
        private List<EbillMessageModel> _ebillMessages = null;

        public List<EbillMessageModel> EbillMessages
        {
            get { return _ebillMessages; }
            set { SetValue(ref _ebillMessages, value); }
        }

        public AccountMessageViewModel(List<EbillMessageModel> ebillMessages)
        {
            _ebillMessages = ebillMessages;
        }
    }
}
