using Card.IO;

namespace JalneTo.Droid.Services
{
    /// <summary>
    /// Hands the scanned card from MainActivity.OnActivityResult to CardService.
    /// </summary>
    public class InfoShareHelper
    {
        public static InfoShareHelper Instance { get; } = new InfoShareHelper();

        public CreditCard CardInfo { get; set; }
    }
}
