using System;

namespace JalneTo.Contracts
{
    /// <summary>
    /// Platform implemented interface for making payments
    /// </summary>
    public interface IPaymentService
    {
        /// <summary>
        /// Raised when the value of CanMakePayments may have changed, so the UI can refresh.
        /// </summary>
        event EventHandler CanMakePaymentsUpdated;

        /// <summary>
        /// Raised when authorization finishes. The string argument carries the result from the
        /// platform.
        /// </summary>
        event EventHandler<string> AuthorizationComplete;

        /// <summary>
        /// Gets a value indicating whether this instance can make payments.
        /// </summary>
        /// <value><c>true</c> if this instance can make payments; otherwise, <c>false</c>.</value>
        bool CanMakePayments { get; }

        /// <summary>
        /// Authorizes the payment.
        /// </summary>
        /// <param name="total">The total.</param>
        void AuthorizePayment(double total);
    }
}
