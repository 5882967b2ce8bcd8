/*
 * Newtonsoft.Json model of one payment as a date and a double amount, listed in
 * AccountDetailsWithPayment.Payments.
 */
using System;
using Newtonsoft.Json;

namespace JalneTo.Service.Models.Accounts
{
    public class AccountPayment
    {
        [JsonProperty("date")]
        public DateTime Date { get; set; }

        [JsonProperty("value")]
        public double Value { get; set; }
    }
}
