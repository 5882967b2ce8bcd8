/*
 * Carries one autopay's settings while the setup pages fill it in: amounts, run day, end date,
 * notification switches and two email addresses go through SetValue, while ids, wallets, schedule
 * numbers, fee details and status flags are plain auto-properties. Nothing here validates or
 * converts values; each starts as null, 0 or false until set.
 */
using System;
using JalneTo.Logic.Models.Payment;

namespace JalneTo.Logic.Commands.Autopay
{
    /// <summary>
    /// An autopay being set up over several pages: no AutopayId means a new one, otherwise it is
    /// edited. Amounts are kept as typed text.
    /// </summary>
    public class SaveAutopayCommand : CommandBase
    {
        /// <summary>
        /// No initializers, so PayAmount, MaxPayAmount, Email and Email2 read null until set,
        /// unlike AddPaymentMethodCommand's empty-string fields.
        /// </summary>
        private string _payAmount;
        private string _maxPayAmount;
        private int _dayOfMonth;
        private DateTime? _endAutoPayDate;
        private bool _notifySchedule;
        private bool _notifyPayment;
        private bool _notifyPaymentError;
        private bool _notifyDisable;
        private bool _notifyEnable;
        private string _email;
        private string _email2;

        public long? AutopayId { get; set; }
        public string AccountNumber { get; set; }
        public int ConfId { get; set; }
        public long EntityId { get; set; }
        /// <summary>
        /// Two wallet ids side by side; both are 0 until set.
        /// </summary>
        public long PrimaryWalletId { get; set; }
        public long SecondaryWalletId { get; set; }
        public int DaysBeforeDueDate { get; set; }
        public int RunPeriod { get; set; }
        public FeeModel FeeDisclosure { get; set; }
        public bool IsActive { get; set; }
        public bool IsEntityDueUponReceipt { get; set; }
        public bool IsMaxWarningMessageShow { get; set; }
        public string PaymentMethod { get; set; }
        public string Inactive_Reason { get; set; }

        /// <summary>
        /// Text as typed, e.g. "25.50"; turning it into a number is left to whoever reads it.
        /// </summary>
        public string PayAmount
        {
            get => _payAmount;
            set => SetValue(ref _payAmount, value);
        }

        public string MaxPayAmount
        {
            get => _maxPayAmount;
            set => SetValue(ref _maxPayAmount, value);
        }

        /// <summary>
        /// Nothing here limits the value to a calendar day; it is 0 until set.
        /// </summary>
        public int DayOfMonth
        {
            get => _dayOfMonth;
            set => SetValue(ref _dayOfMonth, value);
        }

        /// <summary>
        /// Null until set, and being nullable it can be cleared back to null.
        /// </summary>
        public DateTime? EndAutoPayDate
        {
            get => _endAutoPayDate;
            set => SetValue(ref _endAutoPayDate, value);
        }

        /// <summary>
        /// All five notification switches start false.
        /// </summary>
        public bool NotifySchedule
        {
            get => _notifySchedule;
            set => SetValue(ref _notifySchedule, value);
        }

        public bool NotifyPayment
        {
            get => _notifyPayment;
            set => SetValue(ref _notifyPayment, value);
        }

        public bool NotifyPaymentError
        {
            get => _notifyPaymentError;
            set => SetValue(ref _notifyPaymentError, value);
        }

        public bool NotifyDisable
        {
            get => _notifyDisable;
            set => SetValue(ref _notifyDisable, value);
        }

        public bool NotifyEnable
        {
            get => _notifyEnable;
            set => SetValue(ref _notifyEnable, value);
        }

        public string Email
        {
            get => _email;
            set => SetValue(ref _email, value);
        }

        public string Email2
        {
            get => _email2;
            set => SetValue(ref _email2, value);
        }
    }
}
