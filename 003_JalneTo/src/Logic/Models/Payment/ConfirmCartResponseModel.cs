/*
 * Result of confirming a cart. Fee and Discount, both FeeModel, are stored through SetValue, while
 * amount, total, payment methods, billing info, disclaimer, due date text and the autopay flag are
 * plain properties. Amount and Total are nullable, so either may be absent.
 */
namespace JalneTo.Logic.Models.Payment
{
    public class ConfirmCartResponseModel : BaseModel
    {

        private FeeModel _fee;
        private FeeModel _lanbevikFee;
        private FeeModel _discount;

        public FeeModel Discount
        {
            get { return _discount; }
            set { SetValue(ref _discount, value); }
        }
        public FeeModel Fee
        {
            get { return _fee; }
            set { SetValue(ref _fee, value); }
        }

        public double? Amount { get; set; }

        public PaymentMethodsModel PaymentMethod { get; set; }

        public ConfirmCartBillingInfoModel BillingInfo { get; set; }

        public double? Total { get; set; }

        public DisclaimerModel Disclaimer { get; set; }

        public string Due_Date { get; set; }

        public bool Is_Autopay { get; set; }
    }
}
