/*
 * Declares a contract that starts card capture and returns the scanned CardInfo.
 */
namespace JalneTo.Contracts
{
    public interface ICardService
    {
        void StartCapture();

        CardInfo GetScannedCardInfo();
    }
}
