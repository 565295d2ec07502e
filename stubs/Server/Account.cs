// Stand-in for the appraisal backend: sign-in (/token) and the Account calls (user info, forgot,
// reset and change password), checked against the seeded users.
using System.Net;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace VehicleAppraisal.Server
{
    public static class Account
    {
        const int MinPasswordLength = 6;

        public static void Map(RouteGroupBuilder root, RouteGroupBuilder api)
        {
            root.MapPost("/token", Token);
            api.MapGet("/Account/UserInfo", (HttpContext context) => Store.Json(Store.PublicUser(Store.SessionOf(context).User)));
            api.MapPost("/Account/ForgotPassword", ForgotPassword).AllowAnonymous();
            api.MapPost("/Account/ResetPassword", ResetPassword).AllowAnonymous();
            api.MapPost("/Account/ChangePassword", ChangePassword);
        }

        /// <summary>
        /// OAuth token endpoint. The app posts "grant_type=password&amp;username=..&amp;password=.."
        /// (form-encoded, or the same text as a JSON string) with a DealerID header; a refresh
        /// token is swapped with grant_type=refresh_token.
        /// </summary>
        static async Task<IResult> Token(HttpRequest request, Store store)
        {
            var form = await ReadForm(request);
            form.TryGetValue("grant_type", out var grantType);
            Session session;
            lock (store.Sync)
            {
                switch (grantType)
                {
                    case "password":
                        form.TryGetValue("username", out var username);
                        form.TryGetValue("password", out var password);
                        var user = store.FindUserByEmail(username);
                        var dealerId = request.Headers["DealerID"].ToString();
                        if (user == null || (string)user["Password"] != password
                            || (!string.IsNullOrEmpty(dealerId) && store.FindDealer(dealerId) != store.FindDealer((string)user["DealerId"])))
                        {
                            return Store.OAuthError("invalid_grant", "The user name or password is incorrect.");
                        }
                        session = store.Issue(user);
                        break;
                    case "refresh_token":
                        form.TryGetValue("refresh_token", out var refreshToken);
                        session = store.Refresh(refreshToken);
                        if (session == null)
                        {
                            return Store.OAuthError("invalid_grant", "The refresh token is invalid or has expired.");
                        }
                        break;
                    default:
                        return Store.OAuthError("unsupported_grant_type", $"The grant type '{grantType}' is not supported.");
                }
            }

            return Store.Json(new JsonObject
            {
                ["access_token"] = session.AccessToken,
                ["token_type"] = "bearer",
                ["expires_in"] = (int)Store.TokenLifetime.TotalSeconds - 1,
                ["refresh_token"] = session.RefreshToken,
                ["userName"] = (string)session.User["Username"],
                [".issued"] = session.Expires.Subtract(Store.TokenLifetime).ToString("R"),
                [".expires"] = session.Expires.ToString("R"),
            });
        }

        /// <summary>Parses a form body; a JSON string literal holding the form text is accepted too.</summary>
        static async Task<Dictionary<string, string>> ReadForm(HttpRequest request)
        {
            using var reader = new StreamReader(request.Body);
            var text = (await reader.ReadToEndAsync()).Trim();
            if (text.StartsWith("\""))
            {
                text = JsonSerializer.Deserialize<string>(text);
            }

            var form = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = pair.Split('=', 2);
                form[WebUtility.UrlDecode(parts[0])] = parts.Length > 1 ? WebUtility.UrlDecode(parts[1]) : "";
            }
            return form;
        }

        /// <summary>
        /// Issues a reset code for a known e-mail (of the DealerID header's dealer, when sent). The
        /// code would be e-mailed; here it is printed so a person can use it.
        /// </summary>
        static async Task<IResult> ForgotPassword(HttpRequest request, Store store)
        {
            var body = await Store.ReadJson(request);
            var email = (string)body?["Email"];
            if (string.IsNullOrWhiteSpace(email))
            {
                return Store.ModelState(("model.Email", "The Email field is required."));
            }

            lock (store.Sync)
            {
                var user = store.FindUserByEmail(email);
                var dealerId = request.Headers["DealerID"].ToString();
                if (user == null || (!string.IsNullOrEmpty(dealerId) && store.FindDealer(dealerId) != store.FindDealer((string)user["DealerId"])))
                {
                    return Store.Message(400, $"No user is registered with the e-mail address {email.Trim()}.");
                }

                var code = RandomNumberGenerator.GetInt32(0, 1000000).ToString("D6");
                store.ResetCodes[((string)user["Email"]).ToLowerInvariant()] = (code, DateTime.UtcNow.Add(Store.ResetCodeLifetime));
                Console.WriteLine($"[server] password reset code for {user["Email"]}: {code}");
            }
            return Results.Ok();
        }

        /// <summary>Sets a new password when the code issued by ForgotPassword matches.</summary>
        static async Task<IResult> ResetPassword(HttpRequest request, Store store)
        {
            var body = await Store.ReadJson(request);
            var email = (string)body?["Email"];
            var code = (string)body?["Code"];
            var newPassword = (string)body?["NewPassword"];
            var confirm = (string)body?["ConfirmPassword"];

            lock (store.Sync)
            {
                var user = store.FindUserByEmail(email);
                var key = ((string)user?["Email"])?.ToLowerInvariant();
                if (user == null || !store.ResetCodes.TryGetValue(key, out var issued) || issued.Code != code?.Trim() || issued.Expires < DateTime.UtcNow)
                {
                    return Store.ModelState(("Code", "Invalid code."));
                }

                var errors = CheckNewPassword(newPassword, confirm);
                if (errors.Length > 0)
                {
                    return Store.ModelState(errors);
                }

                user["Password"] = newPassword;
                store.ResetCodes.Remove(key);
            }
            return Results.Ok();
        }

        /// <summary>Changes the signed-in user's password; the old password must match.</summary>
        static async Task<IResult> ChangePassword(HttpContext context, Store store)
        {
            var body = await Store.ReadJson(context.Request);
            var oldPassword = (string)body?["OldPassword"];
            var newPassword = (string)body?["NewPassword"];
            var confirm = (string)body?["ConfirmPassword"];

            lock (store.Sync)
            {
                var user = Store.SessionOf(context).User;
                var errors = CheckNewPassword(newPassword, confirm);
                if (errors.Length > 0)
                {
                    return Store.ModelState(errors);
                }
                if ((string)user["Password"] != oldPassword)
                {
                    return Store.ModelState(("model.0", "Incorrect password."));
                }

                user["Password"] = newPassword;
            }
            return Results.Ok();
        }

        static (string, string)[] CheckNewPassword(string newPassword, string confirm)
        {
            var errors = new List<(string, string)>();
            if (string.IsNullOrEmpty(newPassword) || newPassword.Length < MinPasswordLength)
            {
                errors.Add(("model.NewPassword", $"The New password must be at least {MinPasswordLength} characters long."));
            }
            if (newPassword != confirm)
            {
                errors.Add(("model.ConfirmPassword", "The new password and confirmation password do not match."));
            }
            return errors.ToArray();
        }
    }
}
