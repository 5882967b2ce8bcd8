// Stands in for the company's mobile API: billers, the user's utility accounts and their bills (with meter-reading graphs),
// paperless, take-over, payment history and statements.
using System.Globalization;
using static JalneTo.Stubs.ApiServer.ServerState;

namespace JalneTo.Stubs.ApiServer
{
    public sealed partial class MobileApi
    {
        void MapAccounts()
        {
            Get("mobile/PotentialBillers", r =>
            {
                var zip = r.User.ZipCode ?? "";
                return State.Billers.Where(b => zip.Length >= 3 && b.Zip.StartsWith(zip[..3])).Select(EntityReply).ToList();
            });

            Get("mobile/SearchBillers", r =>
            {
                var text = (r.Query("searchText") ?? "").Trim();
                return State.Billers.Where(b => new[] { b.Name, b.City, b.Zip }.Any(f => f.Contains(text, StringComparison.OrdinalIgnoreCase)))
                    .Select(EntityReply).ToList();
            });

            Post("mobile/LocateAccount", r =>
            {
                var account = FindAccount(r.Long("entity_id"), (int)r.Long("conf_id"), r.Str("account_number"));
                var name = r.Str("last_or_business_name")?.Trim();
                if (!string.IsNullOrEmpty(name) && !string.Equals(name, account.CustomerName?.Split(' ')[^1], StringComparison.OrdinalIgnoreCase)
                    && !string.Equals(name, account.BusinessName, StringComparison.OrdinalIgnoreCase))
                    throw new ApiError(422, "The name does not match the name on this account.");
                return new
                {
                    is_payer = State.Accounts.Any(l => l.Account == account && l.User == r.User),
                    other_payers = State.Accounts.Any(l => l.Account == account && l.User != r.User),
                    account_details = new
                    {
                        ebill_id = account.CurrentBill?.EbillId ?? 0,
                        account_address1 = account.ServiceAddress,
                        city = account.City,
                        state = account.State,
                        zip = account.Zip,
                        business_name = account.BusinessName,
                        service_address = account.ServiceAddress,
                        cust_name = account.CustomerName,
                        account_text = AccountText(account),
                    },
                    allows_paperless = account.Biller.AllowPaperless,
                    is_entity_due_upon_receipt = account.Biller.DueUponReceipt,
                };
            });

            Post("mobile/Accounts", r => AddAccount(r.User, FindAccount(r.Long("entity_id"), (int)r.Long("conf_id"), r.Str("account_number")),
                r.Bool("paperless"), r.Bool("take_over"), r.Money("amount_due")));

            Post("mobile/AccountsWithPayers", r =>
            {
                var account = State.UtilityAccounts.FirstOrDefault(a => a.Bills.Any(b => b.EbillId == r.Long("ebill_id")))
                    ?? throw new ApiError(404, "We could not find this account.");
                return AddAccount(r.User, account, r.Bool("paperless"), r.Bool("take_over"), r.Money("amount_due"));
            });

            Post("mobile/AccountTakeOver", r =>
            {
                var link = Linked(r.User, r.Str("account_number"), r.Long("entity_id"));
                TakeOver(r.User, link.Account);
                return new { };
            });

            Get("mobile/Accounts", r => State.Accounts.Where(l => l.User == r.User).Select(AccountReply).ToList());

            Post("mobile/RemoveAccount", r =>
            {
                var link = State.Accounts.FirstOrDefault(l => l.User == r.User && l.Id == Req.ToLong(r.Query("accountId")))
                    ?? throw new ApiError(404, "This account is not in your list.");
                var account = link.Account;
                State.Accounts.Remove(link);
                State.Autopays.RemoveAll(a => a.User == r.User && a.Account == account);
                State.Payments.RemoveAll(p => p.User == r.User && p.Account == account && p.Status == "PENDING");
                if (account.Controller == r.User) account.Controller = State.Accounts.FirstOrDefault(l => l.Account == account)?.User;
                return new { };
            });

            Post("mobile/EnableDisablePaperless", r =>
            {
                var link = State.Accounts.FirstOrDefault(l => l.User == r.User && l.Id == r.Long("account_id"))
                    ?? throw new ApiError(404, "This account is not in your list.");
                if (r.Bool("paperless") && !link.Account.Biller.AllowPaperless) throw new ApiError(400, $"{link.Account.Biller.Name} does not offer paperless billing.");
                link.Paperless = r.Bool("paperless");
                return new { };
            });

            Get("mobile/GetEbillDetails", r =>
            {
                var id = Req.ToLong(r.Query("eBillId"));
                var link = State.Accounts.FirstOrDefault(l => l.User == r.User && l.Account.Bills.Any(b => b.EbillId == id))
                    ?? throw new ApiError(404, "This bill was not found.");
                return BillReply(link, link.Account.Bills.First(b => b.EbillId == id));
            });

            Post("mobile/GetTermsAndConditions", r =>
            {
                var biller = State.Billers.FirstOrDefault(b => b.EntityId == r.Long("entity_id")) ?? throw new ApiError(404, "The biller was not found.");
                return new { terms_and_conditions = Terms(r.Str("type") ?? "Payment", biller.Name) };
            });

            Get("mobile/GetPaymentHistory", r =>
            {
                var since = DateTime.Today.AddMonths(-Math.Max(1, (int)Req.ToLong(r.Query("monthsBack"))));
                return State.Payments.Where(p => p.User == r.User && p.Status != "PENDING" && p.ProcessedAt >= since)
                    .OrderByDescending(p => p.ProcessedAt).Select(p => new
                    {
                        entity_name = p.Account.Biller.Name,
                        description = $"Payment for account {p.Account.AccountNumber}",
                        amount = p.Total,
                        transaction_date = Date(p.ProcessedAt.Value),
                        pay_method = p.PayMethod,
                        trans_num = p.TransNum,
                        confirmation_num = p.ConfirmationNum,
                        trans_status = p.Status,
                    }).ToList();
            });

            Get("mobile/GetBillsStatementsHistory", r =>
            {
                var since = DateTime.Today.AddMonths(-Math.Max(1, (int)Req.ToLong(r.Query("monthsBack"))));
                return State.Accounts.Where(l => l.User == r.User)
                    .SelectMany(l => l.Account.Bills.Where(b => b.PeriodEnd >= since).Select(b => new
                    {
                        account_num = l.Account.AccountNumber,
                        billing_period_end = Date(b.PeriodEnd),
                        due_date = Date(b.DueDate),
                        ebill_id = b.EbillId,
                        entity = EntityReply(l.Account.Biller),
                        invoice_num = b.InvoiceNum,
                        nickname = AccountText(l.Account),
                        period_amt_due = b.Amount,
                    })).OrderByDescending(s => s.billing_period_end).ToList();
            });
        }

        UtilityAccount FindAccount(long entityId, int confId, string number)
        {
            var biller = State.Billers.FirstOrDefault(b => b.EntityId == entityId) ?? throw new ApiError(404, "The biller was not found.");
            return biller.Accounts.FirstOrDefault(a => a.AccountNumber == number?.Trim() && (confId == 0 || a.ConfId == confId))
                ?? throw new ApiError(404, "We could not find this account. Please check the account number and bill type.");
        }

        UserAccount Linked(User user, string number, long entityId) =>
            State.Accounts.FirstOrDefault(l => l.User == user && l.Account.AccountNumber == number && l.Account.Biller.EntityId == entityId)
            ?? throw new ApiError(404, "This account is not in your list.");

        object AddAccount(User user, UtilityAccount account, bool paperless, bool takeOver, decimal amountDue)
        {
            if (State.Accounts.Any(l => l.User == user && l.Account == account)) throw new ApiError(409, "This account is already in your list.");
            if (account.Bills.Count == 0 && amountDue > 0) account.Balance = amountDue;
            if (account.Controller == null || takeOver) TakeOver(user, account);
            var link = new UserAccount { Id = State.NextId(), User = user, Account = account, Paperless = paperless && account.Biller.AllowPaperless };
            State.Accounts.Add(link);
            return new { account_id = link.Id };
        }

        /// <summary>The user becomes the payer whose autopay runs; the previous payer's autopay stops.</summary>
        void TakeOver(User user, UtilityAccount account)
        {
            if (account.Controller != null && account.Controller != user)
                foreach (var autopay in State.Autopays.Where(a => a.Account == account && a.User == account.Controller && a.Active))
                {
                    autopay.Active = false;
                    autopay.InactiveReason = "Another payer took over AutoPay for this account.";
                    State.Send(autopay.User.Email, "AutoPay stopped", $"Another payer took over AutoPay for account {account.AccountNumber}.");
                }
            account.Controller = user;
        }

        static string AccountText(UtilityAccount a) => $"{a.BillType.PaymentType} account {a.AccountNumber}";

        static object PayMethodsReply(Biller b) => new
        {
            visa = b.PayMethods.Visa, mastercard = b.PayMethods.Mastercard, discover = b.PayMethods.Discover,
            americanexpress = b.PayMethods.Americanexpress, eft = b.PayMethods.Eft, other = b.PayMethods.Other,
        };

        static object AddressReply(Biller b) => new { address = b.Address, city = b.City, state = b.State, zip = b.Zip };

        static object EntityReply(Biller b) => new
        {
            entityId = b.EntityId,
            name = b.Name,
            address = AddressReply(b),
            logo = b.Logo,
            confPaymentTypes = b.BillTypes.Select(t => new { id = t.Id, payment_type = t.PaymentType, enable_autopay = t.EnableAutopay }).ToList(),
            allowedPayMethods = PayMethodsReply(b),
            allowPaperless = b.AllowPaperless,
        };

        object AccountReply(UserAccount link)
        {
            var a = link.Account;
            var autopay = State.Autopays.FirstOrDefault(x => x.User == link.User && x.Account == a);
            var run = autopay == null ? null : RunDate(autopay);
            return new
            {
                ebill_id = a.CurrentBill?.EbillId,
                account_id = link.Id,
                account_num = a.AccountNumber,
                account_text = AccountText(a),
                service_address = a.ServiceAddress,
                due_date = Date(a.DueDate),
                paperless = link.Paperless,
                balance = Money(a.Balance),
                amount_due = Money(Math.Max(0, a.Balance)),
                credit = Money(Math.Max(0, -a.Balance)),
                entity_id = a.Biller.EntityId,
                entity_allowPaperless = a.Biller.AllowPaperless,
                entity_name = a.Biller.Name,
                confPaymentType_payment_type = a.BillType.PaymentType,
                confPaymentType_id = a.ConfId,
                autoPay_isActive = autopay?.Active ?? false,
                autoPay_ap_master_id = autopay?.Id,
                is_in_collections = a.InCollections,
                collections_message = a.CollectionsMessage,
                enable_autopay = a.BillType.EnableAutopay,
                is_controller = a.Controller == link.User,
                is_entity_due_upon_receipt = a.Biller.DueUponReceipt,
                phone_number = a.Biller.PublicPhone,
                amount_due_calculated = a.Bills.Count > 0,
                autopay_run_date = run.HasValue ? Date(run.Value) : null,
            };
        }

        object BillReply(UserAccount link, Bill bill)
        {
            var a = link.Account;
            var b = a.Biller;
            var user = link.User;
            bool current = bill == a.CurrentBill;
            var autopay = State.Autopays.FirstOrDefault(x => x.User == user && x.Account == a);
            var run = autopay == null ? null : RunDate(autopay);
            var paid = State.Payments.Where(p => p.User == user && p.Account == a && p.Status == "SUCCESS").ToList();
            static object KV(string label, string value) => new { label, value };
            // Usage graphs, one per series of the bill's meters, over the bills up to this one.
            var history = a.Bills.Where(x => x.MonthsAgo >= bill.MonthsAgo).OrderByDescending(x => x.MonthsAgo).ToList();
            var graphs = bill.Readings.GroupBy(m => m.Series).Select(series => new
            {
                meter_ids = series.Select(m => m.MeterId).ToList(),
                header = $"{series.Key} usage",
                series = series.Key,
                labels = history.Select(x => x.PeriodEnd.ToString("MMM yyyy", CultureInfo.InvariantCulture)).ToList(),
                graph_readings = series.Select(m => new
                {
                    meter_id = m.MeterId,
                    readings = history.Select(x => x.Readings.FirstOrDefault(r => r.MeterId == m.MeterId)?.Usage ?? 0).ToList(),
                    graph_color = "#3B7DD8",
                    meter_name = m.MeterId,
                    previous_read_date = Date(bill.PeriodEnd.AddMonths(-1)),
                    current_read_date = Date(bill.PeriodEnd),
                    previous_reading = m.Previous.ToString(),
                    current_reading = m.Current.ToString(),
                    usage_reading = m.Usage.ToString(),
                    graph_meter_name = series.Key,
                    grid_meter_name = $"{series.Key} meter {m.MeterId}",
                }).ToList(),
            }).ToList();
            var services = bill.Services.Select(s => new { service = s.Service, service_amt = Money(s.Amount) }).ToList();
            return new
            {
                show_statement_balance = true,
                is_current_bill = current,
                is_in_collections = a.InCollections,
                account_information = new[] { KV("Account Number", a.AccountNumber), KV("Customer Name", a.CustomerName), KV("Service Address", a.ServiceAddress), KV("Invoice Number", bill.InvoiceNum) },
                statement_services = services,
                statement_charges = KV("Current Charges", Money(bill.Amount)),
                statement_adjustments = current ? paid.Select(p => KV($"Payment {p.ProcessedAt:MM/dd/yyyy}", Money(-p.Amount))).ToList() : new List<object>(),
                statement_balance = KV("Statement Balance", Money(bill.Amount)),
                amount_due = KV("Amount Due", Money(current ? Math.Max(0, a.Balance) : 0)),
                statement_messages = bill.Messages.Select(m => new { message = m, options = new { type = "info" }, value = m }).ToList(),
                credit = Money(Math.Max(0, -a.Balance)),
                ebills = new
                {
                    account_text = AccountText(a),
                    account_num = a.AccountNumber,
                    billing_address = new { cust_name = a.CustomerName, mailing_address1 = a.ServiceAddress, city = a.City, state = a.State, zip = a.Zip },
                    service_address = new { service_address = a.ServiceAddress },
                    bill_creation_date = Date(bill.PeriodEnd.AddDays(1)),
                    billing_period_end = Date(bill.PeriodEnd),
                    ebill_id = bill.EbillId,
                    equal_pay = false,
                    period_amt_due = Money(bill.Amount),
                    final_bill = false,
                    due_date = Date(bill.DueDate),
                    _info = new
                    {
                        infoFields = new
                        {
                            num_cycle_days = (bill.PeriodEnd - bill.PeriodEnd.AddMonths(-1)).Days.ToString(),
                            service_from = Date(bill.PeriodEnd.AddMonths(-1).AddDays(1)),
                            billing_date = Date(bill.PeriodEnd.AddDays(1)),
                            current_period_amt_due = Money(bill.Amount),
                        },
                        CURR_STATEMENT_BAL = Money(bill.Amount),
                        BILLING_DATE = Date(bill.PeriodEnd.AddDays(1)),
                    },
                    _services = services,
                    _messages = bill.Messages.Select(m => new { message = m, style = "info", value = m }).ToList(),
                },
                entity = new
                {
                    entityId = b.EntityId,
                    name = b.Name,
                    address = AddressReply(b),
                    logo = b.Logo,
                    billTypes = new { id = a.BillType.Id, payment_type = a.BillType.PaymentType, enable_autopay = a.BillType.EnableAutopay },
                    allowedPayMethods = PayMethodsReply(b),
                    allowPaperless = b.AllowPaperless,
                    public_email = b.PublicEmail,
                    office_hours = b.OfficeHours,
                    public_phone = b.PublicPhone,
                    common_name = b.Name,
                },
                transactions = paid.Select(p => new
                {
                    amount = Money(p.Total), xtrans_id = p.XtransId.ToString(), confirmation_num = p.ConfirmationNum, date = Date(p.ProcessedAt.Value),
                    trans_status = 1, label = "Payment", trans_msg = "Approved", trans_num = p.TransNum,
                }).ToList(),
                autopay = autopay == null ? null : new { active = autopay.Active, ap_master_id = autopay.Id, cust_id = user.Id, run_date = run.HasValue ? Date(run.Value) : null, is_controller = a.Controller == user },
                conf_payment_types = new { can_edit_amount = a.BillType.CanEditAmount, enable_autopay = a.BillType.EnableAutopay, id = a.ConfId, payment_type = a.BillType.PaymentType },
                scheduled_payments = State.Payments.Where(p => p.User == user && p.Account == a && p.Status == "PENDING").Select(p => new
                {
                    order_date = Date(p.OrderDate), confirmation_num = p.ConfirmationNum, account_num = a.AccountNumber, entity_id = b.EntityId,
                    total_amount = p.Total, entity_name = b.Name, wallet_id = p.Wallet.Id.ToString(), wallet_name = p.Wallet.Name, payment_type = p.Wallet.Type,
                    conf_id = a.ConfId, total_to_account = p.Amount, total_plus_fees = p.Total, bill_fname = p.Wallet.Billing.FirstName,
                    bill_lname = p.Wallet.Billing.LastName, label = AccountText(a),
                }).ToList(),
                linked_account = new { account_id = link.Id, paperless = link.Paperless, tag = AccountText(a) },
                ap_schedules = run.HasValue ? new { ap_master_id = autopay.Id, run_date = Date(run.Value), run_time = "06:00" } : null,
                pending_payments = new List<object>(),
                graph_data = graphs,
                graph_config = graphs.Select(g => new { graph_active = "true", graph_meter_name = g.series, graph_header = g.header }).ToList(),
                disclaimer = "Payments made after 5 pm are posted on the next business day.",
            };
        }
    }
}
