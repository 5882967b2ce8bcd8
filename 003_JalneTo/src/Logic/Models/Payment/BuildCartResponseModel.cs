/*
 * Carries a built cart's amount, whether it may be edited, its fee disclosure, and two
 * wallet-availability flags.
 */
using JalneTo.Logic.Models.Payment;

namespace JalneTo.Logic.Models.Payment
{
    public class BuildCartResponseModel
    {
        public double Amount { get; set; }
        public bool CanEditAmount { get; set; }
        public FeeModel FeeDisclosure { get; set; }
        public bool Is_Applepay_Available { get; set; }
        public bool Is_GooglePay_Available { get; set; }
    }
}
