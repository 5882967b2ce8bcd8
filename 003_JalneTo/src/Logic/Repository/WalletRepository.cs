using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using JalneTo.Api;
using JalneTo.Logic.Models.Payment;
using JalneTo.Logic.Models.Wallet;
using JalneTo.Service.Models.Wallet;

namespace JalneTo.Logic.Repository
{
    /// <summary>
    /// Keeps two lists of payment methods, all of the user's and those usable for one account. Each
    /// is one model for the lifetime of the repository, refilled in place by its reload.
    /// </summary>
    public class WalletRepository
    {
        #region Fields
        private readonly PaymentMethodsModel _paymentMethods = NewPaymentMethodsModel();
        private readonly PaymentMethodsModel _payMethodsByAccount = NewPaymentMethodsModel();
        #endregion

        #region Properties
        public bool IsLoading { get; private set; }
        #endregion

        #region Methods
        public PaymentMethodsModel GetPaymentMethods()
        {
            return _paymentMethods;
        }

        public PaymentMethodsModel GetPayMethodsByAccount()
        {
            return _payMethodsByAccount;
        }

        /// <summary>
        /// Returns null on success. On failure it returns an empty string, because the executer has
        /// already shown the error, and the old lists stay.
        /// </summary>
        public async Task<string> ReloadPaymentMethods()
        {
            IsLoading = true;
            try
            {
                List<GetWalletListResponse> wallets = await new MobileApiRequestExecuter().GetPaymentMethods();
                if (wallets == null)
                    return string.Empty;

                _paymentMethods.BankDetails.Clear();
                _paymentMethods.CardDetails.Clear();
                foreach (var w in wallets)
                    Add(_paymentMethods, ToPaymentMethod(w.wallet_id, w.type, w.wallet_type, w.last_four, w.exp_month, w.exp_year, w.cardholder_name, w.business, w.bank_account_type, w.bank_routing_number, w.bank_name));
                return null;
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// As ReloadPaymentMethods, for the methods the biller of one account accepts. Each method
        /// carries that account's number, biller name and phone.
        /// </summary>
        public async Task<string> ReloadPayMethodsByAccount(PayMethodsByAccountRequestModel request)
        {
            IsLoading = true;
            try
            {
                GetAvailableWalletResponse response = await new MobileApiRequestExecuter().GetAvailableWallets(request);
                if (response == null)
                    return string.Empty;

                _payMethodsByAccount.BankDetails.Clear();
                _payMethodsByAccount.CardDetails.Clear();
                _payMethodsByAccount.IsEftBlacklisted = response.is_eft_blacklisted;
                foreach (var w in response.wallets ?? new List<Service.Models.Wallet.Wallet>())
                {
                    var method = ToPaymentMethod(w.wallet_id, w.type, w.wallet_type, w.last_four, w.exp_month, w.exp_year, w.cardholder_name, w.business, w.bank_account_type, w.bank_routing_number, w.bank_name);
                    method.AccountNumberFromList = request.AccountNumber;
                    method.EntityName = request.EntityName;
                    method.EntityPhoneNumber = request.PhoneNumber;
                    method.IsEftBlacklisted = !method.IsCard && response.is_eft_blacklisted;
                    Add(_payMethodsByAccount, method);
                }
                return null;
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Fetches one method from the server; null when it cannot be had.
        /// </summary>
        public async Task<PaymentMethodBaseModel> GetPaymentMethodByWalletID(long walletId)
        {
            GetWalletresponse w = await new MobileApiRequestExecuter().GetWallet(walletId.ToString());
            return w == null ? null : ToPaymentMethod(w.wallet_id, w.type, w.wallet_type, w.last_four, w.exp_month, w.exp_year, w.cardholder_name, w.business, w.bank_account_type, w.bank_routing_number, w.bank_name);
        }

        private static PaymentMethodsModel NewPaymentMethodsModel()
        {
            return new PaymentMethodsModel { BankDetails = new ObservableCollection<BankingModel>(), CardDetails = new ObservableCollection<CardModel>() };
        }

        private static void Add(PaymentMethodsModel result, PaymentMethodBaseModel method)
        {
            if (method is CardModel card)
                result.CardDetails.Add(card);
            else
                result.BankDetails.Add((BankingModel)method);
        }

        /// <summary>
        /// A wallet of type "card" becomes a CardModel whose card type is read from the wallet type
        /// ("American Express" gives AmericanExpress, an unknown name Other); any other wallet
        /// becomes a BankingModel that shows the last four digits of the account.
        /// </summary>
        private static PaymentMethodBaseModel ToPaymentMethod(string walletId, string type, string walletType, string lastFour, int? expMonth, int? expYear,
            string cardholderName, bool business, string bankAccountType, string bankRoutingNumber, string bankName)
        {
            PaymentMethodBaseModel method;
            if (string.Equals(type, "card", StringComparison.OrdinalIgnoreCase))
                method = new CardModel
                {
                    ExpirationMonth = expMonth ?? 0,
                    ExpirationYear = expYear ?? 0,
                    CardType = Enum.TryParse(walletType?.Replace(" ", string.Empty), true, out CardTypes cardType) ? cardType : CardTypes.Other
                };
            else
                method = new BankingModel
                {
                    BankName = bankName,
                    AccountType = bankAccountType,
                    RoutingNumber = bankRoutingNumber,
                    AccountNumber = lastFour,
                    Business = business
                };
            method.WalletId = Convert.ToInt64(walletId);
            method.OwnerName = cardholderName;
            method.LastFour = lastFour;
            return method;
        }
        #endregion
    }
}
