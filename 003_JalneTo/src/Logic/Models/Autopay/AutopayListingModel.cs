/*
 * Each property writes its private field through BaseModel.SetValue. SetValue assigns the value
 * and raises PropertyChanged only when the value differs from the stored one under the type's
 * default equality, so writing the same data twice notifies once. Amount is a double and RunDate a
 * nullable DateTime, so they can be compared and formatted without parsing.
 */
using System;
using JalneTo.Logic.Models.Payment;

namespace JalneTo.Logic.Models.Autopay
{
    /// <summary>
    /// One autopay in the autopay list. The repository maps fresh server data into the same
    /// instance, so every change is raised to the bound views.
    /// </summary>
    public class AutopayListingModel : BaseModel
    {
        private string _accountNumber;
        public string AccountNumber { get => _accountNumber; set => SetValue(ref _accountNumber, value); }

        private string _accountType;
        public string AccountType { get => _accountType; set => SetValue(ref _accountType, value); }

        private string _entityName;
        public string EntityName { get => _entityName; set => SetValue(ref _entityName, value); }

        private long _entityId;
        public long EntityId { get => _entityId; set => SetValue(ref _entityId, value); }

        private int _confId;
        public int ConfId { get => _confId; set => SetValue(ref _confId, value); }

        private bool _isActive;
        public bool IsActive { get => _isActive; set => SetValue(ref _isActive, value); }

        /// <summary>
        /// Nullable, so a listing can exist without an autopay master id.
        /// </summary>
        private long? _apMasterId;
        public long? ApMasterId { get => _apMasterId; set => SetValue(ref _apMasterId, value); }

        /// <summary>
        /// A null RunDate means no run date was given. A DateTime? compares by value, so setting
        /// the same date again raises nothing.
        /// </summary>
        private DateTime? _runDate;
        public DateTime? RunDate { get => _runDate; set => SetValue(ref _runDate, value); }

        private double _amount;
        public double Amount { get => _amount; set => SetValue(ref _amount, value); }

        private string _primaryPayment;
        public string PrimaryPayment { get => _primaryPayment; set => SetValue(ref _primaryPayment, value); }

        /// <summary>
        /// IsController is a three-state bool? here, while UserAccountsModel and
        /// BillingDetailsAPMasterModel use a plain bool.
        /// </summary>
        private bool? _isController;
        public bool? IsController { get => _isController; set => SetValue(ref _isController, value); }

        private bool _isEntityDueUponReceipt;
        public bool IsEntityDueUponReceipt { get => _isEntityDueUponReceipt; set => SetValue(ref _isEntityDueUponReceipt, value); }

        private FeeModel _feeDisclosure;
        public FeeModel FeeDisclosure { get => _feeDisclosure; set => SetValue(ref _feeDisclosure, value); }

        private string _inactive_Reason;
        public string Inactive_Reason { get => _inactive_Reason; set => SetValue(ref _inactive_Reason, value); }
    }
}
