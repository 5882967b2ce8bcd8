/*
 * Statement data for the history list. BillingPeriodEnd and DueDate are real DateTime values and
 * PeriodAmountDue is a double, unlike the text fields of BillingDetailsEbillsModel.
 */
using System;
using System.Collections.Generic;
using JalneTo.Logic.Models.Accounts;

namespace JalneTo.Logic.Models.History
{
    /// <summary>
    /// One past bill statement in the history list.
    /// </summary>
    public class StatementModel
    {
        public string AccountNumber { get; set; }
        public DateTime BillingPeriodEnd { get; set; }
        public DateTime DueDate { get; set; }
        public long EbillId { get; set; }
        public StatementEntityModel Entity { get; set; }
        public string InvoiceNumber { get; set; }
        public string NickName { get; set; }
        /// <summary>
        /// A double, so it can be summed or compared directly.
        /// </summary>
        public double PeriodAmountDue { get; set; }
    }

    /// <summary>
    /// The biller that issued a statement.
    /// </summary>
    public class StatementEntityModel
    {
        /// <summary>
        /// Has the same members as EntityModel but is a separate type, so values must be copied
        /// member by member between the two.
        /// </summary>
        public long EntityId { get; set; }
        public string Name { get; set; }
        public FullAddressModel Address { get; set; }
        public string Logo { get; set; }
        public List<BillTypeModel> BillTypes { get; set; }
        public AllowedPayMethodsModel AllowedPayMethods { get; set; }
        public bool? AllowPaperless { get; set; }
    }
}
