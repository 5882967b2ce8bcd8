/*
 * Lists saved bank accounts and cards as two ObservableCollection properties, both null until
 * assigned, plus an EFT blacklist flag. Replacing a collection goes through SetValue. Adding to an
 * existing collection changes that collection in place instead.
 */
using System.Collections.ObjectModel;

namespace JalneTo.Logic.Models.Payment
{
    public class PaymentMethodsModel : BaseModel
    {
		ObservableCollection<BankingModel> _bankDetails = null;
        public ObservableCollection<BankingModel> BankDetails
        {
			get { return _bankDetails; }
			set { SetValue(ref _bankDetails, value); }
		}

		ObservableCollection<CardModel> _cardDetails = null;
		public ObservableCollection<CardModel> CardDetails
		{
			get { return _cardDetails; }
			set { SetValue(ref _cardDetails, value); }

		}

		private bool _isEftBlacklisted;

		public bool IsEftBlacklisted
		{
			get { return _isEftBlacklisted; }
			set { SetValue(ref _isEftBlacklisted, value); }
		}

	}
}
