using System.Collections.Generic;
using JalneTo.Logic.Models.Wallet;

namespace JalneTo.Logic.Commands.Wallet
{
    /// <summary>
    /// Holds the edits to one stored payment method: the fields of a new one (card fields and bank
    /// fields side by side, nothing clears one set when the other is filled), plus the wallet id,
    /// business name, last four digits and what the method is used by.
    /// </summary>
    public class UpdatePaymentMethodCommand : AddPaymentMethodCommand
    {
        private string _lastFour = string.Empty;
        private string _bussinessName = string.Empty;
        /// <summary>
        /// The three association lists start null, not empty, so readers must check for null before
        /// enumerating them until a caller assigns a list.
        /// </summary>
        IEnumerable<AssociateAutopayModel> _associateAutopays = null;
        IEnumerable<AssociatePayByTextModel> _associatePayByTextModels = null;
        IEnumerable<AssociateScheduledPaymentModel> _associateScheduledPaymentModels = null;

        /// <summary>
        /// The field initializers here and in the base set every default; the constructor adds none.
        /// </summary>
        public UpdatePaymentMethodCommand()
        {

        }

        public long WalletId { get; set; }

        public string BusinessName
        {
            get { return _bussinessName; }
            set { SetValue(ref _bussinessName, value); }
        }

        public string LastFour
        {
            get { return _lastFour; }
            set { SetValue(ref _lastFour, value); }
        }

        public IEnumerable<AssociateAutopayModel> AssociateAutopays
        {
            get { return _associateAutopays; }
            set { SetValue(ref _associateAutopays, value); }
        }

        public IEnumerable<AssociatePayByTextModel> AssociatePayByTextModels
        {
            get { return _associatePayByTextModels; }
            set { SetValue(ref _associatePayByTextModels, value); }
        }

        public IEnumerable<AssociateScheduledPaymentModel> AssociateScheduledPaymentModels
        {
            get { return _associateScheduledPaymentModels; }
            set { SetValue(ref _associateScheduledPaymentModels, value); }
        }
    }
}
