/*
 * Statement record whose properties are bound to snake_case keys through the fully qualified
 * Newtonsoft.Json.JsonPropertyAttribute, since this file imports no Newtonsoft namespace; Entity
 * nests a StatementEntity.
 */
using System;
using JalneTo.Service.Models.Accounts;

namespace JalneTo.Service.Models.History {
    public class Statement
    {
        [Newtonsoft.Json.JsonPropertyAttribute("account_num")]
        public string AccountNumber
        {
            get;
            set;
        }

        /// <summary>
        /// BillingPeriodEnd and DueDate are non-nullable DateTime values, so a missing key leaves
        /// DateTime.MinValue rather than null.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("billing_period_end")]
        public DateTime BillingPeriodEnd
        {
            get;
            set;
        }

        [Newtonsoft.Json.JsonPropertyAttribute("due_date")]
        public DateTime DueDate
        {
            get;
            set;
        }

        [Newtonsoft.Json.JsonPropertyAttribute("ebill_id")]
        public long EbillId
        {
            get;
            set;
        }

        /// <summary>
        /// This nested object is read with StatementEntity's own mappings, whose keys are camelCase
        /// rather than snake_case.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("entity")]
        public StatementEntity Entity
        {
            get;
            set;
        }

        [Newtonsoft.Json.JsonPropertyAttribute("invoice_num")]
        public string InvoiceNumber
        {
            get;
            set;
        }

        [Newtonsoft.Json.JsonPropertyAttribute("nickname")]
        public string NickName
        {
            get;
            set;
        }

        [Newtonsoft.Json.JsonPropertyAttribute("period_amt_due")]
        public double PeriodAmountDue
        {
            get;
            set;
        }
    }
}
