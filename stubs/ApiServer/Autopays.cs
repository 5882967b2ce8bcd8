// Stands in for the company's mobile API: autopays (list, get, add, edit, enable, disable,
// reschedule, quick activation after a payment).
using static JalneTo.Stubs.ApiServer.ServerState;

namespace JalneTo.Stubs.ApiServer
{
    public sealed partial class MobileApi
    {
        void MapAutopays()
        {
            Get("mobile/ListAutopays", r => State.Accounts.Where(l => l.User == r.User && l.Account.BillType.EnableAutopay).Select(l =>
            {
                var a = l.Account;
                var ap = State.Autopays.FirstOrDefault(x => x.User == r.User && x.Account == a);
                var run = ap == null ? null : RunDate(ap);
                return new
                {
                    account_number = a.AccountNumber,
                    account_type = a.BillType.PaymentType,
                    entity_name = a.Biller.Name,
                    entity_id = a.Biller.EntityId,
                    conf_id = a.ConfId,
                    is_active = ap?.Active ?? false,
                    ap_master_id = ap?.Id,
                    run_date = run.HasValue ? Date(run.Value) : null,
                    amount = ap == null ? 0 : AutopayAmount(ap),
                    primary_payment = ap?.Primary?.Name,
                    is_controller = a.Controller == null || a.Controller == r.User,
                    is_entity_due_upon_receipt = a.Biller.DueUponReceipt,
                    fee_disclosure = FeeReply(a.Biller, 0, null),
                    inactive_reason = ap?.InactiveReason,
                };
            }).ToList());

            Get("mobile/GetAutopay", r =>
            {
                var ap = UserAutopay(r.User, Req.ToLong(r.Query("autopayId")));
                return new
                {
                    autopay_id = ap.Id,
                    primary_wallet = AutopayWalletReply(ap.Primary),
                    secondary_wallet = AutopayWalletReply(ap.Secondary),
                    pay_amount = ap.PayAmount,
                    max_pay_amount = ap.MaxPayAmount,
                    days_before_due_date = ap.DaysBeforeDueDate,
                    run_period = ap.RunPeriod,
                    day_of_month = ap.DayOfMonth,
                    notify_schedule = ap.NotifySchedule,
                    notify_payment = ap.NotifyPayment,
                    notify_payment_error = ap.NotifyPaymentError,
                    notify_disable = ap.NotifyDisable,
                    notify_enable = ap.NotifyEnable,
                    email = ap.Email,
                    email2 = ap.Email2,
                    fee_disclosure = FeeReply(ap.Account.Biller, 0, null),
                    end_date = ap.EndDate.HasValue ? Date(ap.EndDate.Value) : null,
                    inactive_reason = ap.InactiveReason,
                };
            });

            Post("mobile/AddAutopay", r =>
            {
                var account = Linked(r.User, r.Str("account_number"), r.Long("entity_id")).Account;
                if (State.Autopays.Any(x => x.User == r.User && x.Account == account)) throw new ApiError(409, "AutoPay is already set up for this account.");
                var ap = new Autopay { Id = State.NextId(), User = r.User, Account = account };
                SaveAutopay(r, ap);
                State.Autopays.Add(ap);
                return SavedReply(ap);
            });

            Post("mobile/EditAutopay", r =>
            {
                var ap = UserAutopay(r.User, r.Long("autopay_id"));
                SaveAutopay(r, ap);
                return SavedReply(ap);
            });

            Post("mobile/EnableAutopay", r =>
            {
                var ap = UserAutopay(r.User, Req.ToLong(r.Query("autopayId")));
                if (ap.Primary == null) throw new ApiError(400, "Disabled for missing wallets");
                if (ap.Primary.Expired) throw new ApiError(400, "The primary card has expired. Please choose another payment method.");
                CheckController(r.User, ap.Account);
                ap.Active = true;
                ap.InactiveReason = null;
                ap.Account.Controller = r.User;
                var run = RunDate(ap);
                return new { autopay_id = ap.Id, run_date = run.HasValue ? Date(run.Value) : null, amount = AutopayAmount(ap) };
            });

            Post("mobile/DisableAutopay", r =>
            {
                var ap = UserAutopay(r.User, Req.ToLong(r.Query("autopayId")));
                ap.Active = false;
                ap.InactiveReason = "Turned off by the payer.";
                ap.RescheduledTo = null;
                return new { };
            });

            Post("mobile/RescheduleAutopay", r =>
            {
                var ap = UserAutopay(r.User, r.Long("autopay_id"));
                var date = r.Date("new_date")?.Date ?? throw new ApiError(400, "Please choose a new date.");
                if (!ap.Active) throw new ApiError(400, "AutoPay is turned off for this account.");
                if (date <= DateTime.Today) throw new ApiError(400, "The new date must be in the future.");
                ap.RescheduledTo = date;
                bool late = ap.Account.Balance > 0 && date > ap.Account.DueDate;
                return new
                {
                    after_due_date = late,
                    autopay_id = ap.Id,
                    run_date = Date(date),
                    amount = AutopayAmount(ap),
                    message = late ? $"Your next AutoPay runs on {date:MM/dd/yyyy}, after the due date; a late fee may apply." : $"Your next AutoPay runs on {date:MM/dd/yyyy}.",
                };
            });

            Post("mobile/ActivateAutopay", r =>
            {
                var account = Linked(r.User, r.Str("account_number"), r.Long("entity_id")).Account;
                var days = (int)r.Long("pay_before_days");
                if (days < 0 || days > 5) throw new ApiError(400, "AutoPay can run 0 to 5 days before the due date.");
                var wallet = AutopayWallet(r.User, account, r.Long("wallet_id"));
                if (!account.BillType.EnableAutopay) throw new ApiError(400, "AutoPay is not available for this bill.");
                CheckController(r.User, account);
                var ap = State.Autopays.FirstOrDefault(x => x.User == r.User && x.Account == account);
                if (ap == null)
                {
                    ap = new Autopay
                    {
                        Id = State.NextId(), User = r.User, Account = account, Email = r.User.Email,
                        NotifySchedule = true, NotifyPayment = true, NotifyPaymentError = true, NotifyDisable = true, NotifyEnable = true,
                    };
                    State.Autopays.Add(ap);
                }
                ap.Primary = wallet;
                ap.DaysBeforeDueDate = days;
                ap.DayOfMonth = ap.RunPeriod = 0;
                ap.PayAmount = ap.MaxPayAmount = 0;
                ap.Active = true;
                ap.InactiveReason = null;
                ap.RescheduledTo = null;
                account.Controller = r.User;
                var run = RunDate(ap);
                return new { autopay_id = ap.Id, run_date = run.HasValue ? Date(run.Value) : null, amount = AutopayAmount(ap), message = AutopayMessage(ap) };
            });
        }

        Autopay UserAutopay(User user, long id) =>
            State.Autopays.FirstOrDefault(a => a.User == user && a.Id == id) ?? throw new ApiError(404, "This AutoPay was not found.");

        static void CheckController(User user, UtilityAccount account)
        {
            if (account.Controller != null && account.Controller != user)
                throw new ApiError(409, "Another payer manages AutoPay for this account.");
        }

        Wallet AutopayWallet(User user, UtilityAccount account, long walletId)
        {
            var wallet = UserWallet(user, walletId);
            if (!Accepts(account.Biller, wallet)) throw new ApiError(400, $"{account.Biller.Name} does not accept {wallet.Name}.");
            if (wallet.Expired) throw new ApiError(400, $"{wallet.Name} has expired.");
            return wallet;
        }

        void SaveAutopay(Req r, Autopay ap)
        {
            var account = ap.Account;
            if (!account.BillType.EnableAutopay) throw new ApiError(400, "AutoPay is not available for this bill.");
            CheckController(r.User, account);
            if (r.Long("primary_wallet_id") == 0) throw new ApiError(400, "Please choose a primary payment method.");
            var primary = AutopayWallet(r.User, account, r.Long("primary_wallet_id"));
            var secondary = r.Long("secondary_wallet_id") == 0 ? null : AutopayWallet(r.User, account, r.Long("secondary_wallet_id"));
            if (secondary == primary) throw new ApiError(400, "The backup payment method must differ from the primary one.");
            int dayOfMonth = (int)r.Long("day_of_month"), days = (int)r.Long("days_before_due_date"), period = (int)r.Long("run_period");
            if (dayOfMonth < 0 || dayOfMonth > 28) throw new ApiError(400, "The day of the month must be between 1 and 28.");
            if (dayOfMonth == 0 && (days < 0 || days > 5)) throw new ApiError(400, "Please choose when AutoPay runs: 0 to 5 days before the due date, or a day of the month.");
            if (dayOfMonth > 0 && !new[] { 1, 2, 3, 6, 12 }.Contains(period)) throw new ApiError(400, "Please choose how often AutoPay runs.");
            if (r.Money("pay_amount") < 0 || r.Money("max_pay_amount") < 0) throw new ApiError(400, "Amounts cannot be negative.");
            var email = r.Str("email")?.Trim();
            if (email == null || !EmailRule.IsMatch(email)) throw new ApiError(400, "Please enter a valid e-mail address for AutoPay notices.");
            var email2 = r.Str("email2")?.Trim();
            if (!string.IsNullOrEmpty(email2) && !EmailRule.IsMatch(email2)) throw new ApiError(400, "The second e-mail address is not valid.");
            var end = r.Date("end_date")?.Date;
            if (end <= DateTime.Today) throw new ApiError(400, "The end date must be in the future.");
            ap.Primary = primary;
            ap.Secondary = secondary;
            ap.PayAmount = r.Money("pay_amount");
            ap.MaxPayAmount = r.Money("max_pay_amount");
            ap.DayOfMonth = dayOfMonth;
            ap.DaysBeforeDueDate = dayOfMonth > 0 ? 0 : days;
            ap.RunPeriod = dayOfMonth > 0 ? period : 0;
            ap.NotifySchedule = r.Bool("notify_schedule");
            ap.NotifyPayment = r.Bool("notify_payment");
            ap.NotifyPaymentError = r.Bool("notify_payment_error");
            ap.NotifyDisable = r.Bool("notify_disable");
            ap.NotifyEnable = r.Bool("notify_enable");
            ap.Email = email;
            ap.Email2 = string.IsNullOrEmpty(email2) ? null : email2;
            ap.EndDate = end;
            ap.Active = r.Body?["active"] == null || r.Bool("active");
            ap.InactiveReason = ap.Active ? null : "Turned off by the payer.";
            ap.RescheduledTo = null;
            if (ap.Active) account.Controller = r.User;
        }

        object SavedReply(Autopay ap)
        {
            var run = RunDate(ap);
            return new { autopay_id = ap.Id, run_date = run.HasValue ? Date(run.Value) : null, amount = AutopayAmount(ap), message = AutopayMessage(ap), fee_disclosure = FeeReply(ap.Account.Biller, 0, null) };
        }

        static string AutopayMessage(Autopay ap) => RunDate(ap) is DateTime run
            ? $"AutoPay is on. The next payment runs on {run:MM/dd/yyyy}."
            : "AutoPay is on. No payment is scheduled until a new bill arrives.";

        static object AutopayWalletReply(Wallet w) => w == null ? null : new
        {
            expiration_month = w.ExpMonth,
            expiration_year = w.ExpYear,
            card_type = w.IsCard ? w.CardBrand : w.BankAccountType,
            wallet_id = w.Id,
            owner_name = OwnerName(w),
            last_four = w.LastFour,
            billing_info = BillingReply(w.Billing),
            default_billing = false,
            wallet_name = w.Name,
        };
    }
}
