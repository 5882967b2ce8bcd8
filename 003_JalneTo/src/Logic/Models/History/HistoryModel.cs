/*
 * Holds one transaction history entry as a set of settable properties. Each setter writes its
 * backing field through the base class's SetValue helper, and no property derives from or
 * validates another.
 */
using JalneTo.Logic.Models;

namespace JalneTo.Logic.Models.History
{
    public class HistoryModel : BaseModel
    {
        private string _entityName;
        private string _description;
        private double _amount;
        /// <summary>
        /// The transaction date is kept as a string, and nothing here parses or orders it, so
        /// callers get back exactly the text that was assigned.
        /// </summary>
        private string _transactionDate;
        private string _payMethod;
        private string _transNum;
        /// <summary>
        /// This is nullable, so an entry without a confirmation number holds null rather than zero.
        /// </summary>
        private long? _confirmationNum;
        private string _transStatus;
        /// <summary>
        /// BoolSuccess and BoolFailed are separate flags. This class never sets either one from the
        /// other or from TransStatus, so both can be true, or both false, at the same time.
        /// </summary>
        private bool _boolSuccess;
        private bool _boolFailed;

        
            public string EntityName 
        {
            get => _entityName;
            set => SetValue(ref _entityName, value);
        }
            public string Description
        {
            get => _description;
            set => SetValue(ref _description, value);
        }
            public double Amount
        {
            get => _amount;
            set => SetValue(ref _amount, value);
        }
            public string TransactionDate
        {
            get => _transactionDate;
            set => SetValue(ref _transactionDate, value);
        }
            public string PayMethod
        {
            get => _payMethod;
            set => SetValue(ref _payMethod, value);
        }
            public string TransNum 
        {
            get => _transNum;
            set => SetValue(ref _transNum, value);
        }
            public long? ConfirmationNum
        {
            get => _confirmationNum;
            set => SetValue(ref _confirmationNum, value);
        }
            public string TransStatus
        {
            get => _transStatus;
            set => SetValue(ref _transStatus, value);
        }
            public bool BoolSuccess
        {
            get => _boolSuccess;
            set => SetValue(ref _boolSuccess, value);
        }
            public bool BoolFailed
        {
            get => _boolFailed;
            set => SetValue(ref _boolFailed, value);
        }

    }
    
}
