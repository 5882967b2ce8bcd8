/*
 * Describes a saved card as a payment method, adding integer expiry month and year and a CardTypes
 * value to PaymentMethodBaseModel. Assigning CardType sets the inherited IsCard flag to true, the
 * opposite of what BankingModel.AccountNumber does.
 */
namespace JalneTo.Logic.Models.Payment
{
    public class CardModel : PaymentMethodBaseModel
    {
        private int _expirationMonth;

        public int ExpirationMonth
        {
            get { return _expirationMonth; }
            set { SetValue(ref _expirationMonth, value); }
        }


        private int _expirationYear;

        public int ExpirationYear
        {
            get { return _expirationYear; }
            set { SetValue(ref _expirationYear, value); }
        }


        private CardTypes _cardType;

        public CardTypes CardType
        {
            get { return _cardType; }
            set
            {
                IsCard = true;
                SetValue(ref _cardType, value);
            }
        }

    }
}
