/*
 * Resolves the API scheme and the host-plus-path once, at type initialization, from the
 * JALNETO_API_URL environment variable. When it is unset, it falls back to https and a fixed host
 * with VERSION appended. The class also holds string constants naming API resources and parameter
 * keys.
 */
namespace JalneTo.Service.Utility
{
    public class ServiceEndpoints
    {
        /// <summary>
        /// JALNETO_API_URL (for example http://127.0.0.1:5080/v8), when set, gives SCHEME and DOMAIN.
        /// </summary>
        private static readonly string API_URL = System.Environment.GetEnvironmentVariable("JALNETO_API_URL");
        /// <summary>
        /// Static field initializers run in textual order, so API_URL must stay above SCHEME and
        /// DOMAIN; placed below them it would still be null and both would take the defaults.
        /// SCHEME is the text before the first "://". A set value lacking "://" makes IndexOf
        /// return -1 and Substring throw, which surfaces as a TypeInitializationException on first
        /// use of this class.
        /// </summary>
        public static readonly string SCHEME = string.IsNullOrEmpty(API_URL) ? "https" : API_URL.Substring(0, API_URL.IndexOf("://"));
        public const string VERSION = "/v8";
        public static readonly string DOMAIN = string.IsNullOrEmpty(API_URL) ? "mobileapi.sample.example" + VERSION : API_URL.Substring(API_URL.IndexOf("://") + 3).TrimEnd('/');

        /// <summary>
        /// Every value below is a const copied into compiled callers, so callers in other
        /// assemblies see a changed value only after they are recompiled.
        /// </summary>
        public const string RESOURCE_SEND_FORGOT_PASSWORD_EMAIL = "SendForgotPasswordEmail";

        public const string RESOURCE_CUSTOMER = "customer";

        /// <summary>
        /// The renew call in UserServiceRequestExecuter passes the literal "Login" rather than this
        /// constant, so editing this value leaves that call unchanged.
        /// </summary>
        public const string RESOURCE_LOGIN = "Login";

        public const string RESOURCE_SEND_ONE_TIME_PASSWORD = "SendOneTimePassword";

        public const string RESOURCE_VERIFY_ONE_TIME_PASSWORD = "VerifyOneTimePassword";

        public const string RESOURCE_UPDATE_PASSWORD = "UpdatePassword";

        public const string RESOURCE_CREATE = "Create";

        public const string RESOURCE_UPDATE = "Update";

        public const string RESOURCE_SEND_VERIFY_EMAIL_LINK = "SendVerifyEmailLink";

        public const string RESOURCE_GET_LOGGED_IN_USER_PROFILE = "GetLoggedInUserProfile";

        public const string RESOURCE_GENERATE_MOBILE_VERIFICATION_CODE = "GenerateMobileVerificationCode";

        public const string RESOURCE_VERIFY_MOBILE_VERIFICATION_CODE = "VerifyMobileNumber";

        public const string RESOURCE_MOBILE = "mobile";

        /// <summary>
        /// This value and RESOURCE_SCHEDULE_PAYMENT differ only in the case of their first letter.
        /// </summary>
        public const string RESOURCE_SCHEDULEDPAYMENT = "schedulePayment";

        /*BillerSearch*/
        public const string RESOURCE_SEARCH = "SearchBillers";
        public const string RESOURCE_POTENTIAL_BILLERS = "PotentialBillers";
        public const string RESOURCE_SEARCH_TEXT = "searchText";

        public const string RESOURCE_LOCATE_ACCOUNT = "LocateAccount";
        /// <summary>
        /// These keys mix snake_case and camelCase. The spelling is the value itself, so renaming
        /// one to match a code style changes what it holds.
        /// </summary>
        public const string RESOURCE_BILLER_ID = "biller_id";
        public const string RESOURCE_BILL_TYPE_ID = "bill_type_id";
        public const string RESOURCE_ACCOUNT_NUM = "account_num";
        public const string RESOURCE_NAME = "name";
        public const string RESOURCE_ACCOUNTS = "Accounts";
        public const string RESOURCE_ACCOUNTS_WITH_PAYERS = "AccountsWithPayers";

        public const string RESOURCE_GET_EBILL_DETAILS = "GetEbillDetails";
        public const string RESOURCE_GET_ENABLE_PAPERLESS = "EnableDisablePaperless";
        public const string RESOURCE_EBILL_ID = "eBillId";
        public const string RESOURCE_VERIFICATION_CODE = "verificationCode";

        public const string RESOURCE_ADD_PAY_METHOD = "AddPayMethod";
        public const string RESOURCE_EDIT_PAY_METHOD = "EditPayMethod";
        public const string RESOURCE_PAY_METHODS = "PayMethods";
        public const string RESOURCE_DELETE_PAY_METHOD = "DeletePayMethod";
        public const string RESOURCE_GET_PAY_METHOD = "GetPayMethod";
        public const string RESOURCE_WALLET_ID = "walletId";
        public const string RESOURCE_GET_BANK_NAME_BY_ROUTING_NUMBER = "GetBankNameByRoutingNumber";
        public const string RESOURCE_ROUTING_NUMBER = "routingNumber";
        public const string RESOURCE_GET_DEFAULT_BILLING = "GetDefaultBilling";

        public const string RESOURCE_BUILD_CART = "BuildCart";
        public const string RESOURCE_CONFIRM_CART = "ConfirmCart";
        public const string RESOURCE_CHECKOUT_CART = "CheckoutCart";

        public const string RESOURCE_ACTIVATE_AUTOPAY = "ActivateAutopay";

        public const string RESOURCE_ADD_AUTOPAY = "AddAutopay";

        public const string RESOURCE_LIST_AUTOPAYS = "ListAutopays";

        public const string RESOURCE_GET_AUTOPAY_BY_ID = "GetAutopay";

        public const string RESOURCE_CONFIRMATION_NUMBER = "confirmation_number";

        public const string RESOURCE_AUTOPAY_ID = "autopayId";

        public const string RESOURCE_EDIT_AUTOPAY = "EditAutopay";

        public const string RESOURCE_RESCHEDULE_AUTOPAY = "RescheduleAutopay";

        /// <summary>
        /// The RESCHEDULE part of these names does not appear in their values; go by the value when
        /// choosing one.
        /// </summary>
        public const string RESOURCE_RESCHEDULE_PAYMENT_HISTORY = "GetPaymentHistory";

        public const string RESOURCE_RESCHEDULE_PAYMENT_STATEMENT_HISTORY = "GetBillsStatementsHistory";

        public const string RESOURCE_RESCHEDULE_MONTHS_BACK = "monthsBack";

        public const string RESOURCE_RESCHEDULE_CHANGE_PASSWORD = "ChangePassword";

        /// <summary>
        /// Differs from RESOURCE_RESCHEDULE_CHANGE_PASSWORD only by the Customer_ prefix in its
        /// value.
        /// </summary>
        public const string RESOURCE_RESCHEDULE_CUSTOMER_CHANGE_PASSWORD = "Customer_ChangePassword";

        public const string RESOURCE_RESCHEDULE_PAY_METHODS_BY_ACCOUNT = "PayMethodsByAccount";

        public const string RESOURCE_REMOVE_ACCOUNT = "RemoveAccount";
        public const string RESOURCE_ACCOUNT_ID = "accountId";

        public const string RESOURCE_ENABLE_AUTOPAY = "EnableAutopay";

        public const string RESOURCE_DISABLE_AUTOPAY = "DisableAutopay";

        /// <summary>
        /// Short generic values such as Delete, GetList, Edit and Process carry no resource name of
        /// their own.
        /// </summary>
        public const string RESOURCE_DELETE_PENDINGPAYMENT = "Delete";

        public const string RESOURCE_XTRANS_ID = "xtransId";

        public const string RESOURCE_RECEIPT = "Receipt";

        public const string RESOURCE_CHANGE_EMAIL = "ChangeEmail";

        public const string RESOURCE_SCHEDULE_PAYMENT = "SchedulePayment";

        public const string RESOURCE_EDIT_SCHEDULED_PAYMENT = "EditScheduledPayment";

        public const string RESOURCE_ACCOUNT_TAKEOVER = "AccountTakeOver";

        /// <summary>
        /// RefreshToken here, token and refreshToken below are three distinct values that differ in
        /// case and spelling.
        /// </summary>
        public const string RESOURCE_REFRESH_TOKEN = "RefreshToken";

        public const string RESOURCE_TOKEN = "token";

        public const string RESOURCE_REFRESHTOKEN = "refreshToken";

        public const string RESOURCE_GET_TERMS_AND_CONDTIONS = "GetTermsAndConditions";

        public const string RESOURCE_GET_PENDING_PAYMENT_LIST = "GetList";

        /// <summary>
        /// Not the same as RESOURCE_EDIT_SCHEDULED_PAYMENT, whose value is EditScheduledPayment;
        /// the two names differ only by the trailing S.
        /// </summary>
        public const string RESOURCE_EDIT_SCHEDULED_PAYMENTS = "Edit";

        public const string RESOURCE_PRCOESS = "Process";

        public const string RESOURCE_CALCULATEFEES = "CalculateFees";
    }
}
