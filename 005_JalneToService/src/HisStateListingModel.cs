/*
 * Model with one integer, MonthsBack; nothing here checks its sign or range.
 */
using System; using JalneTo.Service.Models;namespace JalneTo.Service.Models.History {
    public class HisStateListingModel
    {
        public int MonthsBack { get; set; }
    }

}
