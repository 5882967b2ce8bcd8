// Stands in for the company's mobile API: the customer and application endpoints (sign-up, login,
// tokens, one-time codes, e-mail and mobile verification, password, profile, version check).
using System.Text.RegularExpressions;

namespace JalneTo.Stubs.ApiServer
{
    public sealed partial class MobileApi
    {
        static readonly Regex PasswordRule = new(@"(?=^[^\s]{6,30}$)(?=.*\d)(?=.*[a-zA-Z])");
        static readonly Regex EmailRule = new(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        void MapCustomer()
        {
            Post("customer/login", r =>
            {
                var user = State.FindUser(r.Str("Email") ?? r.Str("user_name"));
                if (user == null) throw new ApiError(404, "We could not find an account with this e-mail address.");
                var password = r.Str("password");
                bool temp = user.ResetCode != null && password == user.ResetCode && DateTime.UtcNow < user.ResetCodeExpires;
                if (!temp && password != user.Password) throw new ApiError(400, "The password is incorrect.");
                if (!user.Verified) throw new ApiError(403, "Please verify your e-mail address before logging in.");
                if (temp)
                {
                    user.ResetCode = null;
                    user.ResetAllowed = true;
                }
                return SessionReply(State.IssueSession(user), temp);
            }, auth: false);

            Post("customer/Create", r =>
            {
                var email = r.Str("Email")?.Trim();
                if (string.IsNullOrWhiteSpace(r.Str("FirstName")) || string.IsNullOrWhiteSpace(r.Str("LastName")))
                    throw new ApiError(400, "First and last name are required.");
                if (email == null || !EmailRule.IsMatch(email)) throw new ApiError(400, "Please enter a valid e-mail address.");
                if (State.FindUser(email) != null) throw new ApiError(409, "An account with this e-mail address already exists.");
                CheckPassword(r.Str("Password"));
                var user = new User { Id = State.NextId(), Email = email, Password = r.Str("Password"), TermsAccepted = true };
                ApplyProfile(user, r);
                State.Users.Add(user);
                SendVerifyLink(r, user, email, "Verify your e-mail address", () => user.Verified = true);
                return user.Id;
            }, auth: false);

            Get("customer/VerifyEmail", r =>
            {
                var token = r.Query("token") ?? "";
                if (!State.EmailLinks.Remove(token, out var action)) throw new ApiError(404, "This link is not valid or was already used.");
                action();
                return new { message = "Your e-mail address has been verified." };
            }, auth: false);

            Post("customer/SendVerifyEmailLink", r =>
            {
                var user = State.FindUser(r.Str("Email"));
                if (user == null) throw new ApiError(404, "We could not find an account with this e-mail address.");
                if (user.Verified) throw new ApiError(400, "This e-mail address is already verified.");
                SendVerifyLink(r, user, user.Email, "Verify your e-mail address", () => user.Verified = true);
                return new { };
            }, auth: false);

            Post("customer/SendOneTimePassword", r =>
            {
                var user = UserByEmailOrMobile(r);
                user.ResetCode = ServerState.Code();
                user.ResetCodeExpires = DateTime.UtcNow.AddMinutes(15);
                user.ResetAllowed = false;
                var byMail = !string.IsNullOrWhiteSpace(r.Str("Email"));
                var to = byMail ? user.Email : user.MobileNumber;
                State.Send(to, "Password reset code", $"Your JalneTo verification code is {user.ResetCode}. It expires in 15 minutes.", code: user.ResetCode);
                return byMail ? $"A verification code was sent to {user.Email}." : $"A verification code was sent to your mobile number ending in {Digits(to)[^4..]}.";
            }, auth: false);

            Post("customer/VerifyOneTimePassword", r =>
            {
                var user = UserByEmailOrMobile(r);
                if (user.ResetCode == null || r.Str("one_time_password")?.Trim() != user.ResetCode || DateTime.UtcNow >= user.ResetCodeExpires)
                    throw new ApiError(422, "The verification code is incorrect or has expired.");
                user.ResetCode = null;
                user.ResetAllowed = true;
                return new { };
            }, auth: false);

            Post("customer/UpdatePassword", r =>
            {
                var user = UserByEmailOrMobile(r);
                if (!user.ResetAllowed) throw new ApiError(403, "Please verify the code we sent you first.");
                CheckPassword(r.Str("new_password"));
                user.Password = r.Str("new_password");
                user.ResetAllowed = false;
                user.Verified = true;
                return new { };
            }, auth: false);

            Post("customer/ChangePassword", r =>
            {
                if (r.Str("old_password") != r.User.Password) throw new ApiError(422, "The current password is incorrect.");
                if (r.Str("new_password") == r.User.Password) throw new ApiError(400, "The new password must be different from the current one.");
                CheckPassword(r.Str("new_password"));
                r.User.Password = r.Str("new_password");
                return new { };
            });

            Post("customer/ChangeEmail", r =>
            {
                var email = r.Str("email")?.Trim();
                if (email == null || !EmailRule.IsMatch(email)) throw new ApiError(400, "Please enter a valid e-mail address.");
                if (State.FindUser(email) != null) throw new ApiError(409, "This e-mail address is already in use.");
                var user = r.User;
                SendVerifyLink(r, user, email, "Confirm your new e-mail address", () =>
                {
                    if (State.FindUser(email) != null) throw new ApiError(409, "This e-mail address is already in use.");
                    user.Email = email;
                });
                return new { email };
            });

            Post("customer/GenerateMobileVerificationCode", r => GenerateMobileCode(r.User, r.Str("MobileNumber")));
            Get("mobile/GenerateMobileVerificationCode", r => GenerateMobileCode(r.User, r.User.PendingMobile ?? r.User.MobileNumber));

            Post("customer/VerifyMobileNumber", r =>
            {
                var user = r.User;
                if (user.MobileCode == null) throw new ApiError(400, "Please request a verification code first.");
                if (r.Str("VerificationCode")?.Trim() != user.MobileCode) return new { verified = false };
                user.MobileNumber = user.PendingMobile;
                user.MobileVerified = true;
                user.MobileCode = user.PendingMobile = null;
                return new { verified = true };
            });

            Get("customer/GetTermsAndConditions", r => new { terms_and_conditions = Terms("AutoPay", "your billers") }, auth: false);

            Get("application/VersionChecker", r => new
            {
                is_valid_version = CompareVersions(r.Query("version"), State.CurrentAppVersion) >= 0,
                current_version = State.CurrentAppVersion,
            }, auth: false);

            Get("customer/RefreshToken", r =>
            {
                var session = State.Sessions.FirstOrDefault(s => !s.Revoked && s.AccessToken == r.Query("token") && s.RefreshToken == r.Query("refreshToken"));
                if (session == null) throw new ApiError(1, "Your session has expired. Please log in again.", 401);
                session.Revoked = true;
                return SessionReply(State.IssueSession(session.User), false);
            }, auth: false);

            Get("customer/GetLoggedInUserProfile", r => UserReply(r.User));

            Post("customer/Update", r =>
            {
                ApplyProfile(r.User, r);
                return new { };
            });
        }

        void SendVerifyLink(Req r, User user, string to, string subject, Action action)
        {
            var token = ServerState.Token();
            State.EmailLinks[token] = action;
            var link = $"{r.BaseUrl}/customer/VerifyEmail?token={token}";
            State.Send(to, subject, $"Hello {user.FirstName}, please open {link}", link: link);
        }

        User UserByEmailOrMobile(Req r)
        {
            var email = r.Str("Email");
            var mobile = Digits(r.Str("mobile_number"));
            var user = !string.IsNullOrWhiteSpace(email) ? State.FindUser(email)
                : mobile.Length > 0 ? State.Users.FirstOrDefault(u => Digits(u.MobileNumber) == mobile) : null;
            return user ?? throw new ApiError(404, "We could not find an account with this e-mail address or phone number.");
        }

        object GenerateMobileCode(User user, string number)
        {
            var digits = Digits(number);
            if (digits.Length < 10) throw new ApiError(400, "Please enter a valid mobile number.");
            if (State.Users.Any(u => u != user && u.MobileVerified && Digits(u.MobileNumber) == digits))
                return new { verification_code_sent = false, number_of_digits = 6, expire_in_minutes = 10, duplicate_mobile_number = true, message = "This mobile number is already used by another account." };
            user.PendingMobile = number;
            user.MobileCode = ServerState.Code();
            State.Send(number, "Mobile verification code", $"Your JalneTo verification code is {user.MobileCode}.", code: user.MobileCode);
            return new { verification_code_sent = true, number_of_digits = 6, expire_in_minutes = 10, duplicate_mobile_number = false, message = $"A verification code was sent to {number}." };
        }

        static void ApplyProfile(User user, Req r)
        {
            user.FirstName = r.Str("FirstName")?.Trim();
            user.LastName = r.Str("LastName")?.Trim();
            if (r.Str("BusinessName") != null) user.BusinessName = r.Str("BusinessName")?.Trim();
            user.Address = r.Str("Address");
            user.City = r.Str("City");
            user.State = r.Str("State");
            user.ZipCode = r.Str("ZipCode")?.Trim();
            user.Phone = r.Str("Phone");
            var mobile = r.Str("MobileNumber");
            if (Digits(mobile) != Digits(user.MobileNumber)) user.MobileVerified = false;
            user.MobileNumber = mobile;
            user.IsUpdateAutopayWallet = r.Bool("IsUpdateAutopayWallet");
            user.EmailEbillNotifications = r.Bool("EmailEbillNotifications");
            user.EmailAutopayNotifications = r.Bool("EmailAutopayNotifications");
            user.EmailPaymentNotifications = r.Bool("EmailPaymentNotifications");
            user.TextEbillNotifications = r.Bool("TextEbillNotifications");
            user.TextAutopayNotifications = r.Bool("TextAutopayNotifications");
            user.TextPaymentNotifications = r.Bool("TextPaymentNotifications");
        }

        static object UserReply(User u) => new
        {
            u.FirstName, u.LastName, u.Email, u.Address, u.City, u.State, u.ZipCode, u.Phone, u.TermsAccepted, u.MobileNumber,
            u.IsUpdateAutopayWallet, u.EmailEbillNotifications, u.EmailAutopayNotifications, u.EmailPaymentNotifications,
            u.TextEbillNotifications, u.TextAutopayNotifications, u.TextPaymentNotifications, u.MobileVerified, u.BusinessName,
        };

        static void CheckPassword(string password)
        {
            if (password == null || !PasswordRule.IsMatch(password))
                throw new ApiError(400, "The password must be 6 to 30 characters without spaces, with at least one letter and one digit.");
        }

        static int CompareVersions(string a, string b)
        {
            static Version Parse(string v) => Version.TryParse(v?.Contains('.') == true ? v : v + ".0", out var p)
                ? new Version(p.Major, p.Minor, Math.Max(p.Build, 0), Math.Max(p.Revision, 0)) : null;
            var (va, vb) = (Parse(a), Parse(b));
            return va != null && vb != null ? va.CompareTo(vb) : string.Equals(a, b, StringComparison.Ordinal) ? 0 : -1;
        }

        static string Digits(string s) => new((s ?? "").Where(char.IsDigit).ToArray());

        static string Terms(string kind, string biller) =>
            $"<html><body><h3>{kind} Terms and Conditions</h3><p>By continuing you authorize {biller} to charge the payment method you selected " +
            $"for the amounts shown. Fees, if any, are shown before you confirm. You may cancel before the payment date.</p></body></html>";
    }
}
