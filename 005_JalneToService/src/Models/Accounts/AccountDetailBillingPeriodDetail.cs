/*
 * Newtonsoft.Json model that pairs a billing period's end time with its ebill id; a missing date
 * key leaves DateTime.MinValue.
 */
using System;
using Newtonsoft.Json;

namespace JalneTo.Service.Models.Accounts
{
    public class AccountDetailBillingPeriodDetail
    {
        [JsonProperty("billing_period_end")]
        public DateTime BillingPeriodEnd { get; set; }

        [JsonProperty("ebill_id")]
        public long EbillId { get; set; }
    }
}
