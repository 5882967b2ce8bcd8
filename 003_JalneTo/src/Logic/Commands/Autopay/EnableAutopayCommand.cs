/*
 * Holds an optional autopay id, null until set, with writes routed through SetValue.
 */
namespace JalneTo.Logic.Commands.Autopay
{
    public class EnableAutopayCommand : CommandBase
    {
        private long? _autopayId = null;
        public long? AutopayId
        {
            get => _autopayId;
            set => SetValue(ref _autopayId, value);
        }
    }
}
