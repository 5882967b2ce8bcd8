/*
 * Holds a user's profile for editing, keeping one set of fields with the values loaded from a User
 * and a second set with the current edited values. The field setters store through BaseModel's
 * SetValue and then call HasModifications, which compares the current values with the loaded ones,
 * so IsModified shows whether any edit differs from what was loaded. The mobile number has its own
 * flag, IsMobileNumberModified, which MobileNumber and OriginalMobileNumber set by comparing only
 * the digits of the current and original numbers. With a null user every field stays null or false
 * and both flags stay false.
 */
using System;
using System.Linq;
using JalneTo.Service.Models.Authentication;

namespace JalneTo.Logic.Models.Profile
{
    public class ProfileModel : BaseModel
    {
        #region Constructor
        /// <summary>
        /// Each chained assignment runs right to left, so a field's original is stored before its
        /// property setter calls HasModifications. Fields not yet loaded are still null or false on
        /// both sides, so they do not count as changes, and IsModified ends false. A user whose
        /// mobile number is null or has no digits leaves IsMobileNumberModified true.
        /// </summary>
        public ProfileModel(User user)
        {
            if (user != null)
            {
                FirstName = _originalFirstName = user.FirstName;
                LastName = _originalLastName = user.LastName;
                Email = _originalEmail = user.Email;
                Phone = _originalPhone = user.Phone;
                MobileNumber = _originalMobileNumber = user.MobileNumber;
                ZipCode = _originalZip = user.ZipCode;
                Address = _originalAddress = user.Address;
                City = _originalCity = user.City;
                IsUpdateAutopayWallet = _originalisUpdateAutopayWallet = user.IsUpdateAutopayWallet;
                EmailEbillNotifications = _originalEmailEbillNotifications = user.EmailEbillNotifications;
                EmailAutopayNotifications = _originalEmailAutopayNotifications = user.EmailAutopayNotifications;
                EmailPaymentNotifications = _originalEmailPaymentNotifications = user.EmailPaymentNotifications;
                TextEbillNotifications = _originalTextEbillNotifications = user.TextEbillNotifications;
                TextAutopayNotifications = _originalTextAutopayNotifications = user.TextAutopayNotifications;
                TextPaymentNotifications = _originalTextPaymentNotifications = user.TextPaymentNotifications;
                MobileVerified = _originalMobileVerified = user.MobileVerified;
                State = _originalState = user.State;
            }
        }
        #endregion

        /// <summary>
        /// These are the values loaded from the user and the baseline for HasModifications. After
        /// construction, only the mobile number's original can be replaced, through
        /// OriginalMobileNumber.
        /// </summary>
        private string _originalFirstName;
        private string _originalLastName;
        private string _originalEmail;
        private string _originalPhone;
        private string _originalMobileNumber;
        private string _originalZip;
        private string _originalAddress;
        private string _originalState;
        private string _originalCity;
        private bool _originalisUpdateAutopayWallet;
        private bool _originalEmailEbillNotifications;
        private bool _originalEmailAutopayNotifications;
        private bool _originalEmailPaymentNotifications;
        private bool _originalTextEbillNotifications;
        private bool _originalTextAutopayNotifications;
        private bool _originalTextPaymentNotifications;
        private bool _originalMobileVerified;

        private string _firstName;
        private string _lastName;
        private string _address;
        private string _zipCode;
        private string _phone;
        private string _mobileNumber;
        private string _email;
        private bool _isModified;
        private string _state;
        private string _city;
        private bool _isUpdateAutopayWallet;
        private bool _emailEbillNotifications;
        private bool _emailAutopayNotifications;
        private bool _emailPaymentNotifications;
        private bool _textEbillNotifications;
        private bool _textAutopayNotifications;
        private bool _textPaymentNotifications;
        private bool _mobileVerified;
        private bool _isMobileNumberModified;

        /// <summary>
        /// A string field counts as changed only when its current value is non-null and differs
        /// from the original. Setting a field to null therefore never marks a change. string.Equals
        /// is ordinal and case-sensitive, so editing "Ann" to "ann" counts as a change. The mobile
        /// number is compared in its raw form, with a null original read as empty, to match the
        /// empty string that the MobileNumber setter stores in place of null. MobileVerified is not
        /// compared.
        /// </summary>
        private bool HasModifications() =>
                FirstName != null && !FirstName.Equals(_originalFirstName) ||
                LastName != null && !LastName.Equals(_originalLastName) ||
                Email != null && !Email.Equals(_originalEmail) ||
                Phone != null && !Phone.Equals(_originalPhone) ||
                MobileNumber != null && !MobileNumber.Equals(_originalMobileNumber ?? string.Empty) ||
                ZipCode != null && !ZipCode.Equals(_originalZip) ||
                Address != null && !Address.Equals(_originalAddress) ||
                City != null && !City.Equals(_originalCity) ||
                !IsUpdateAutopayWallet.Equals(_originalisUpdateAutopayWallet) ||
                !EmailEbillNotifications.Equals(_originalEmailEbillNotifications) ||
                !EmailAutopayNotifications.Equals(_originalEmailAutopayNotifications) ||
                !EmailPaymentNotifications.Equals(_originalEmailPaymentNotifications) ||
                !TextEbillNotifications.Equals(_originalTextEbillNotifications) ||
                !TextAutopayNotifications.Equals(_originalTextAutopayNotifications) ||
                !TextPaymentNotifications.Equals(_originalTextPaymentNotifications) ||
                State != null && !State.Equals(_originalState);

        /// <summary>
        /// The string setters all follow this pattern: store the value, then recompute IsModified
        /// across every field rather than only this one.
        /// </summary>
        public string FirstName
        {
            get => _firstName;
            set
            {
                SetValue(ref _firstName, value);
                IsModified = HasModifications();
            }
        }
        public string LastName
        {
            get => _lastName;
            set
            {
                SetValue(ref _lastName, value);
                IsModified = HasModifications();
            }
        }
        public string Address
        {
            get => _address;
            set
            {
                SetValue(ref _address, value);
                IsModified = HasModifications();
            }
        }
        public string ZipCode
        {
            get => _zipCode;
            set
            {
                SetValue(ref _zipCode, value);
                IsModified = HasModifications();
            }
        }
        public string Phone
        {
            get => _phone;
            set
            {
                SetValue(ref _phone, value);
                IsModified = HasModifications();
            }
        }
        /// <summary>
        /// This sets two flags that can disagree. IsMobileNumberModified compares digits only,
        /// while HasModifications compares raw text. For example, an original of "555-123-4567" and
        /// a new value of "(555) 123-4567" both reduce to "5551234567". The mobile flag stays
        /// false, but IsModified becomes true.
        /// </summary>
        public string MobileNumber
        {
            get => _mobileNumber;
            set
            {
                SetValue(ref _mobileNumber, value);
                // The empty string replaces null so that the digit filter below and the raw
                // comparison in HasModifications both have a non-null value.
                if (string.IsNullOrEmpty(_mobileNumber)) _mobileNumber = string.Empty;
                var newMobileNumber = new string(_mobileNumber.ToCharArray().Where(char.IsDigit).ToArray());
                // An original with no text becomes null rather than "". A new number with no
                // digits then still compares as different from it.
                var oldMObileNumber = string.IsNullOrEmpty(_originalMobileNumber) 
                    ? null 
                    : new string(_originalMobileNumber.ToCharArray().Where(char.IsDigit).ToArray());

                IsMobileNumberModified = oldMObileNumber != newMobileNumber;
                // This covers the case where both numbers reduce to "", for example an original
                // that holds no digits. Any mobile number without digits is reported as modified.
                if (newMobileNumber == string.Empty)
                {
                    IsMobileNumberModified = true;
                }
                IsModified = HasModifications();
            }
        }
        /// <summary>
        /// Replacing the baseline recomputes only IsMobileNumberModified, using the same digit
        /// comparison as MobileNumber but without forcing true for an empty number. IsModified is
        /// not recomputed here, so it reflects the new original only after another field setter
        /// runs.
        /// </summary>
        public string OriginalMobileNumber
        {
            get => _originalMobileNumber;
            set
            {
                SetValue(ref _originalMobileNumber, value);
                // _mobileNumber is still null when the model was made without a user.
                var newMobileNumber = new string((_mobileNumber ?? string.Empty).ToCharArray().Where(char.IsDigit).ToArray());
                var oldMObileNumber = string.IsNullOrEmpty(_originalMobileNumber)
                    ? null
                    : new string(_originalMobileNumber.ToCharArray().Where(char.IsDigit).ToArray());

                IsMobileNumberModified = oldMObileNumber != newMobileNumber;
            }
        }
        public bool IsMobileNumberModified
        {
            get => _isMobileNumberModified;
            set => SetValue(ref _isMobileNumberModified, value);
        }
        public string Email
        {
            get => _email;
            set
            {
                SetValue(ref _email, value);
                IsModified = HasModifications();
            }
        }
        /// <summary>
        /// The setter is public, but each field setter overwrites this flag with the result of
        /// HasModifications on the next edit.
        /// </summary>
        public bool IsModified
        {
            get => _isModified;
            set => SetValue(ref _isModified, value);
        }
        public string State
        {
            get => _state;
            set
            {
                SetValue(ref _state, value);
                IsModified = HasModifications();
            }
        }
        public string City
        {
            get => _city;
            set
            {
                SetValue(ref _city, value);
                IsModified = HasModifications();
            }
        }
        /// <summary>
        /// The boolean setters follow the same pattern. Because the comparison uses Equals on the
        /// value, switching a setting back to its loaded value clears the change it made.
        /// </summary>
        public bool IsUpdateAutopayWallet
        {
            get => _isUpdateAutopayWallet;
            set
            {
                SetValue(ref _isUpdateAutopayWallet, value);
                IsModified = HasModifications();
            }
        }
        /// <summary>
        /// This setter recomputes IsModified, but HasModifications does not compare MobileVerified.
        /// Changing this value on its own never makes IsModified true.
        /// </summary>
        public bool MobileVerified
        {
            get => _mobileVerified;
            set
            {
                SetValue(ref _mobileVerified, value);
                IsModified = HasModifications();
            }
        }
        public bool EmailEbillNotifications
        {
            get => _emailEbillNotifications;
            set
            {
                SetValue(ref _emailEbillNotifications, value);
                IsModified = HasModifications();
            }
        }
        public bool EmailAutopayNotifications
        {
            get => _emailAutopayNotifications;
            set
            {
                SetValue(ref _emailAutopayNotifications, value);
                IsModified = HasModifications();
            }
        }
        public bool EmailPaymentNotifications
        {
            get => _emailPaymentNotifications;
            set
            {
                SetValue(ref _emailPaymentNotifications, value);
                IsModified = HasModifications();
            }
        }
        public bool TextEbillNotifications
        {
            get => _textEbillNotifications;
            set
            {
                SetValue(ref _textEbillNotifications, value);
                IsModified = HasModifications();
            }
        }
        public bool TextAutopayNotifications
        {
            get => _textAutopayNotifications;
            set
            {
                SetValue(ref _textAutopayNotifications, value);
                IsModified = HasModifications();
            }
        }
        /// <summary>
        /// This is the last setting that HasModifications compares. As with the others, a change
        /// here can flip IsModified either way, depending on every other field.
        /// </summary>
        public bool TextPaymentNotifications
        {
            get => _textPaymentNotifications;
            set
            {
                SetValue(ref _textPaymentNotifications, value);
                IsModified = HasModifications();
            }
        }
        /// <summary>
        /// This always returns true and has no backing field or setter, so there is nothing to edit
        /// or compare.
        /// </summary>
        public bool TermsAccepted => true;
    }
}
