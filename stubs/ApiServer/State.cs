// Stands in for the company's mobile API: the in-memory state it keeps (users, sessions, the
// catalogue of billers and their accounts, wallets, payments, autopays and the outbox).
using System.Globalization;
using System.Text.Json;

namespace JalneTo.Stubs.ApiServer
{
    public sealed class User
    {
        public long Id { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public bool Verified { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string BusinessName { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string ZipCode { get; set; }
        public string Phone { get; set; }
        public string MobileNumber { get; set; }
        public bool MobileVerified { get; set; }
        public bool TermsAccepted { get; set; }
        public bool IsUpdateAutopayWallet { get; set; }
        public bool EmailEbillNotifications { get; set; }
        public bool EmailAutopayNotifications { get; set; }
        public bool EmailPaymentNotifications { get; set; }
        public bool TextEbillNotifications { get; set; }
        public bool TextAutopayNotifications { get; set; }
        public bool TextPaymentNotifications { get; set; }
        /// <summary>The last one-time code sent for a password reset; it also works once as a temporary password.</summary>
        public string ResetCode { get; set; }
        public DateTime ResetCodeExpires { get; set; }
        /// <summary>Set when the reset code was verified (or used to log in); allows customer/UpdatePassword.</summary>
        public bool ResetAllowed { get; set; }
        public string PendingMobile { get; set; }
        public string MobileCode { get; set; }
    }

    public sealed class Session
    {
        public User User { get; set; }
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public DateTime ExpiresUtc { get; set; }
        public bool Revoked { get; set; }
    }

    /// <summary>What the server "sent": an e-mail or text message, with its code or link.</summary>
    public sealed class Message
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public string Text { get; set; }
        public string Code { get; set; }
        public string Link { get; set; }
        public DateTime SentUtc { get; set; }
    }

    public sealed class PayMethods
    {
        public bool Visa { get; set; }
        public bool Mastercard { get; set; }
        public bool Discover { get; set; }
        public bool Americanexpress { get; set; }
        public bool Eft { get; set; }
        public bool Other { get; set; }
    }

    public sealed class Fees
    {
        public decimal CardPercent { get; set; }
        public decimal CardMinimum { get; set; }
        public decimal EftFee { get; set; }
        public decimal TransactionLimit { get; set; }
        public bool IsXbpFee { get; set; }
    }

    public sealed class BillType
    {
        public int Id { get; set; }
        public string PaymentType { get; set; }
        public bool EnableAutopay { get; set; }
        public bool CanEditAmount { get; set; }
    }

    public sealed class Biller
    {
        public long EntityId { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Logo { get; set; }
        public string PublicPhone { get; set; }
        public string PublicEmail { get; set; }
        public string OfficeHours { get; set; }
        public bool AllowPaperless { get; set; }
        public bool DueUponReceipt { get; set; }
        public PayMethods PayMethods { get; set; }
        public Fees Fees { get; set; }
        public List<BillType> BillTypes { get; set; }
        public List<UtilityAccount> Accounts { get; set; }
    }

    public sealed class Charge
    {
        public string Service { get; set; }
        public decimal Amount { get; set; }
    }

    public sealed class Bill
    {
        public long EbillId { get; set; }
        public int MonthsAgo { get; set; }
        public decimal Amount { get; set; }
        public string InvoiceNum { get; set; }
        public List<Charge> Services { get; set; } = new();
        public List<string> Messages { get; set; } = new();
        public List<Reading> Readings { get; set; } = new();
        public DateTime PeriodEnd => DateTime.Today.AddMonths(-MonthsAgo).AddDays(-10);
        public DateTime DueDate => PeriodEnd.AddDays(25);
    }

    /// <summary>A meter read for a bill: the reading at the start and at the end of its period.</summary>
    public sealed class Reading
    {
        public string MeterId { get; set; }
        public string Series { get; set; }
        public int Previous { get; set; }
        public int Current { get; set; }
        public int Usage => Current - Previous;
    }

    /// <summary>A utility account of a biller (catalogue); Balance goes down as payments are made.</summary>
    public sealed class UtilityAccount
    {
        public string AccountNumber { get; set; }
        public int ConfId { get; set; }
        public string CustomerName { get; set; }
        public string BusinessName { get; set; }
        public string ServiceAddress { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public bool InCollections { get; set; }
        public string CollectionsMessage { get; set; }
        public List<Bill> Bills { get; set; } = new();
        public decimal Balance { get; set; }
        /// <summary>The payer whose autopay runs for this account (null: nobody).</summary>
        public User Controller { get; set; }
        public Biller Biller { get; set; }
        public BillType BillType => Biller.BillTypes.First(t => t.Id == ConfId);
        public Bill CurrentBill => Bills.OrderBy(b => b.MonthsAgo).FirstOrDefault();
        public DateTime DueDate => CurrentBill?.DueDate ?? DateTime.Today;
    }

    public sealed class Bank
    {
        public string RoutingNumber { get; set; }
        public string Name { get; set; }
        public string NewRoutingNumber { get; set; }
    }

    /// <summary>A utility account added by a user.</summary>
    public sealed class UserAccount
    {
        public long Id { get; set; }
        public User User { get; set; }
        public UtilityAccount Account { get; set; }
        public bool Paperless { get; set; }
    }

    public sealed class BillingInfo
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string BusinessName { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
    }

    public sealed class Wallet
    {
        public long Id { get; set; }
        public User User { get; set; }
        /// <summary>"card" or "bank".</summary>
        public string Type { get; set; }
        public string CardBrand { get; set; }
        public string FirstSix { get; set; }
        public string LastFour { get; set; }
        public int ExpMonth { get; set; }
        public int ExpYear { get; set; }
        public string CardholderName { get; set; }
        public string BankAccountType { get; set; }
        public string RoutingNumber { get; set; }
        public string BankName { get; set; }
        public string BankAccountNumber { get; set; }
        public bool Business { get; set; }
        public BillingInfo Billing { get; set; }
        public DateTime Added { get; set; }
        public bool IsCard => Type == "card";
        public bool Expired => IsCard && ExpYear > 0 && new DateTime(ExpYear, Math.Clamp(ExpMonth, 1, 12), 1).AddMonths(1) <= DateTime.Today;
        public bool Expiring => IsCard && !Expired && ExpYear > 0 && new DateTime(ExpYear, Math.Clamp(ExpMonth, 1, 12), 1) <= DateTime.Today.AddMonths(2);
        public string Name => IsCard ? $"{CardBrand} ending in {LastFour}" : $"{BankName} ending in {LastFour}";
    }

    /// <summary>A payment: "PENDING" while scheduled, then "SUCCESS" once processed.</summary>
    public sealed class Payment
    {
        public long ConfirmationNum { get; set; }
        public long XtransId { get; set; }
        public string TransNum { get; set; }
        public User User { get; set; }
        public UtilityAccount Account { get; set; }
        public Wallet Wallet { get; set; }
        public string PayMethod { get; set; }
        public decimal Amount { get; set; }
        public decimal Fee { get; set; }
        public decimal Total => Amount + Fee;
        public DateTime OrderDate { get; set; }
        public DateTime? ProcessedAt { get; set; }
        public string Status { get; set; }
        public string Source { get; set; }
    }

    public sealed class Autopay
    {
        public long Id { get; set; }
        public User User { get; set; }
        public UtilityAccount Account { get; set; }
        public Wallet Primary { get; set; }
        public Wallet Secondary { get; set; }
        public decimal PayAmount { get; set; }
        public decimal MaxPayAmount { get; set; }
        public int DaysBeforeDueDate { get; set; }
        public int RunPeriod { get; set; }
        public int DayOfMonth { get; set; }
        public bool NotifySchedule { get; set; }
        public bool NotifyPayment { get; set; }
        public bool NotifyPaymentError { get; set; }
        public bool NotifyDisable { get; set; }
        public bool NotifyEnable { get; set; }
        public string Email { get; set; }
        public string Email2 { get; set; }
        public DateTime? EndDate { get; set; }
        public bool Active { get; set; }
        public string InactiveReason { get; set; }
        /// <summary>Set by RescheduleAutopay; replaces the computed next run date.</summary>
        public DateTime? RescheduledTo { get; set; }
    }

    public sealed class ServerState
    {
        static readonly JsonSerializerOptions DataOptions = new() { PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower };

        /// <summary>The version the app must have at least; application/VersionChecker compares against it.</summary>
        public string CurrentAppVersion { get; set; } = "1.0.0";
        public TimeSpan TokenLifetime { get; set; } = TimeSpan.FromHours(1);

        public List<Biller> Billers { get; }
        public Dictionary<string, Bank> Banks { get; }
        public List<User> Users { get; } = new();
        public List<Session> Sessions { get; } = new();
        public List<Message> Outbox { get; } = new();
        /// <summary>Links from the outbox that the server answers (token → action).</summary>
        public Dictionary<string, Action> EmailLinks { get; } = new();
        public List<UserAccount> Accounts { get; } = new();
        public List<Wallet> Wallets { get; } = new();
        public List<Payment> Payments { get; } = new();
        public List<Autopay> Autopays { get; } = new();
        long _nextId = 1000;

        public ServerState(string catalogueFile)
        {
            using var doc = JsonDocument.Parse(File.ReadAllText(catalogueFile), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip });
            Billers = doc.RootElement.GetProperty("billers").Deserialize<List<Biller>>(DataOptions);
            Banks = doc.RootElement.GetProperty("banks").Deserialize<List<Bank>>(DataOptions).ToDictionary(b => b.RoutingNumber);
            foreach (var biller in Billers)
                foreach (var account in biller.Accounts)
                {
                    account.Biller = biller;
                    account.Balance = account.CurrentBill?.Amount ?? 0;
                }
        }

        public long NextId() => ++_nextId;
        public IEnumerable<UtilityAccount> UtilityAccounts => Billers.SelectMany(b => b.Accounts);
        public User FindUser(string email) => Users.FirstOrDefault(u => string.Equals(u.Email, email?.Trim(), StringComparison.OrdinalIgnoreCase));
        public Message LastMessageTo(string to) => Outbox.LastOrDefault(m => string.Equals(m.To, to, StringComparison.OrdinalIgnoreCase));

        public Message Send(string to, string subject, string text, string code = null, string link = null)
        {
            var message = new Message { To = to, Subject = subject, Text = text, Code = code, Link = link, SentUtc = DateTime.UtcNow };
            Outbox.Add(message);
            Console.WriteLine($"[outbox] to {to}: {subject}: {text}");
            return message;
        }

        public Session IssueSession(User user)
        {
            var session = new Session { User = user, AccessToken = Token(), RefreshToken = Token(), ExpiresUtc = DateTime.UtcNow + TokenLifetime };
            Sessions.Add(session);
            return session;
        }

        public static string Token() => Convert.ToBase64String(System.Security.Cryptography.RandomNumberGenerator.GetBytes(24)).Replace('+', '-').Replace('/', '_');
        public static string Code() => System.Security.Cryptography.RandomNumberGenerator.GetInt32(0, 1000000).ToString("D6");

        public decimal Fee(Biller biller, Wallet wallet, decimal amount)
        {
            if (wallet == null || amount <= 0) return 0;
            if (!wallet.IsCard) return biller.Fees.EftFee;
            return Math.Max(biller.Fees.CardMinimum, Math.Round(amount * biller.Fees.CardPercent / 100m, 2, MidpointRounding.AwayFromZero));
        }

        /// <summary>Whether the biller takes this wallet (card brand or bank account).</summary>
        public static bool Accepts(Biller biller, Wallet wallet) => wallet.Type == "bank" ? biller.PayMethods.Eft : wallet.CardBrand switch
        {
            "Visa" => biller.PayMethods.Visa,
            "MasterCard" => biller.PayMethods.Mastercard,
            "Discover" => biller.PayMethods.Discover,
            "American Express" => biller.PayMethods.Americanexpress,
            _ => biller.PayMethods.Other,
        };

        /// <summary>Moves money: records a processed payment and lowers the account's amount due.</summary>
        public Payment Pay(User user, UtilityAccount account, Wallet wallet, decimal amount, string source, Payment pending = null)
        {
            if (wallet == null || wallet.User != user) throw new ApiError(404, "The payment method was not found.");
            if (wallet.Expired) throw new ApiError(400, "The card has expired. Please choose another payment method.");
            if (!Accepts(account.Biller, wallet)) throw new ApiError(400, $"{account.Biller.Name} does not accept this payment method.");
            if (amount <= 0) throw new ApiError(400, "The amount must be greater than zero.");
            var payment = pending ?? new Payment { ConfirmationNum = NextId(), User = user, Account = account };
            if (pending == null) Payments.Add(payment);
            payment.XtransId = NextId();
            payment.TransNum = "T" + payment.XtransId;
            payment.Wallet = wallet;
            payment.PayMethod = wallet.Name;
            payment.Amount = amount;
            payment.Fee = Fee(account.Biller, wallet, amount);
            payment.OrderDate = DateTime.Today;
            payment.ProcessedAt = DateTime.Now;
            payment.Status = "SUCCESS";
            payment.Source = source;
            account.Balance -= amount;
            Send(user.Email, "Payment receipt", $"Payment {payment.ConfirmationNum} of {Money(payment.Total)} to {account.Biller.Name} for account {account.AccountNumber} was processed.");
            return payment;
        }

        public Payment Schedule(User user, UtilityAccount account, Wallet wallet, decimal amount, DateTime date)
        {
            if (wallet == null || wallet.User != user) throw new ApiError(404, "The payment method was not found.");
            if (!Accepts(account.Biller, wallet)) throw new ApiError(400, $"{account.Biller.Name} does not accept this payment method.");
            if (amount <= 0) throw new ApiError(400, "The amount must be greater than zero.");
            if (date.Date <= DateTime.Today) throw new ApiError(400, "The payment date must be in the future.");
            var payment = new Payment
            {
                ConfirmationNum = NextId(), XtransId = NextId(), User = user, Account = account, Wallet = wallet, PayMethod = wallet.Name,
                Amount = amount, Fee = Fee(account.Biller, wallet, amount), OrderDate = date.Date, Status = "PENDING", Source = "scheduled",
            };
            Payments.Add(payment);
            return payment;
        }

        /// <summary>The autopay's next run, or null when it is off, ended or nothing is due.</summary>
        public static DateTime? RunDate(Autopay autopay)
        {
            if (!autopay.Active) return null;
            DateTime run;
            if (autopay.RescheduledTo.HasValue) run = autopay.RescheduledTo.Value;
            else if (autopay.DayOfMonth > 0)
            {
                run = new DateTime(DateTime.Today.Year, DateTime.Today.Month, Math.Min(autopay.DayOfMonth, 28));
                if (run <= DateTime.Today) run = run.AddMonths(1);
            }
            else
            {
                if (autopay.Account.Balance <= 0) return null;
                run = autopay.Account.DueDate.AddDays(-autopay.DaysBeforeDueDate);
                if (run <= DateTime.Today) run = DateTime.Today.AddDays(1);
            }
            return autopay.EndDate.HasValue && run > autopay.EndDate.Value ? null : run;
        }

        public static decimal AutopayAmount(Autopay autopay)
        {
            if (autopay.PayAmount > 0) return autopay.PayAmount;
            var due = Math.Max(0, autopay.Account.Balance);
            return autopay.MaxPayAmount > 0 ? Math.Min(due, autopay.MaxPayAmount) : due;
        }

        public static string Money(decimal value) => value.ToString("0.00", CultureInfo.InvariantCulture);
        public static string Date(DateTime value) => value.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
    }

    /// <summary>A refused request: becomes {success:false, error{message, errorCode}}.</summary>
    public sealed class ApiError : Exception
    {
        public int Code { get; }
        public int HttpStatus { get; }
        public ApiError(int code, string message, int httpStatus = 200) : base(message) { Code = code; HttpStatus = httpStatus; }
    }
}
