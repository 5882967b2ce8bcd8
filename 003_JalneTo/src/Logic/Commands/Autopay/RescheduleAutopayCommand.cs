/*
 * Describes moving an autopay run to a new date. AutopayId, NewDate, RunDateDisplay and
 * IsEntityDueUponReceipt are written through the base class's SetValue. RunDateDisplay is stored
 * separately from NewDate.
 */
using System;

namespace JalneTo.Logic.Commands.Autopay
{
    public class RescheduleAutopayCommand : CommandBase
    {
        private long _autopayId;
        public long AutopayId
        {
            get => _autopayId;
            set => SetValue(ref _autopayId, value);
        }
        private DateTime _newDate;
        public DateTime NewDate
        {
            get => _newDate;
            set => SetValue(ref _newDate, value);
        }

        private DateTime _runDateDisplay;
        public DateTime RunDateDisplay
        {
            get => _runDateDisplay;
            set => SetValue(ref _runDateDisplay, value);
        }

        private bool _isEntityDueUponReceipt;
        public bool IsEntityDueUponReceipt
        {
            get => _isEntityDueUponReceipt;
            set => SetValue(ref _isEntityDueUponReceipt, value);
        }

        /// <summary>
        /// These three have internal setters, so only code in the same assembly can set them, while
        /// any caller can read them.
        /// </summary>
        public string AccountNumber { get; internal set; }
        public long EntityId { get; internal set; }
        public int ConfId { get; internal set; }
    }
}
