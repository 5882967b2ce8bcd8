/*
 * Card type codes: Other is set to 101, apart from the 1–5 range.
 */
namespace JalneTo.Logic.Models.Payment
{
    public enum CardTypes
    {
        Visa = 1,
        MasterCard = 2,
        AmericanExpress = 3,
        JCB = 4,
        Discover = 5,
        Other = 101
    }
}
