using System.Collections.Generic;

namespace JalneTo.Logic.Models.Accounts
{
    /// <summary>
    /// A biller found by search, with its address, bill types and accepted payment methods.
    /// </summary>
    public class EntityModel
    {
        public long EntityId { get; set; }
        public string Name { get; set; }
        public FullAddressModel Address { get; set; }
        public string Logo { get; set; }
        public List<BillTypeModel> BillTypes { get; set; }
        public AllowedPayMethodsModel AllowedPayMethods { get; set; }
        public bool? AllowPaperless { get; set; }
    }

    public class FullAddressModel
    {
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
    }

    /// <summary>
    /// A kind of bill a biller issues; Id is the configuration id sent with account requests.
    /// </summary>
    public class BillTypeModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool EnableAutopay { get; set; }
        public bool IsSelected { get; set; }
    }

    public class AllowedPayMethodsModel
    {
        public bool Visa { get; set; }
        public bool Mastercard { get; set; }
        public bool Discover { get; set; }
        public bool Americanexpress { get; set; }
        public bool Eft { get; set; }
        public bool Other { get; set; }
    }
}
