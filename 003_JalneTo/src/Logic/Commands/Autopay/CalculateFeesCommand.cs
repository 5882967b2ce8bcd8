/*
 * Pairs a numeric confirmation number with an amount for a fee calculation.
 */
namespace JalneTo.Logic.Commands.Autopay
{
    public class CalculateFeesCommand : CommandBase
    {
        public long Confirmation_Number { get; set; }
        public double Amount { get; set; }
    }
}
