/*
 * Holds the autopay id to disable, and every write goes through the base class's SetValue.
 */
namespace JalneTo.Logic.Commands.Autopay
{
    public class DisableAutopayCommand : CommandBase
    {
        long _autopayId;
        public long AutopayId
        {
            get => _autopayId;
            set => SetValue(ref _autopayId, value);
        }
    }
}
