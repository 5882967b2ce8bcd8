// Stands in for the company's mobile API: carts (fees and totals), checkout, scheduled payments and
// the pending-payment endpoints (list, edit, fees, delete, process now).
using static JalneTo.Stubs.ApiServer.ServerState;

namespace JalneTo.Stubs.ApiServer
{
    public sealed partial class MobileApi
    {
        void MapPayments()
        {
            Post("mobile/BuildCart", r =>
            {
                var a = Linked(r.User, r.Str("account_number"), r.Long("entity_id")).Account;
                return new
                {
                    amount = Math.Max(0, a.Balance),
                    can_edit_amount = a.BillType.CanEditAmount,
                    fee_disclosure = FeeReply(a.Biller, 0, null),
                    is_applepay_available = false,
                    is_googlepay_available = a.Biller.PayMethods.Visa || a.Biller.PayMethods.Mastercard,
                };
            });

            Post("mobile/ConfirmCart", r =>
            {
                var (link, wallet, amount, fee) = Cart(r);
                var b = wallet.Billing;
                return new
                {
                    discount = new { amount = 0m, description = "No discount" },
                    fee = FeeReply(link.Account.Biller, amount, wallet),
                    payment_method = new
                    {
                        eft = wallet.IsCard ? new List<object>() : new List<object> { EftReply(wallet) },
                        card = wallet.IsCard ? new List<object> { CardReply(wallet) } : new List<object>(),
                        is_eft_blacklisted = false,
                    },
                    billing_info = new { name = $"{b.FirstName} {b.LastName}".Trim(), address = b.Address, city = b.City, state = b.State, zip = b.Zip },
                    amount,
                    total = amount + fee,
                    disclaimer = new { terms_and_conditions = Terms("Payment", link.Account.Biller.Name) },
                    due_date = Date(link.Account.DueDate),
                    is_autopay = State.Autopays.Any(x => x.User == r.User && x.Account == link.Account && x.Active),
                };
            });

            Post("mobile/CheckoutCart", r =>
            {
                var (link, wallet, amount, fee) = Cart(r);
                CheckTotal(r, amount + fee);
                var a = link.Account;
                var date = r.Date("Scheduled_Date");
                var payment = date?.Date > DateTime.Today ? State.Schedule(r.User, a, wallet, amount, date.Value) : State.Pay(r.User, a, wallet, amount, "checkout");
                return new
                {
                    fee = FeeReply(a.Biller, amount, wallet),
                    xbpFee = FeeReply(a.Biller, a.Biller.Fees.IsXbpFee ? amount : 0, wallet),
                    amount,
                    payment_method = CheckoutMethodReply(wallet),
                    auto_pay_enabled = a.BillType.EnableAutopay,
                    can_have_auto_pay = a.BillType.EnableAutopay && (a.Controller == null || a.Controller == r.User)
                        && !State.Autopays.Any(x => x.User == r.User && x.Account == a && x.Active),
                    confirmation_num = payment.ConfirmationNum,
                };
            });

            Post("mobile/SchedulePayment", r =>
            {
                var (link, wallet, amount, fee) = Cart(r);
                CheckTotal(r, amount + fee);
                var a = link.Account;
                var p = State.Schedule(r.User, a, wallet, amount, r.Date("order_date") ?? DateTime.Today);
                var bill = wallet.Billing;
                return new
                {
                    xtrans_id = p.XtransId, pay_method = wallet.Id, entity_id = a.Biller.EntityId, cust_id = r.User.Id, wallet_id = wallet.Id, link_id = link.Id,
                    cc_first_six = wallet.FirstSix, cc_last_four = wallet.IsCard ? wallet.LastFour : null,
                    cc_exp_month = wallet.IsCard ? wallet.ExpMonth.ToString("00") : null, cc_exp_year = wallet.IsCard ? wallet.ExpYear.ToString() : null,
                    bill_fname = bill.FirstName, bill_lname = bill.LastName, bill_address = bill.Address, bill_city = bill.City, bill_state = bill.State,
                    bill_zip = bill.Zip, bill_phone = bill.Phone, bill_email = bill.Email, user_type = "customer", user_id = r.User.Id,
                    confirmation_num = p.ConfirmationNum, total = p.Total, subtotal = p.Amount, trans_msg = "Scheduled", trans_status = 0,
                    order_date = Date(p.OrderDate), order_time = "06:00", register_added = Date(DateTime.Now),
                    items = new[]
                    {
                        new { item_name = $"{a.Biller.Name} {AccountText(a)}", entity_id = a.Biller.EntityId, conf_id = (long)a.ConfId, reference_num = a.AccountNumber, quantity = 1, price = p.Amount, ext_price = p.Amount, xtrans_id = p.XtransId, fee_type = (string)null },
                        new { item_name = "Convenience fee", entity_id = a.Biller.EntityId, conf_id = (long)a.ConfId, reference_num = a.AccountNumber, quantity = 1, price = p.Fee, ext_price = p.Fee, xtrans_id = p.XtransId, fee_type = "convenience" },
                    }.Where(i => i.price > 0).ToList(),
                    fee_type = p.Fee > 0 ? "convenience" : null,
                };
            });

            Post("SchedulePayment/Process", r =>
            {
                var p = Pending(r.User, Req.ToLong(r.Query("confirmation_number")));
                State.Pay(r.User, p.Account, p.Wallet, p.Amount, "scheduled", p);
                var b = p.Wallet.Billing;
                return new
                {
                    entity_id = p.Account.Biller.EntityId,
                    entity_name = p.Account.Biller.Name,
                    trans_status = 1,
                    trans_msg = "Approved",
                    trans_num = p.TransNum,
                    confirmation_num = p.ConfirmationNum,
                    total = p.Total,
                    transaction_date = Date(p.ProcessedAt.Value),
                    billing_information = new { first_name = b.FirstName, last_name = b.LastName, phone = b.Phone, email = b.Email },
                    payment_method = p.PayMethod,
                    items = new[] { new { item_description = AccountText(p.Account), ebill_id = p.Account.CurrentBill?.EbillId, amount = p.Amount } },
                    receipt_notifications = new { mobile_number = r.User.MobileVerified ? r.User.MobileNumber : null, emails = new[] { r.User.Email } },
                };
            });

            Get("SchedulePayment/GetList", r => State.Payments.Where(p => p.User == r.User && p.Status == "PENDING").OrderBy(p => p.OrderDate).Select(p => new
            {
                order_date = Date(p.OrderDate),
                confirmation_num = p.ConfirmationNum,
                account_num = p.Account.AccountNumber,
                entity_id = p.Account.Biller.EntityId,
                entity_name = p.Account.Biller.Name,
                wallet_id = p.Wallet.Id,
                wallet_name = p.Wallet.Name,
                payment_type = p.Wallet.Type,
                conf_id = p.Account.ConfId,
                total_to_account = p.Amount,
                total_plus_fees = p.Total,
                bill_fname = p.Wallet.Billing.FirstName,
                bill_lname = p.Wallet.Billing.LastName,
                label = AccountText(p.Account),
                due_date = Date(p.Account.DueDate),
            }).ToList());

            Post("SchedulePayment/Edit", r =>
            {
                var p = Pending(r.User, r.Long("confirmation_number"));
                var amount = r.Money("amount");
                var date = r.Date("schedule_date") ?? p.OrderDate;
                if (amount <= 0) throw new ApiError(400, "The amount must be greater than zero.");
                if (date.Date <= DateTime.Today) throw new ApiError(400, "The payment date must be in the future.");
                CheckLimit(p.Account.Biller, p.Wallet, amount);
                p.Amount = amount;
                p.Fee = State.Fee(p.Account.Biller, p.Wallet, amount);
                p.OrderDate = date.Date;
                return new { };
            });

            Delete("SchedulePayment/Delete", r =>
            {
                State.Payments.Remove(Pending(r.User, Req.ToLong(r.Query("confirmation_number"))));
                return new { };
            });

            Post("SchedulePayment/CalculateFees", r =>
            {
                var p = Pending(r.User, r.Long("confirmation_number"));
                return State.Fee(p.Account.Biller, p.Wallet, r.Money("amount"));
            });
        }

        Payment Pending(User user, long confirmation) =>
            State.Payments.FirstOrDefault(p => p.User == user && p.ConfirmationNum == confirmation && p.Status == "PENDING")
            ?? throw new ApiError(404, "This scheduled payment was not found.");

        /// <summary>The checks every cart step makes: the user's account and wallet, the amount and the card limit.</summary>
        (UserAccount, Wallet, decimal, decimal) Cart(Req r)
        {
            var link = Linked(r.User, r.Str("account_number"), r.Long("entity_id"));
            var wallet = UserWallet(r.User, r.Long("wallet_id"));
            var amount = r.Money("amount");
            var a = link.Account;
            if (a.InCollections) throw new ApiError(400, a.CollectionsMessage ?? "This account is in collections.");
            if (amount <= 0) throw new ApiError(400, "The amount must be greater than zero.");
            if (!a.BillType.CanEditAmount && amount != Math.Max(0, a.Balance)) throw new ApiError(400, "The amount of this bill cannot be changed.");
            if (!Accepts(a.Biller, wallet)) throw new ApiError(400, $"{a.Biller.Name} does not accept this payment method.");
            if (wallet.Expired) throw new ApiError(400, "The card has expired. Please choose another payment method.");
            CheckLimit(a.Biller, wallet, amount);
            return (link, wallet, amount, State.Fee(a.Biller, wallet, amount));
        }

        static void CheckLimit(Biller biller, Wallet wallet, decimal amount)
        {
            if (wallet.IsCard && biller.Fees.IsXbpFee && amount > biller.Fees.TransactionLimit)
                throw new ApiError(400, $"Card payments to {biller.Name} are limited to {Money(biller.Fees.TransactionLimit)} per transaction.");
        }

        static void CheckTotal(Req r, decimal total)
        {
            if (Math.Abs(r.Money("total_amount") - total) > 0.005m)
                throw new ApiError(400, $"The total has changed to {Money(total)}. Please review the payment again.");
        }

        object FeeReply(Biller b, decimal amount, Wallet wallet)
        {
            var f = b.Fees;
            string eft = $"A {Money(f.EftFee)} fee applies to bank account payments.";
            string card = $"A {f.CardPercent}% fee (minimum {Money(f.CardMinimum)}) applies to card payments.";
            return new
            {
                amount = State.Fee(b, wallet, amount),
                description = wallet == null ? $"{card} {eft}" : wallet.IsCard ? card : eft,
                eft_fee_description = eft,
                cc_fee_description = card,
                fee_info_text = "The fee is charged by the payment processor, not by the biller.",
                rev_neutral_description = $"Card payments are limited to {Money(f.TransactionLimit)} per transaction.",
                transaction_limit = f.TransactionLimit,
                is_xbp_fee = f.IsXbpFee,
                autopay = 1,
            };
        }
    }
}
