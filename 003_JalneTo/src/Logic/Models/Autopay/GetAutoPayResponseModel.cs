/*
 * The full reply for one saved autopay, as plain data with no change notification, unlike
 * AutopayListingModel. PrimaryWalletModel and SecondaryWalletModel have the same members but are
 * separate types, so code that handles both must treat each type on its own or copy values member
 * by member.
 */
using System;
using JalneTo.Logic.Models.Payment;
using JalneTo.Logic.Models.Wallet;

namespace JalneTo.Logic.Models.Autopay
{
    /// <summary>
    /// One saved autopay with its wallets, amounts, schedule and notification choices.
    /// </summary>
    public class GetAutoPayResponseModel
    {
        public long AutopayId { get; set; }
        public PrimaryWalletModel PrimaryWallet { get; set; }
        /// <summary>
        /// SecondaryWallet is a reference with no default, so it is null unless the reply sets it.
        /// </summary>
        public SecondaryWalletModel SecondaryWallet { get; set; }
        public double PayAmount { get; set; }
        public double MaxPayAmount { get; set; }
        /// <summary>
        /// These three schedule values are ints that read as 0 when unset.
        /// </summary>
        public int DaysBeforeDueDate { get; set; }
        public int RunPeriod { get; set; }
        public int DayOfMonth { get; set; }
        public bool NotifySchedule { get; set; }
        public bool NotifyPayment { get; set; }
        public bool NotifyPaymentError { get; set; }
        public bool NotifyDisable { get; set; }
        public bool NotifyEnable { get; set; }
        public string Email { get; set; }
        public string Email2 { get; set; }
        public FeeModel FeeDisclosure { get; set; }
        /// <summary>
        /// Nullable, so an autopay can have no end date.
        /// </summary>
        public DateTime? End_Date { get; set; }
        public string Inactive_Reason { get; set; }
    }

    public class PrimaryWalletModel
    {
        /// <summary>
        /// Expiration month and year are ints, so a wallet with no card expiry reads as 0/0.
        /// </summary>
        public int ExpirationMonth { get; set; }
        public int ExpirationYear { get; set; }
        public string CardType { get; set; }
        public long WalletId { get; set; }
        public string OwnerName { get; set; }
        public string LastFour { get; set; }
        public BillingInfoModel BillingInfo { get; set; }
        /// <summary>
        /// DefaultBilling is a three-state bool?, so null is distinct from false.
        /// </summary>
        public bool? DefaultBilling { get; set; }
        public string WalletName { get; set; }
    }

    public class SecondaryWalletModel
    {
        public int ExpirationMonth { get; set; }
        public int ExpirationYear { get; set; }
        public string CardType { get; set; }
        public long WalletId { get; set; }
        public string OwnerName { get; set; }
        public string LastFour { get; set; }
        public BillingInfoModel BillingInfo { get; set; }
        public bool? DefaultBilling { get; set; }
        public string WalletName { get; set; }
    }
}
