namespace JalneTo.Logic.Models.Accounts
{
    /// <summary>
    /// Numeric values must stay as they are, since statuses are stored and exchanged as numbers.
    /// </summary>
    public enum HistoryStatusEnum
    {
        Successful = 1, //Payment is success
        Failed = 2, //Payment failed to process
        Voided = 3,  //Payment was voided
        Returned = 4, //Payment amount, surplus from Biller is returned
        Refunded = 5,  //Payment amount refunded
        Reversed = 6,  //Payment is reversed
        Processing = 7, //Payment is processing
        Deleted = 8, //Payment is deleted
        MovedOrg = 9,  //Payment is moved from one organization to another
        Scheduled = 10  // To represent a scheduled payment
    }

    /// <summary>
    /// Values start at zero, unlike the status enum above.
    /// </summary>
    public enum NotificationModelEnum
    {
        BillDue = 0,
        AutopaySuccess = 1,
        AutopayFailed = 2,
        CardExpires = 3
    }
}
