/*
 * Declares a contract with a settable Tocken string and a bool-returning authorize method.
 */
using JalneTo.Logic.Commands.Payment;

namespace JalneTo.Utility
{
    public interface IApplePayAuthorizer
    {
        string Tocken { get; set; }

        bool AuthorizePayment(ConfirmCartCommand command);
    }
}
