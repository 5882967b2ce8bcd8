/*
 * Describes a fee: its amount, several description texts, a transaction limit, a flag marking the
 * Lanbevik fee, and an Autopay value stored as an int.
 */
namespace JalneTo.Logic.Models.Payment
{
    public class FeeModel
    {
        public double Amount { get; set; }
        public string Description { get; set; }
        public string EftFeeDescription { get; set; }
        public string CcFeeDescription { get; set; }
        public string FeeInfoText { get; set; }
        public string RevNeutralDescription { get; set; }
        public double TransactionLimit { get; set; }
        public bool IsLanbevikFee { get; set; }
        public int Autopay { get; set; }
    }
}
