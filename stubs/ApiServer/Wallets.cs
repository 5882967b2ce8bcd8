// Stands in for the company's mobile API: the wallet (cards and bank accounts, Google Pay and
// Apple Pay cards, bank names by routing number, default billing).
using System.Text;
using System.Text.Json.Nodes;
using static JalneTo.Stubs.ApiServer.ServerState;

namespace JalneTo.Stubs.ApiServer
{
    public sealed partial class MobileApi
    {
        void MapWallet()
        {
            Get("wallet/GetList", r => State.Wallets.Where(w => w.User == r.User).Select(WalletReply).ToList());

            Get("wallet/GetWallet", r => WalletReply(UserWallet(r.User, Req.ToLong(r.Query("walletId")))));

            Post("wallet/GetAvailableWallets", r =>
            {
                var billers = (r.Body?["accounts"] as JsonArray ?? new JsonArray())
                    .Select(a => State.Billers.FirstOrDefault(b => b.EntityId == Req.ToLong(Req.Text(a?["entity_id"])))
                        ?? throw new ApiError(404, "The biller was not found.")).ToList();
                if (billers.Count == 0) throw new ApiError(400, "No account was given.");
                var first = billers[0];
                var confId = Req.ToLong(Req.Text(r.Body["accounts"][0]?["conf_id"]));
                return new
                {
                    wallets = State.Wallets.Where(w => w.User == r.User && billers.All(b => Accepts(b, w))).Select(WalletReply).ToList(),
                    is_eft_blacklisted = false,
                    accepted_pay_types = new
                    {
                        entity_id = first.EntityId, conf_id = confId, visa = first.PayMethods.Visa, mastercard = first.PayMethods.Mastercard,
                        discover = first.PayMethods.Discover, americanexpress = first.PayMethods.Americanexpress, req_cvv = false,
                        eft = first.PayMethods.Eft, other = first.PayMethods.Other,
                    },
                };
            });

            Post("wallet/AddWallet", r =>
            {
                var w = new Wallet { Id = State.NextId(), User = r.User, Type = r.Str("type"), Added = DateTime.Now };
                if (w.Type == "card")
                {
                    SetCard(w, r.Str("card_number"), (int)r.Long("exp_month"), (int)r.Long("exp_year"));
                    var cvv = Digits(r.Str("cvv"));
                    if (cvv.Length != (w.CardBrand == "American Express" ? 4 : 3)) throw new ApiError(400, "The security code (CVV) is not valid.");
                    w.CardholderName = r.Str("cardholder_name")?.Trim();
                    if (string.IsNullOrEmpty(w.CardholderName)) throw new ApiError(400, "The name on the card is required.");
                }
                else if (w.Type == "bank")
                {
                    SetBank(w, r.Str("bank_routing_number"), r.Str("bank_account_number"), r.Str("bank_account_type"));
                    w.Business = r.Bool("business");
                }
                else throw new ApiError(400, "The payment method type must be card or bank.");
                w.Billing = ReadBilling(r.Obj("billing_info"), r.User);
                if (string.IsNullOrWhiteSpace(w.Billing.Address)) throw new ApiError(400, "Please enter a billing address.");
                var entityId = r.Long("entity_id");
                if (entityId != 0 && State.Billers.FirstOrDefault(b => b.EntityId == entityId) is Biller biller && !Accepts(biller, w))
                    throw new ApiError(400, $"{biller.Name} does not accept this payment method.");
                if (State.Wallets.Any(x => x.User == r.User && x.Type == w.Type && x.LastFour == w.LastFour && x.FirstSix == w.FirstSix && x.RoutingNumber == w.RoutingNumber && x.BankAccountNumber == w.BankAccountNumber))
                    throw new ApiError(409, "This payment method is already in your wallet.");
                State.Wallets.Add(w);
                return MethodReply(w);
            });

            Post("wallet/EditWallet", r =>
            {
                var w = UserWallet(r.User, r.Long("wallet_id"));
                if (w.IsCard)
                {
                    int month = (int)r.Long("exp_month"), year = (int)r.Long("exp_year");
                    SetCard(w, r.Str("card_number") ?? (w.FirstSix + w.LastFour), month > 0 ? month : w.ExpMonth, year > 0 ? year : w.ExpYear, keepNumber: r.Str("card_number") == null);
                    if (!string.IsNullOrWhiteSpace(r.Str("cardholder_name"))) w.CardholderName = r.Str("cardholder_name").Trim();
                }
                else
                {
                    SetBank(w, r.Str("bank_routing_number") ?? w.RoutingNumber, r.Str("bank_account_number") ?? w.BankAccountNumber, r.Str("bank_account_type") ?? w.BankAccountType);
                    w.Business = r.Bool("business");
                }
                var billing = ReadBilling(r.Obj("billing_info"), r.User);
                if (!string.IsNullOrWhiteSpace(billing.Address)) w.Billing = billing;
                return MethodReply(w);
            });

            Post("wallet/RemoveWallet", r =>
            {
                var w = UserWallet(r.User, r.Long("walletId"));
                var replacement = r.Long("replaceWithWalletId") == 0 ? null : UserWallet(r.User, r.Long("replaceWithWalletId"));
                if (replacement == w) throw new ApiError(400, "Please choose another payment method as the replacement.");
                foreach (var ap in State.Autopays.Where(a => a.User == r.User))
                {
                    if (ap.Secondary == w || (replacement != null && ap.Primary == w && ap.Secondary == replacement)) ap.Secondary = null;
                    if (ap.Primary != w) continue;
                    ap.Primary = replacement;
                    if (replacement != null) continue;
                    ap.Active = false;
                    ap.InactiveReason = "Disabled for missing wallets";
                }
                foreach (var p in State.Payments.Where(p => p.User == r.User && p.Status == "PENDING" && p.Wallet == w).ToList())
                {
                    if (replacement == null)
                    {
                        State.Payments.Remove(p);
                        State.Send(r.User.Email, "Scheduled payment cancelled", $"Scheduled payment {p.ConfirmationNum} was cancelled because its payment method was removed.");
                        continue;
                    }
                    p.Wallet = replacement;
                    p.PayMethod = replacement.Name;
                    p.Fee = State.Fee(p.Account.Biller, replacement, p.Amount);
                }
                State.Wallets.Remove(w);
                return new { };
            });

            Get("wallet/GetBankName", r =>
            {
                if (!State.Banks.TryGetValue(r.Query("routingNumber")?.Trim() ?? "", out var bank)) throw new ApiError(404, "Invalid routing number.");
                bool moved = bank.NewRoutingNumber != null;
                return new { institution = bank.Name, routing_number = moved ? bank.NewRoutingNumber : bank.RoutingNumber, is_new_rout = moved };
            });

            Get("wallet/GetDefaultBilling", r => string.IsNullOrWhiteSpace(r.User.Address) ? null : BillingReply(DefaultBilling(r.User)));
            Get("mobile/GetDefaultBilling", r => string.IsNullOrWhiteSpace(r.User.Address) ? null : BillingReply(DefaultBilling(r.User)));

            Post("wallet/AddGooglePayWallet", r =>
            {
                JsonNode token;
                try { token = JsonNode.Parse(r.Str("google_pay_token") ?? ""); }
                catch (System.Text.Json.JsonException) { throw new ApiError(400, "The Google Pay token could not be read."); }
                var method = token?["paymentMethodData"];
                var info = method?["info"];
                var w = new Wallet { Id = State.NextId(), User = r.User, Type = "card", Added = DateTime.Now, Billing = DefaultBilling(r.User) };
                JsonNode details = null;
                try { details = JsonNode.Parse(Req.Text(method?["tokenizationData"]?["token"]) ?? "")?["paymentMethodDetails"]; }
                catch (System.Text.Json.JsonException) { }
                if (Req.Text(details?["pan"]) is string pan)
                    SetCard(w, pan, (int)Req.ToLong(Req.Text(details["expirationMonth"])), (int)Req.ToLong(Req.Text(details["expirationYear"])));
                else if (Req.Text(info?["cardNetwork"]) is string network && Digits(Req.Text(info["cardDetails"])).Length == 4)
                {
                    w.CardBrand = network.ToUpperInvariant() switch { "VISA" => "Visa", "MASTERCARD" => "MasterCard", "AMEX" => "American Express", "DISCOVER" => "Discover", "JCB" => "JCB", _ => "Other" };
                    w.LastFour = Digits(Req.Text(info["cardDetails"]));
                }
                else throw new ApiError(400, "The Google Pay token could not be read.");
                w.CardholderName = Req.Text(info?["billingAddress"]?["name"]) ?? $"{r.User.FirstName} {r.User.LastName}";
                State.Wallets.Add(w);
                return WalletReply(w);
            });

            Post("wallet/AddApplePayWallet", r =>
            {
                JsonNode data;
                try { data = JsonNode.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(r.Str("Data") ?? ""))); }
                catch (Exception e) when (e is FormatException || e is System.Text.Json.JsonException) { throw new ApiError(400, "The Apple Pay data could not be read."); }
                var expiry = Digits(Req.Text(data?["applicationExpirationDate"]));
                if (expiry.Length != 6) throw new ApiError(400, "The Apple Pay data could not be read.");
                var w = new Wallet { Id = State.NextId(), User = r.User, Type = "card", Added = DateTime.Now, Billing = DefaultBilling(r.User) };
                SetCard(w, Req.Text(data["applicationPrimaryAccountNumber"]), int.Parse(expiry[2..4]), 2000 + int.Parse(expiry[..2]));
                w.CardholderName = Req.Text(data["cardholderName"]) ?? $"{r.User.FirstName} {r.User.LastName}";
                State.Wallets.Add(w);
                return MethodReply(w);
            });
        }

        Wallet UserWallet(User user, long id) =>
            State.Wallets.FirstOrDefault(w => w.User == user && w.Id == id) ?? throw new ApiError(404, "The payment method was not found.");

        /// <summary>Checks the card number (Luhn) and expiry and keeps only its first six and last four digits.</summary>
        static void SetCard(Wallet w, string number, int month, int year, bool keepNumber = false)
        {
            var digits = Digits(number);
            if (!keepNumber)
            {
                if (digits.Length < 12 || digits.Length > 19 || !Luhn(digits)) throw new ApiError(400, "Invalid card number.");
                w.CardBrand = Brand(digits);
                w.FirstSix = digits[..6];
                w.LastFour = digits[^4..];
            }
            if (month < 1 || month > 12 || year < 2000) throw new ApiError(400, "The expiration date is not valid.");
            if (new DateTime(year, month, 1).AddMonths(1) <= DateTime.Today) throw new ApiError(400, "The card has expired.");
            w.ExpMonth = month;
            w.ExpYear = year;
        }

        void SetBank(Wallet w, string routing, string account, string type)
        {
            if (!State.Banks.TryGetValue(routing?.Trim() ?? "", out var bank)) throw new ApiError(400, "Invalid routing number.");
            var digits = Digits(account);
            if (digits.Length < 4 || digits.Length > 17) throw new ApiError(400, "The bank account number is not valid.");
            if (type != "checking" && type != "savings") throw new ApiError(400, "The account type must be checking or savings.");
            w.RoutingNumber = bank.RoutingNumber;
            w.BankName = bank.Name;
            w.BankAccountNumber = digits;
            w.LastFour = digits[^4..];
            w.BankAccountType = type;
        }

        static bool Luhn(string digits)
        {
            int sum = 0;
            for (int i = 0; i < digits.Length; i++)
            {
                int d = digits[digits.Length - 1 - i] - '0';
                if (i % 2 == 1 && (d *= 2) > 9) d -= 9;
                sum += d;
            }
            return sum % 10 == 0;
        }

        static string Brand(string d) =>
            d.StartsWith('4') ? "Visa"
            : d.StartsWith("34") || d.StartsWith("37") ? "American Express"
            : int.Parse(d[..2]) is >= 51 and <= 55 || int.Parse(d[..4]) is >= 2221 and <= 2720 ? "MasterCard"
            : d.StartsWith("6011") || d.StartsWith("65") || int.Parse(d[..3]) is >= 644 and <= 649 ? "Discover"
            : d.StartsWith("35") ? "JCB" : "Other";

        /// <summary>The billing details sent, with the profile filling in what is blank.</summary>
        static BillingInfo ReadBilling(JsonObject b, User user)
        {
            var profile = DefaultBilling(user);
            var address = b?["address"];
            string Pick(string sent, string fallback) => string.IsNullOrWhiteSpace(sent) ? fallback : sent.Trim();
            bool own = !string.IsNullOrWhiteSpace(Req.Text(address?["address"]));
            return new BillingInfo
            {
                FirstName = Pick(Req.Text(b?["first_name"]), profile.FirstName),
                LastName = Pick(Req.Text(b?["last_name"]), profile.LastName),
                BusinessName = Pick(Req.Text(b?["business_name"]), profile.BusinessName),
                Address = own ? Req.Text(address["address"]).Trim() : profile.Address,
                City = own ? Req.Text(address["city"]) : profile.City,
                State = own ? Req.Text(address["state"]) : profile.State,
                Zip = own ? Req.Text(address["zip"]) : profile.Zip,
                Phone = Pick(Req.Text(b?["phone"]), profile.Phone),
                Email = Pick(Req.Text(b?["email"]), profile.Email),
            };
        }

        static BillingInfo DefaultBilling(User u) => new()
        {
            FirstName = u.FirstName, LastName = u.LastName, BusinessName = u.BusinessName, Address = u.Address, City = u.City,
            State = u.State, Zip = u.ZipCode, Phone = u.Phone, Email = u.Email,
        };

        static object BillingReply(BillingInfo b) => new
        {
            first_name = b.FirstName, last_name = b.LastName, business_name = b.BusinessName,
            address = new { address = b.Address, city = b.City, state = b.State, zip = b.Zip }, phone = b.Phone, email = b.Email,
        };

        static string OwnerName(Wallet w) => w.IsCard ? w.CardholderName : $"{w.Billing.FirstName} {w.Billing.LastName}".Trim();

        static object MethodReply(Wallet w) => new
        {
            success = true, wallet_id = w.Id, owner_name = OwnerName(w), last_four = w.LastFour,
            expiration_month = w.IsCard ? w.ExpMonth : (int?)null, expiration_year = w.IsCard ? w.ExpYear : (int?)null, card_type = w.IsCard ? w.CardBrand : null,
        };

        static object CardReply(Wallet w) => new { wallet_id = w.Id, owner_name = OwnerName(w), last_four = w.LastFour, expiration_month = w.ExpMonth, expiration_year = w.ExpYear, card_type = w.CardBrand };

        static object EftReply(Wallet w) => new
        {
            wallet_id = w.Id, owner_name = OwnerName(w), last_four = w.LastFour, bank_name = w.BankName, account_type = w.BankAccountType,
            account_number = "****" + w.LastFour, routing_number = w.RoutingNumber, business = w.Business,
        };

        static object CheckoutMethodReply(Wallet w) => new
        {
            expiration_month = w.ExpMonth, expiration_year = w.ExpYear, card_type = w.IsCard ? w.CardBrand : null, wallet_id = w.Id,
            owner_name = OwnerName(w), last_four = w.LastFour, billing_info = BillingReply(w.Billing), default_billing = false, wallet_name = w.Name,
            bank_name = w.BankName, account_type = w.BankAccountType, account_number = w.IsCard ? null : "****" + w.LastFour,
            routing_number = w.RoutingNumber, business = w.Business,
        };

        object WalletReply(Wallet w) => new
        {
            wallet_id = w.Id.ToString(),
            pay_method_id = w.Id,
            business = w.Business,
            wallet_type = w.IsCard ? w.CardBrand : "bank",
            wallet_name = w.Name,
            type = w.Type,
            first_six = w.FirstSix,
            last_four = w.LastFour,
            exp_month = w.IsCard ? w.ExpMonth : (int?)null,
            exp_year = w.IsCard ? w.ExpYear : (int?)null,
            cardholder_name = OwnerName(w),
            expired = w.Expired,
            expiring = w.Expiring,
            bank_account_type = w.BankAccountType,
            bank_routing_number = w.RoutingNumber,
            bank_name = w.BankName,
            billing_information = BillingReply(w.Billing),
            assoc_auto_pays = State.Autopays.Where(a => a.User == w.User && (a.Primary == w || a.Secondary == w)).Select(a => new
            {
                is_primary_payment_method = a.Primary == w, ap_master_id = a.Id, account_number = a.Account.AccountNumber,
                payment_type = a.Account.BillType.PaymentType, entity_name = a.Account.Biller.Name, entity_id = a.Account.Biller.EntityId,
                conf_id = a.Account.ConfId, is_account_blacklisted = false,
            }).ToList(),
            assoc_pay_by_text = new List<object>(),
            assoc_scheduled_payments = State.Payments.Where(p => p.Wallet == w && p.Status == "PENDING").Select(p => new
            {
                entity_name = p.Account.Biller.Name, scheduled_date = Date(p.OrderDate), amount = p.Total, account_num = p.Account.AccountNumber,
            }).ToList(),
            date_added = Date(w.Added),
        };
    }
}
