/*
 * Represents one stored payment method, identified by WalletId, with display fields such as owner
 * name, last four digits and entity contact. Every setter goes through the base class's SetValue.
 * Equality is narrowed so that two models with different WalletId values are never equal, whatever
 * the base comparison would say.
 */
using System;
using JalneTo.Logic.Models;

namespace JalneTo.Logic.Models.Payment
{
    public class PaymentMethodBaseModel : BaseModel
    {
        private long _walletId;
        private string _ownerName;
        /// <summary>
        /// This is kept as a string, so leading zeros such as "0042" survive.
        /// </summary>
        private string _lastFour;
        private bool _isEftBlacklisted;
        private bool _isCard;
        private string _accountNumberFromList;

        private string _entityName;

        private string _entityPhoneNumber;

        /// <summary>
        /// Differing WalletId values decide inequality by themselves: comparing WalletId 5 with 7
        /// returns false without consulting the base. Matching ids, null, or an object of another
        /// type all fall through to base.Equals, so equal ids alone do not make two models equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj != null && obj is PaymentMethodBaseModel)
            {
                if ((obj as PaymentMethodBaseModel).WalletId != WalletId)
                {
                    return false;
                }
            }

            return base.Equals(obj);
        }

        /// <summary>
        /// The hash comes from the base and does not depend on WalletId.
        /// </summary>
        public override int GetHashCode() => base.GetHashCode();

        public long WalletId
        {
            get => _walletId;
            set => SetValue(ref _walletId, value);
        }

        public string OwnerName
        {
            get => _ownerName;
            set => SetValue(ref _ownerName, value);
        }
        public string LastFour
        {
            get => _lastFour;
            set => SetValue(ref _lastFour, value);
        }
        public bool IsEftBlacklisted
        {
            get => _isEftBlacklisted;
            set => SetValue(ref _isEftBlacklisted, value);
        }
        public bool IsCard
        {
            get => _isCard;
            set => SetValue(ref _isCard, value);
        }
        public string AccountNumberFromList
        {
            get => _accountNumberFromList;
            set => SetValue(ref _accountNumberFromList, value);
        }
        public string EntityName
        {
            get => _entityName;
            set => SetValue(ref _entityName, value);
        }
        public string EntityPhoneNumber
        {
            get => _entityPhoneNumber;
            set => SetValue(ref _entityPhoneNumber, value);
        }
    }
}
