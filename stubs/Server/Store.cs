// Stand-in for the appraisal backend: the in-memory data store. Loads seed.json (dealers, users,
// reference lists, company settings) and keeps the tokens and password-reset codes it issues.
// Records are kept as JSON objects in the names the app reads, so replies go out as stored.
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace VehicleAppraisal.Server
{
    /// <summary>A signed-in user: the token pair and the user record it was issued for.</summary>
    public class Session
    {
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public DateTime Expires { get; set; }
        public JsonObject User { get; set; }

        public string DealerId => (string)User["DealerId"];
    }

    public class Store
    {
        public static readonly TimeSpan TokenLifetime = TimeSpan.FromHours(24);
        public static readonly TimeSpan ResetCodeLifetime = TimeSpan.FromHours(1);

        static readonly JsonNodeOptions CaseInsensitive = new JsonNodeOptions { PropertyNameCaseInsensitive = true };

        /// <summary>Taken around every read or change of the data below.</summary>
        public readonly object Sync = new object();

        public List<JsonObject> Dealers { get; }
        public List<JsonObject> Users { get; }
        /// <summary>Reference lists by their seed name (VehicleMakes, Locations, ...).</summary>
        public Dictionary<string, JsonArray> Lists { get; } = new Dictionary<string, JsonArray>(StringComparer.OrdinalIgnoreCase);
        /// <summary>Settings of each company: group name -> array of SettingItem, or one SettingItem.</summary>
        public Dictionary<int, JsonObject> CompanySettings { get; } = new Dictionary<int, JsonObject>();

        readonly Dictionary<string, Session> _byAccess = new Dictionary<string, Session>();
        readonly Dictionary<string, Session> _byRefresh = new Dictionary<string, Session>();
        /// <summary>Password-reset codes by lower-case e-mail, issued by ForgotPassword.</summary>
        public Dictionary<string, (string Code, DateTime Expires)> ResetCodes { get; } = new Dictionary<string, (string, DateTime)>();

        public Store(string seedPath)
        {
            var seed = JsonNode.Parse(File.ReadAllText(seedPath)).AsObject();
            Dealers = seed["Dealers"].AsArray().Select(d => d.AsObject()).ToList();
            Users = seed["Users"].AsArray().Select(u => u.AsObject()).ToList();
            foreach (var list in seed["Lists"].AsObject())
            {
                Lists[list.Key] = list.Value.AsArray();
            }

            // Every company starts from the settings template; the seed's overrides then change
            // single items (matched by group and Id) for one company.
            foreach (var company in Lists["Companies"])
            {
                var companyId = (int)company["Id"];
                var settings = seed["SettingTemplate"].DeepClone().AsObject();
                foreach (var group in settings)
                {
                    foreach (var item in Items(group.Value))
                    {
                        item["CompanyId"] = companyId;
                    }
                }
                CompanySettings[companyId] = settings;
            }
            foreach (var change in seed["SettingOverrides"].AsArray())
            {
                var item = Items(CompanySettings[(int)change["CompanyId"]][(string)change["Group"]]).First(i => (int)i["Id"] == (int)change["Id"]);
                item["SettingValue"] = change["SettingValue"].DeepClone();
            }
        }

        public static IEnumerable<JsonObject> Items(JsonNode group) =>
            group is JsonArray array ? array.Select(i => i.AsObject()) : new[] { group.AsObject() };

        #region Users and tokens

        public JsonObject FindDealer(string dealerId) =>
            Dealers.FirstOrDefault(d => string.Equals((string)d["DealerId"], dealerId?.Trim(), StringComparison.OrdinalIgnoreCase));

        public JsonObject FindUserByEmail(string email) =>
            Users.FirstOrDefault(u => string.Equals((string)u["Email"], email?.Trim(), StringComparison.OrdinalIgnoreCase)
                || string.Equals((string)u["Username"], email?.Trim(), StringComparison.OrdinalIgnoreCase));

        /// <summary>The user as the app reads it: the record without the server-only fields.</summary>
        public static JsonObject PublicUser(JsonObject user)
        {
            var copy = user.DeepClone().AsObject();
            copy.Remove("Password");
            copy.Remove("DealerId");
            return copy;
        }

        public Session Issue(JsonObject user)
        {
            var session = new Session
            {
                AccessToken = NewToken(),
                RefreshToken = NewToken(),
                Expires = DateTime.UtcNow.Add(TokenLifetime),
                User = user,
            };
            _byAccess[session.AccessToken] = session;
            _byRefresh[session.RefreshToken] = session;
            return session;
        }

        /// <summary>Swaps a refresh token for a new token pair; the old pair stops working.</summary>
        public Session Refresh(string refreshToken)
        {
            if (refreshToken == null || !_byRefresh.Remove(refreshToken, out var old))
            {
                return null;
            }
            _byAccess.Remove(old.AccessToken);
            return Issue(old.User);
        }

        /// <summary>The live session of an "Authorization: Bearer ..." header, or null.</summary>
        public Session FindSession(string authorization)
        {
            const string scheme = "Bearer ";
            if (authorization == null || !authorization.StartsWith(scheme, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            lock (Sync)
            {
                return _byAccess.TryGetValue(authorization.Substring(scheme.Length).Trim(), out var session) && session.Expires > DateTime.UtcNow ? session : null;
            }
        }

        static string NewToken() => Convert.ToBase64String(RandomNumberGenerator.GetBytes(32)).TrimEnd('=').Replace('+', '-').Replace('/', '_');

        #endregion

        #region Company scope

        /// <summary>Ids of the companies of a dealer.</summary>
        public List<int> DealerCompanyIds(string dealerId) =>
            FindDealer(dealerId)?["CompanyIds"].AsArray().Select(i => (int)i).ToList() ?? new List<int>();

        /// <summary>The company of the user's default location, else the dealer's first company.</summary>
        public int UserCompanyId(JsonObject user)
        {
            var locationId = (int?)user["DefaultLocationId"] ?? 0;
            var location = Lists["Locations"].FirstOrDefault(l => (int)l["Id"] == locationId);
            return location != null ? (int)location["CompanyId"] : DealerCompanyIds((string)user["DealerId"]).FirstOrDefault();
        }

        /// <summary>
        /// The company a request means: the companyId it passes when that is one of the user's
        /// dealer's companies; otherwise (empty, 0 or another dealer's id) the user's own company.
        /// </summary>
        public int RequestCompanyId(Session session, string companyId)
        {
            if (int.TryParse(companyId, out var id) && DealerCompanyIds(session.DealerId).Contains(id))
            {
                return id;
            }
            return UserCompanyId(session.User);
        }

        #endregion

        #region Replies

        static readonly JsonSerializerOptions Output = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static IResult Json(JsonNode node, int status = 200) =>
            Results.Text(node?.ToJsonString(Output) ?? "null", "application/json", Encoding.UTF8, status);

        /// <summary>Web API style error: {"Message": ...}.</summary>
        public static IResult Message(int status, string message) =>
            Json(new JsonObject { ["Message"] = message }, status);

        /// <summary>OAuth style error of /token: 400 {"error", "error_description"}.</summary>
        public static IResult OAuthError(string error, string description) =>
            Json(new JsonObject { ["error"] = error, ["error_description"] = description }, 400);

        /// <summary>Validation failure: 400 {"Message", "ModelState": {key: [messages]}}.</summary>
        public static IResult ModelState(params (string Key, string Error)[] errors)
        {
            var state = new JsonObject();
            foreach (var group in errors.GroupBy(e => e.Key))
            {
                state[group.Key] = new JsonArray(group.Select(e => (JsonNode)e.Error).ToArray());
            }
            return Json(new JsonObject { ["Message"] = "The request is invalid.", ["ModelState"] = state }, 400);
        }

        /// <summary>The request body as a JSON object (property names case-insensitive), or null.</summary>
        public static async Task<JsonObject> ReadJson(HttpRequest request)
        {
            try
            {
                using var reader = new StreamReader(request.Body);
                return JsonNode.Parse(await reader.ReadToEndAsync(), CaseInsensitive) as JsonObject;
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public static Session SessionOf(HttpContext context) => (Session)context.Items[typeof(Session)];

        #endregion
    }
}
