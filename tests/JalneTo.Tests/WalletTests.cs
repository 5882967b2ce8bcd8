/*
 * Drives the app's wallet screens end to end against the in-process API stub. Each test builds its
 * own Phone, signs in, and works view-model commands and properties the way a user taps and types.
 * Helpers wait through Phone.Until for the right page and for its busy flag to clear before
 * touching it. Cards are either entered through the add form or seeded straight into the stub's
 * state under its lock. Each test then checks both what the wallet list shows and what the stub
 * stored.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android;
using Card.IO;
using JalneTo.Stubs.ApiServer;
using JalneTo.View;
using JalneTo.View.UserPopups;
using JalneTo.View.Wallet;
using JalneTo.ViewModel;
using JalneTo.ViewModel.Wallet;
using Rg.Plugins.Popup.Services;
using Xunit;
using Wallet = JalneTo.Stubs.ApiServer.Wallet;

namespace JalneTo.Tests
{
    public class WalletTests
    {
        /// <summary>
        /// Two-digit form of next year, as the expiry field takes it: subtracting 2000 from a
        /// four-digit year leaves its last two digits.
        /// </summary>
        static readonly string NextYear = (DateTime.Today.Year + 1 - 2000).ToString();

        /// <summary>
        /// The user opens the wallet tab and waits for the list to load.
        /// </summary>
        static async Task<WalletViewModel> OpenWallet(HomeView home)
        {
            // Selecting the fourth child of HomeView's tabs stands in for tapping the tab; the
            // wait that follows covers the list's load.
            home.CurrentPage = home.Children[3];
            return await WalletLoaded();
        }

        static async Task<WalletViewModel> WalletLoaded()
        {
            // The page can be in front before its list is ready, so the wait also needs IsBusy
            // cleared and UserPaymentMethods set; callers never read a half-loaded list.
            await Phone.Until(() => Phone.Shown is WalletView page && page.BindingContext is WalletViewModel vm && !vm.IsBusy && vm.UserPaymentMethods != null);
            // Shown is read again here because the pattern variables in the lambda do not reach
            // this line.
            return (WalletViewModel)Phone.Shown.BindingContext;
        }

        static async Task<AddPaymentMethodViewModel> OpenAddMethod(WalletViewModel wallet)
        {
            // Executing the button's command stands in for pressing it; the form opens as the next
            // page.
            wallet.UcRoundedAddMethod.ButtonCommand.Execute(null);
            var add = (AddPaymentMethodViewModel)(await Phone.WaitFor<AddPaymentMethodView>()).BindingContext;
            // Waiting for a selected state as well as IsBusy means tests start filling fields only
            // once the state field has a value.
            await Phone.Until(() => !add.IsBusy && add.SelectedState != null);
            return add;
        }

        static async Task<EditCardMethodViewModel> OpenCard(WalletViewModel wallet, long walletId)
        {
            // Single throws unless exactly one listed card has this wallet id, so the seeded card
            // must already appear in the loaded list.
            wallet.EditCardPaymentMethodCommand.Execute(wallet.UserPaymentMethods.CardDetails.Single(card => card.WalletId == walletId));
            var edit = (EditCardMethodViewModel)(await Phone.WaitFor<EditCardMethodView>()).BindingContext;
            // The wait ends once the name field is filled from the stored card. The card number
            // stays empty on this form, as CardExpiryIsEdited asserts.
            await Phone.Until(() => !edit.IsBusy && edit.PaymentMethodCommand.NameOnCard != "");
            return edit;
        }

        /// <summary>
        /// The user reads the message popup and presses OK.
        /// </summary>
        static async Task<string> DismissMessage()
        {
            // The message text is read after OK is pressed and returned so callers can assert it.
            var popup = (CustomPopupViewModel)(await Phone.WaitFor<CustomPopup>()).BindingContext;
            popup.Okcommand.Execute(null);
            return popup.MessageText;
        }

        static Wallet[] StoredWallets(Phone phone)
        {
            // State is locked here as everywhere the tests touch it; ToArray copies the list under
            // the lock so callers can enumerate it afterwards.
            lock (phone.Api.State)
                return phone.Api.State.Wallets.ToArray();
        }

        static Wallet SeedCard(MobileApi api, string firstSix, string lastFour, string brand)
        {
            lock (api.State)
            {
                // Precondition: SignIn must have run, since it creates this user. Without it, user
                // is null and the billing lines below throw.
                var user = api.State.FindUser(Phone.Email);
                // Expiry is June two years ahead, so the seeded card is never expired when a test
                // runs.
                var wallet = new Wallet
                {
                    Id = api.State.NextId(), User = user, Type = "card", CardBrand = brand, FirstSix = firstSix, LastFour = lastFour,
                    ExpMonth = 6, ExpYear = DateTime.Today.Year + 2, CardholderName = "Ann Lee", Added = DateTime.Now,
                    Billing = new BillingInfo { FirstName = "Ann", LastName = "Lee", Address = user.Address, City = user.City, State = user.State, Zip = user.ZipCode, Email = user.Email },
                };
                // Added straight to the stub, so the wallet must be opened after seeding for the
                // list to include it.
                api.State.Wallets.Add(wallet);
                return wallet;
            }
        }

        [Fact]
        public async Task TypedCardIsAddedToTheWallet()
        {
            using var phone = new Phone();
            var wallet = await OpenWallet(await phone.SignIn());
            // A freshly signed-in user starts with neither cards nor bank accounts.
            Assert.True(wallet.IsCardEmpty && wallet.IsBankEmpty);

            var add = await OpenAddMethod(wallet);
            add.ShowCardTabCommand.Execute(null);
            add.PaymentMethodCommand.NameOnCard = "Ann Lee";
            add.PaymentMethodCommand.CardNumber = "4111111111111111";
            add.PaymentMethodCommand.CardExpirationMonth = "09";
            add.PaymentMethodCommand.CardExpirationYear = NextYear;
            add.PaymentMethodCommand.CardSecurityCode = "123";
            add.UcRoundedAddCardMethod.ButtonCommand.Execute(null);

            wallet = await WalletLoaded();
            var card = Assert.Single(wallet.UserPaymentMethods.CardDetails);
            // The typed "09" and two-digit year come back as month 9 and the full four-digit year.
            Assert.Equal(("1111", 9, DateTime.Today.Year + 1), (card.LastFour, card.ExpirationMonth, card.ExpirationYear));
            var stored = Assert.Single(StoredWallets(phone));
            // The billing address is the one SignIn gave the user, so the stub took billing
            // details from the profile.
            Assert.Equal(("Visa", "Ann Lee", "12 Elm Street"), (stored.CardBrand, stored.CardholderName, stored.Billing.Address));
        }

        [Fact]
        public async Task ScannedCardFillsTheFormAndIsAdded()
        {
            using var phone = new Phone();
            var add = await OpenAddMethod(await OpenWallet(await phone.SignIn()));
            add.ShowCardTabCommand.Execute(null);
            // The finally below clears the card right after Execute returns. The test therefore
            // relies on the scan having read it by then, and later tests never see it.
            TestPhone.CardToScan = new CreditCard { CardNumber = "5555555555554444", ExpiryMonth = 3, ExpiryYear = DateTime.Today.Year + 2, Cvv = "321", CardholderName = "ANN LEE" };
            try
            {
                add.ScanCardCommand.Execute(null);
            }
            finally
            {
                TestPhone.CardToScan = null;
            }

            await Phone.Until(() => add.PaymentMethodCommand.CardNumber == "5555555555554444");
            var form = add.PaymentMethodCommand;
            // Scanned values are reformatted for the form: month 3 becomes "03", the year is cut
            // to two digits, and the name keeps its capitals.
            Assert.Equal(("ANN LEE", "03", (DateTime.Today.Year + 2 - 2000).ToString(), "321"), (form.NameOnCard, form.CardExpirationMonth, form.CardExpirationYear, form.CardSecurityCode));
            // The last started intent names the scanner's activity, showing the scan went through
            // it.
            Assert.Equal(typeof(CardIOActivity).FullName, TestPhone.StartedIntents.Last().Component.ClassName);
            add.UcRoundedAddCardMethod.ButtonCommand.Execute(null);

            var card = Assert.Single((await WalletLoaded()).UserPaymentMethods.CardDetails);
            Assert.Equal(("4444", 3), (card.LastFour, card.ExpirationMonth));
            Assert.Equal("MasterCard", Assert.Single(StoredWallets(phone)).CardBrand);
        }

        [Fact]
        public async Task CheckingAccountIsAddedWithTheBankOfItsRoutingNumber()
        {
            using var phone = new Phone();
            var add = await OpenAddMethod(await OpenWallet(await phone.SignIn()));
            add.ShowBankingTabCommand.Execute(null);
            add.ShowCheckingAccountCommand.Execute(null);
            add.PaymentMethodCommand.RoutingNumber = "123456789";
            // The lookup is triggered by hand with the typed number; the bank name then arrives
            // asynchronously, hence the wait.
            add.GetBankNameCommand.Execute(add.PaymentMethodCommand.RoutingNumber);
            await Phone.Until(() => add.PaymentMethodCommand.BankName == "Springfield Savings Bank");
            add.PaymentMethodCommand.AccountNumber = "000123456789";
            add.PaymentMethodCommand.ConfirmAccountNumber = "000123456789";
            add.UcRoundedAddBankingMethod.ButtonCommand.Execute(null);

            var bank = Assert.Single((await WalletLoaded()).UserPaymentMethods.BankDetails);
            // Last four "6789" are the tail of the account number "000123456789".
            Assert.Equal(("Springfield Savings Bank", "6789", "checking"), (bank.BankName, bank.LastFour, bank.AccountType));
            var stored = Assert.Single(StoredWallets(phone));
            Assert.Equal(("bank", "123456789", "000123456789", false), (stored.Type, stored.RoutingNumber, stored.BankAccountNumber, stored.Business));
        }

        [Fact]
        public async Task CardExpiryIsEdited()
        {
            using var phone = new Phone();
            var home = await phone.SignIn();
            var seeded = SeedCard(phone.Api, "411111", "1111", "Visa");
            var edit = await OpenCard(await OpenWallet(home), seeded.Id);
            // Month 6 from SeedCard shows as "06"; the edit form carries no card number.
            Assert.Equal(("Ann Lee", "06", ""), (edit.PaymentMethodCommand.NameOnCard, edit.PaymentMethodCommand.CardExpirationMonth, edit.PaymentMethodCommand.CardNumber));
            edit.PaymentMethodCommand.CardExpirationMonth = "11";
            edit.PaymentMethodCommand.CardExpirationYear = (DateTime.Today.Year + 4 - 2000).ToString();
            edit.UcRoundedEditCardMethod.ButtonCommand.Execute(null);

            var card = Assert.Single((await WalletLoaded()).UserPaymentMethods.CardDetails);
            Assert.Equal((11, DateTime.Today.Year + 4), (card.ExpirationMonth, card.ExpirationYear));
            lock (phone.Api.State)
                Assert.Equal((11, DateTime.Today.Year + 4, "1111"), (seeded.ExpMonth, seeded.ExpYear, seeded.LastFour));
        }

        [Fact]
        public async Task UnusedMethodIsDeleted()
        {
            using var phone = new Phone();
            var home = await phone.SignIn();
            var seeded = SeedCard(phone.Api, "411111", "1111", "Visa");
            var kept = SeedCard(phone.Api, "555555", "4444", "MasterCard");
            // Dialogs raised before the delete are counted here so Skip keeps only those that
            // follow.
            var shown = TestPhone.Dialogs.Count;
            var edit = await OpenCard(await OpenWallet(home), seeded.Id);
            edit.UcRoundedDeleteCardMethod.ButtonCommand.Execute(null);

            Assert.Equal("The payment method was deleted successfully.", await DismissMessage());
            var card = Assert.Single((await WalletLoaded()).UserPaymentMethods.CardDetails);
            Assert.Equal(kept.Id, card.WalletId);
            // The remaining stored wallet is the kept object itself.
            Assert.Equal(kept, Assert.Single(StoredWallets(phone)));
            var confirm = TestPhone.Dialogs.Skip(shown).Single();
            // The recorded answer "Yes" shows the confirmation was accepted, which let the delete
            // go on.
            Assert.Equal(("Are you sure you want to delete this payment method without replacing it?", "Yes"), (confirm.Message, confirm.Answer));
        }

        [Fact]
        public async Task MethodUsedByAnAutopayIsReplacedThenDeleted()
        {
            using var phone = new Phone();
            var home = await phone.SignIn();
            var old = SeedCard(phone.Api, "411111", "1111", "Visa");
            var replacement = SeedCard(phone.Api, "555555", "4444", "MasterCard");
            Autopay autopay;
            lock (phone.Api.State)
            {
                var user = phone.Api.State.FindUser(Phone.Email);
                // Relies on the stub already holding a utility account numbered 100200300; Single
                // throws otherwise.
                var account = phone.Api.State.UtilityAccounts.Single(a => a.AccountNumber == "100200300");
                account.Controller = user;
                phone.Api.State.Accounts.Add(new UserAccount { Id = phone.Api.State.NextId(), User = user, Account = account });
                // The autopay pays from the card about to be deleted, which forces the replace
                // flow instead of a plain confirmation.
                autopay = new Autopay { Id = phone.Api.State.NextId(), User = user, Account = account, Primary = old, DaysBeforeDueDate = 2, Email = user.Email, NotifyPayment = true, Active = true };
                phone.Api.State.Autopays.Add(autopay);
            }
            var edit = await OpenCard(await OpenWallet(home), old.Id);
            edit.UcRoundedDeleteCardMethod.ButtonCommand.Execute(null);

            var confirm = (ConfirmDeleteViewModel)(await Phone.WaitFor<ConfirmDeleteView>()).BindingContext;
            Assert.Equal("100200300", Assert.Single(confirm.AssociateAutopays).AccountNumber);
            confirm.UcRoundedProceed.ButtonCommand.Execute(null);
            var replace = (ReplacePaymentMethodViewModel)(await Phone.WaitFor<ReplacePaymentMethodView>()).BindingContext;
            await Phone.Until(() => replace.PaymentMethodList != null);
            // Only the other card is offered as a replacement; the one being deleted is left out.
            Assert.Equal(replacement.Id, Assert.Single(replace.PaymentMethodList).WalletId);
            // Index 0 picks that single entry before confirming.
            replace.SelectedPaymentMethodIndex = 0;
            replace.UcRoundedButtonConfirm.ButtonCommand.Execute(null);

            Assert.Equal("The payment method was deleted successfully.", await DismissMessage());
            Assert.Equal(replacement.Id, Assert.Single((await WalletLoaded()).UserPaymentMethods.CardDetails).WalletId);
            Assert.Equal(replacement, Assert.Single(StoredWallets(phone)));
            lock (phone.Api.State)
                Assert.Equal((replacement, true, 2, true), (autopay.Primary, autopay.Active, autopay.DaysBeforeDueDate, autopay.NotifyPayment));
        }

        [Fact]
        public async Task CardNumberFailingTheLuhnCheckIsRefused()
        {
            using var phone = new Phone();
            var add = await OpenAddMethod(await OpenWallet(await phone.SignIn()));
            add.ShowCardTabCommand.Execute(null);
            add.PaymentMethodCommand.NameOnCard = "Ann Lee";
            // Only the last digit differs from the number accepted in TypedCardIsAddedToTheWallet,
            // so the Luhn checksum fails.
            add.PaymentMethodCommand.CardNumber = "4111111111111112";
            add.PaymentMethodCommand.CardExpirationMonth = "09";
            add.PaymentMethodCommand.CardExpirationYear = NextYear;
            add.PaymentMethodCommand.CardSecurityCode = "123";
            add.UcRoundedAddCardMethod.ButtonCommand.Execute(null);

            Assert.Equal("Invalid Card Number.", await DismissMessage());
            // After OK the user is back on the add form, and nothing reached the stub.
            await Phone.WaitFor<AddPaymentMethodView>();
            Assert.Empty(StoredWallets(phone));
        }

        [Fact]
        public async Task MovedRoutingNumberIsReplacedByTheBanksNewOne()
        {
            using var phone = new Phone();
            var add = await OpenAddMethod(await OpenWallet(await phone.SignIn()));
            add.ShowBankingTabCommand.Execute(null);
            var shown = TestPhone.Dialogs.Count;
            // The old number is passed straight to the lookup without being typed into the field
            // first.
            add.GetBankNameCommand.Execute("222222226");

            await Phone.Until(() => add.PaymentMethodCommand.BankName == "Springfield Savings Bank");
            // The lookup replaced the field with the bank's new routing number.
            Assert.Equal("123456789", add.PaymentMethodCommand.RoutingNumber);
            var notice = TestPhone.Dialogs.Skip(shown).Single();
            Assert.Equal(("New Routing Number Found", "The routing number 123456789 belongs to Springfield Savings Bank. Please check that 123456789 is correct."), (notice.Title, notice.Message));
        }
    }
}
