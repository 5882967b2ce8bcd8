/*
 * Wraps the terms-and-conditions text that ConfirmCartResponseModel carries as Disclaimer.
 */
namespace JalneTo.Logic.Models.Payment
{
    public class DisclaimerModel
    {
        public string TermsAndConditions { get; set; }
    }
}
