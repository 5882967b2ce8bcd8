/*
 * Each property is backed by a private field, and its setter calls BaseModel.SetValue. SetValue
 * returns early when the new value equals the stored one under the type's default equality, so
 * writing the same data again raises no PropertyChanged and leaves bound views alone. Ids, flags
 * and the configuration id are typed. Balance, amounts, due date and autopay run date are text
 * that is ready to show. IsUtilityType is worked out from ConfPaymentType on each read and has no
 * field of its own.
 */
using JalneTo.Resources;

namespace JalneTo.Logic.Models.Accounts
{
    /// <summary>
    /// One of the user's accounts as listed on the accounts page. The repository maps fresh server
    /// data into the same instance, so every change is raised to the bound views.
    /// </summary>
    public class UserAccountsModel : BaseModel
    {
        /// <summary>
        /// The ebill id is nullable, so an account can carry no ebill id, and then it reads as null
        /// and not as 0.
        /// </summary>
        private long? _ebillId;
        public long? EbillId { get => _ebillId; set => SetValue(ref _ebillId, value); }

        private long _accountId;
        public long AccountId { get => _accountId; set => SetValue(ref _accountId, value); }

        private string _accountNum;
        public string AccountNum { get => _accountNum; set => SetValue(ref _accountNum, value); }

        private string _accountText;
        public string AccountText { get => _accountText; set => SetValue(ref _accountText, value); }

        private string _serviceAddress;
        public string ServiceAddress { get => _serviceAddress; set => SetValue(ref _serviceAddress, value); }

        private string _dueDate;
        public string DueDate { get => _dueDate; set => SetValue(ref _dueDate, value); }

        private bool _paperless;
        public bool Paperless { get => _paperless; set => SetValue(ref _paperless, value); }

        /// <summary>
        /// Balance, AmountDue and Credit are display text, so comparing or adding them needs
        /// parsing first.
        /// </summary>
        private string _balance;
        public string Balance { get => _balance; set => SetValue(ref _balance, value); }

        private string _amountDue;
        public string AmountDue { get => _amountDue; set => SetValue(ref _amountDue, value); }

        private string _credit;
        public string Credit { get => _credit; set => SetValue(ref _credit, value); }

        private long _entityId;
        public long EntityId { get => _entityId; set => SetValue(ref _entityId, value); }

        private bool _entityAllowPaperless;
        public bool EntityAllowPaperless { get => _entityAllowPaperless; set => SetValue(ref _entityAllowPaperless, value); }

        private string _entityName;
        public string EntityName { get => _entityName; set => SetValue(ref _entityName, value); }

        /// <summary>
        /// The text that IsUtilityType compares with Strings.CompaireWordUtility. A different
        /// spelling or case makes IsUtilityType false.
        /// </summary>
        private string _confPaymentType;
        public string ConfPaymentType { get => _confPaymentType; set => SetValue(ref _confPaymentType, value); }

        /// <summary>
        /// The numeric configuration id of the payment type, kept apart from its text in
        /// ConfPaymentType.
        /// </summary>
        private int _confPaymentTypeId;
        public int ConfPaymentTypeId { get => _confPaymentTypeId; set => SetValue(ref _confPaymentTypeId, value); }

        private bool _autoPayIsActive;
        public bool AutoPayIsActive { get => _autoPayIsActive; set => SetValue(ref _autoPayIsActive, value); }

        /// <summary>
        /// Nullable, so an account can have no autopay master id at all, whatever AutoPayIsActive
        /// holds.
        /// </summary>
        private long? _autoPayAPMasterId;
        public long? AutoPayAPMasterId { get => _autoPayAPMasterId; set => SetValue(ref _autoPayAPMasterId, value); }

        private bool _isInCollections;
        public bool IsInCollections { get => _isInCollections; set => SetValue(ref _isInCollections, value); }

        private string _collectionMessage;
        public string CollectionMessage { get => _collectionMessage; set => SetValue(ref _collectionMessage, value); }

        private bool _enableAutopay;
        public bool EnableAutopay { get => _enableAutopay; set => SetValue(ref _enableAutopay, value); }

        private bool _isController;
        public bool IsController { get => _isController; set => SetValue(ref _isController, value); }

        private bool _isEntityDueUponReceipt;
        public bool IsEntityDueUponReceipt { get => _isEntityDueUponReceipt; set => SetValue(ref _isEntityDueUponReceipt, value); }

        private string _phoneNumber;
        public string PhoneNumber { get => _phoneNumber; set => SetValue(ref _phoneNumber, value); }

        private bool _amountDueCalculated;
        public bool AmountDueCalculated { get => _amountDueCalculated; set => SetValue(ref _amountDueCalculated, value); }

        /// <summary>
        /// The run date is kept as text here, unlike the nullable DateTime RunDate on
        /// AutopayListingModel.
        /// </summary>
        private string _autopayRunDate;
        public string AutopayRunDate { get => _autopayRunDate; set => SetValue(ref _autopayRunDate, value); }

        /// <summary>
        /// Only utility accounts are paid, put on autopay or made paperless from the accounts list.
        /// </summary>
        public bool IsUtilityType => ConfPaymentType == Strings.CompaireWordUtility;
    }
}
