// Stand-in for the appraisal backend: the staff and supplier pickers (users of the signed-in user's
// dealer by role) and user/supplier administration (list, create, update) on the seeded users.
// The menu options (RoleOptions) of a created or edited user follow from its roles.
using System.Text.Json.Nodes;

namespace VehicleAppraisal.Server
{
    /// <summary>
    /// Every handler takes store.Sync before it reads or changes store.Users, and it only works on
    /// users whose DealerId matches the signed-in session's, so an update to another dealer's user
    /// id gives 404 and that user is never listed. Create and Update both run Check before Apply,
    /// because Apply trims FullName directly and so depends on Check having already rejected a
    /// blank one. A request that fails Check leaves the stored record as it was.
    /// </summary>
    public static class Users
    {
        const int MinPasswordLength = 6;
        const string Supplier = "Supplier";
        const string TradeInValue = "Trade-In Value";

        /// <summary>Menu options (ApplicationOption ids) each role opens; change password (6) is everyone's but a supplier's.</summary>
        static readonly Dictionary<string, int[]> RoleOptions = new Dictionary<string, int[]>(StringComparer.OrdinalIgnoreCase)
        {
            ["Salesperson"] = new[] { 1, 2 },
            ["Appraiser"] = new[] { 1, 2, 4 },
            ["Valuer"] = new[] { 1, 2, 3, 4, 5 },
            [Supplier] = new[] { 5 },
            ["Report Manager"] = new[] { 3, 8 },
            ["Administrator"] = new[] { 7, 9 },
            ["System Administrator"] = new[] { 7, 9 },
        };

        public static void Map(RouteGroupBuilder api)
        {
            // Staff (suppliers are listed by their own call).
            api.MapGet("/Users", (HttpContext context, string includeInactive, Store store) => List(context, store, includeInactive, null, u => !HasRole(u, Supplier)));
            api.MapGet("/Users/Salespeople", (HttpContext context, string includeInactive, Store store) => List(context, store, includeInactive, null, u => HasRole(u, "Salesperson")));
            api.MapGet("/Users/Appraisers", (HttpContext context, string includeInactive, Store store) => List(context, store, includeInactive, null, u => HasRole(u, "Appraiser")));
            api.MapGet("/Users/Valuers", (HttpContext context, string includeInactive, Store store) => List(context, store, includeInactive, null, u => HasRole(u, "Valuer")));
            api.MapGet("/Users/Suppliers", (HttpContext context, string includeInactive, string includeNotAllowNotification, Store store) =>
                List(context, store, includeInactive, includeNotAllowNotification, u => HasRole(u, Supplier)));

            api.MapPost("/Users", Create);
            api.MapPut("/Users/{userId}", Update);
        }

        /// <summary>
        /// The dealer's users the filter keeps: without includeInactive=true a user whose
        /// termination date has passed is left out, with includeNotAllowNotification=false a user
        /// who does not allow notification too.
        /// </summary>
        static IResult List(HttpContext context, Store store, string includeInactive, string includeNotAllowNotification, Func<JsonObject, bool> filter)
        {
            lock (store.Sync)
            {
                var dealerId = Store.SessionOf(context).DealerId;
                var withInactive = string.Equals(includeInactive, "true", StringComparison.OrdinalIgnoreCase);
                var withoutNotification = !string.Equals(includeNotAllowNotification, "false", StringComparison.OrdinalIgnoreCase);
                var users = store.Users.Where(u => (string)u["DealerId"] == dealerId && filter(u)
                        && (withInactive || IsActive(u)) && (withoutNotification || (bool?)u["AllowNotification"] == true))
                    .OrderBy(u => (string)u["Fullname"]);
                return Store.Json(new JsonArray(users.Select(u => (JsonNode)Store.PublicUser(u)).ToArray()));
            }
        }

        static bool HasRole(JsonObject user, string role) =>
            (user["Roles"] as JsonArray)?.Any(r => string.Equals((string)r, role, StringComparison.OrdinalIgnoreCase)) == true;

        static bool IsActive(JsonObject user) =>
            !(user["TerminationDate"] is JsonNode date && DateTime.TryParse(date.ToString(), out var terminated) && terminated.Date <= DateTime.Today);

        /// <summary>A new user of the signed-in user's dealer; e-mail unique, password checked.</summary>
        static async Task<IResult> Create(HttpContext context, Store store)
        {
            var request = await Store.ReadJson(context.Request);
            lock (store.Sync)
            {
                var email = ((string)request?["Email"])?.Trim();
                if (string.IsNullOrEmpty(email) || !email.Contains('@'))
                {
                    return Store.ModelState(("model.Email", "A valid Email is required."));
                }
                if (store.FindUserByEmail(email) != null)
                {
                    return Store.Message(400, $"The e-mail address {email} is already taken.");
                }
                var error = Check(request, true);
                if (error != null)
                {
                    return error;
                }

                var user = new JsonObject
                {
                    ["Id"] = Guid.NewGuid().ToString(),
                    ["Username"] = email,
                    ["Email"] = email,
                    ["Avatar"] = null,
                    ["NotifyAppraiser"] = false,
                    ["NotifyValuer"] = false,
                    ["NotifySupplier"] = false,
                    ["AppraiserNotifications"] = new JsonArray(),
                    ["ValuersNotifications"] = new JsonArray(),
                    ["SupplierNotifications"] = new JsonArray(),
                    ["AllowViewPricingGuides"] = new JsonArray(),
                    ["DealerId"] = Store.SessionOf(context).DealerId,
                };
                Apply(user, request);
                store.Users.Add(user);
                return Store.Json(Store.PublicUser(user));
            }
        }

        /// <summary>Replaces a user's details (e-mail stays); a password is changed only when one is sent.</summary>
        static async Task<IResult> Update(string userId, HttpContext context, Store store)
        {
            var request = await Store.ReadJson(context.Request);
            lock (store.Sync)
            {
                var user = store.Users.FirstOrDefault(u => (string)u["Id"] == userId && (string)u["DealerId"] == Store.SessionOf(context).DealerId);
                if (user == null)
                {
                    return Store.Message(404, $"User {userId} was not found.");
                }
                var error = Check(request, false);
                if (error != null)
                {
                    return error;
                }

                Apply(user, request);
                return Store.Json(Store.PublicUser(user));
            }
        }

        static IResult Check(JsonObject request, bool passwordRequired)
        {
            var password = (string)request?["Password"];
            var errors = new List<(string, string)>();
            if (passwordRequired || !string.IsNullOrEmpty(password))
            {
                if (string.IsNullOrEmpty(password) || password.Length < MinPasswordLength)
                {
                    errors.Add(("model.Password", $"The Password must be at least {MinPasswordLength} characters long."));
                }
                if (password != (string)request?["ConfirmPassword"])
                {
                    errors.Add(("model.ConfirmPassword", "The password and confirmation password do not match."));
                }
            }
            var phone = (string)request?["PhoneNumber"];
            if (!string.IsNullOrWhiteSpace(phone) && (phone.Count(char.IsDigit) < 8 || phone.Any(ch => !char.IsDigit(ch) && " +()-".IndexOf(ch) < 0)))
            {
                errors.Add(("model.PhoneNumber", $"The phone number {phone} is not valid."));
            }
            if (string.IsNullOrWhiteSpace((string)request?["FullName"]))
            {
                errors.Add(("model.FullName", "The Full name field is required."));
            }
            return errors.Count > 0 ? Store.ModelState(errors.ToArray()) : null;
        }

        /// <summary>Copies the request's details onto the user record and derives its menu options.</summary>
        static void Apply(JsonObject user, JsonObject request)
        {
            var fullName = ((string)request["FullName"]).Trim();
            var space = fullName.IndexOf(' ');
            user["Fullname"] = fullName;
            user["FirstName"] = space < 0 ? fullName : fullName.Substring(0, space);
            user["LastName"] = space < 0 ? "" : fullName.Substring(space + 1);
            user["PhoneNumber"] = (string)request["PhoneNumber"];
            user["DefaultLocationId"] = (int?)request["DefaultLocationId"] ?? 0;
            user["DmsUserId"] = (string)request["DmsUserId"];
            user["AllowNotification"] = (bool?)request["AllowNotification"] ?? false;
            user["CommenceDate"] = request["CommenceDate"]?.DeepClone();
            user["TerminationDate"] = request["TerminationDate"]?.DeepClone();
            user["AllowPpsrSearch"] = (bool?)request["AllowPpsrSearch"] ?? false;
            var roles = (request["Roles"] as JsonArray)?.Select(r => (string)r).Where(r => !string.IsNullOrEmpty(r)).Distinct().ToList() ?? new List<string>();
            user["Roles"] = new JsonArray(roles.Select(r => (JsonNode)r).ToArray());
            var supplierOnly = roles.Count == 1 && string.Equals(roles[0], Supplier, StringComparison.OrdinalIgnoreCase);
            user["RoleOptions"] = new JsonArray(roles.SelectMany(r => RoleOptions.TryGetValue(r, out var options) ? options : new int[0]).Concat(supplierOnly ? new int[0] : new[] { 6 }).Distinct().OrderBy(o => o).Select(o => (JsonNode)o).ToArray());

            var guides = (user["AllowViewPricingGuides"] as JsonArray)?.Select(g => (string)g).Where(g => g != TradeInValue).ToList() ?? new List<string>();
            if ((bool?)request["AllowViewPricingGuidesValue"] == true)
            {
                guides.Insert(0, TradeInValue);
            }
            user["AllowViewPricingGuides"] = new JsonArray(guides.Select(g => (JsonNode)g).ToArray());

            if (!string.IsNullOrEmpty((string)request["Password"]))
            {
                user["Password"] = (string)request["Password"];
            }
        }
    }
}
