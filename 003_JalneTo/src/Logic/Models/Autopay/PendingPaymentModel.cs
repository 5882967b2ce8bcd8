using System;

namespace JalneTo.Logic.Models.Autopay
{
    /// <summary>
    /// A scheduled payment not yet made. Fees and Total_Plus_Fees change while the amount is edited,
    /// so they are raised to the bound views.
    /// </summary>
    public class PendingPaymentModel : BaseModel
    {
        private double _total_Plus_Fees;
        private double _fees;

        public DateTime Order_Date { get; set; }
        public long Confirmation_Num { get; set; }
        public string Account_Num { get; set; }
        public long Entity_Id { get; set; }
        public string Entity_Name { get; set; }
        public long Wallet_Id { get; set; }
        public string Wallet_Name { get; set; }
        public string Payment_Type { get; set; }
        public int Conf_Id { get; set; }
        public double Total_To_Account { get; set; }
        public string Bill_Firstname { get; set; }
        public string Bill_Lastname { get; set; }
        public string Label_Description { get; set; }
        public DateTime DueDate { get; set; }

        public double Total_Plus_Fees
        {
            get => _total_Plus_Fees;
            set => SetValue(ref _total_Plus_Fees, value);
        }

        public double Fees
        {
            get => _fees;
            set => SetValue(ref _fees, value);
        }
    }
}
