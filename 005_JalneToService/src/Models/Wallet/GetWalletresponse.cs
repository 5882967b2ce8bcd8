/*
 * Reads one wallet that links to typed AssociateAutopay, AssociatePayByText and
 * AssociateScheduledPayment lists and to BillingInfo, where Wallet uses object lists and
 * BillingInformation. No attributes are applied, so the keys equal the property names.
 */
using System;
using System.Collections.Generic;

namespace JalneTo.Service.Models.Wallet
{
    public class GetWalletresponse
    {

        public string wallet_id { get; set; }
        /// <summary>
        /// An int, so a value above 2147483647 fails to deserialize.
        /// </summary>
        public int pay_method_id { get; set; }
        public bool business { get; set; }
        public string wallet_type { get; set; }
        public string wallet_name { get; set; }
        public string type { get; set; }
        public string icon_url { get; set; }
        public string first_six { get; set; }
        public string last_four { get; set; }

        public int? exp_month { get; set; }

        public int? exp_year { get; set; }
        public string cardholder_name { get; set; }
        public bool expired { get; set; }
        public bool expiring { get; set; }
        public string bank_account_type { get; set; }
        public string bank_routing_number { get; set; }
        public string bank_name { get; set; }

        public BillingInfo billing_information { get; set; }

        public List<AssociateAutopay> assoc_auto_pays { get; set; }
        public List<AssociatePayByText> assoc_pay_by_text { get; set; }
        public List<AssociateScheduledPayment> assoc_scheduled_payments { get; set; }

        /// <summary>
        /// A missing key leaves DateTime.MinValue.
        /// </summary>
        public DateTime date_added { get; set; }
    }
}
