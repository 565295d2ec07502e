// Stand-in for the appraisal backend: the company settings the app reads and saves
// (/api/CompanySettings/Get... and Save...), per company, from the seeded settings template,
// overrides and additions (seed key SettingAdditions), and the signed-in user's notification setup.
// A saved value keeps the type the app reads back (bool, text or a double).
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace VehicleAppraisal.Server
{
    public static class Settings
    {
        /// <summary>Single settings kept among the general settings: route name -> CompanySettingId.</summary>
        static readonly (string Name, int CompanySettingId)[] GeneralItems =
        {
            ("DMSIntegration", 1), ("OdometerUnit", 6), ("CurrencySymbol", 7), ("PpsrIntegration", 8),
            ("PPSRUserName", 9), ("PPSRPassword", 10), ("StarValueEffectsTradeValue", 11),
        };

        /// <summary>CompanySettingIds of the appraisal expiry and retention days (general settings).</summary>
        const int ExpiryDays = 13;
        const int RetentionDays = 14;

        public static void Map(RouteGroupBuilder api)
        {
            AddSettings(((IEndpointRouteBuilder)api).ServiceProvider.GetRequiredService<Store>());

            // Country (CompanySettingId 16) and state (17) are general settings.
            api.MapGet("/CompanySettings/GetCountryAndState", (HttpContext context, string companyId, Store store) => Reply(context, store, companyId, settings =>
                new JsonArray(Store.Items(settings["GeneralSettings"]).Where(s => (int)s["CompanySettingId"] is 16 or 17).Select(s => s.DeepClone()).ToArray())));
            api.MapGet("/CompanySettings/GetExpiryRetentionDays", (HttpContext context, string companyId, Store store) => Reply(context, store, companyId, settings =>
                new JsonArray(new[] { ExpiryDays, RetentionDays }.Select(id => (JsonNode)General(settings, id)?["SettingValue"]?.ToString()).ToArray())));

            foreach (var (name, companySettingId) in GeneralItems)
            {
                api.MapGet("/CompanySettings/Get" + name, (HttpContext context, string companyId, Store store) => Reply(context, store, companyId, settings =>
                    General(settings, companySettingId)?.DeepClone()));
                api.MapPost("/CompanySettings/Save" + name, (HttpContext context, Store store) => Save(context, store, (settings, body) =>
                    SetValue(General(settings, companySettingId), body?["SettingValue"])));
            }

            // A group answers as it is stored: a list (ExternalLookup, PricingGuideSource,
            // GeneralSettings) or a single item (StarPrice, CacheDuration, QuickGoOcrEnabled).
            api.MapGet("/CompanySettings/Get{group}", (HttpContext context, string group, string companyId, Store store) => Reply(context, store, companyId, settings =>
                settings.FirstOrDefault(g => string.Equals(g.Key, group, StringComparison.OrdinalIgnoreCase)).Value?.DeepClone()));

            // Lists are saved by item: Id within the lookup and pricing groups, CompanySettingId
            // within the general settings.
            api.MapPost("/CompanySettings/SaveAllExternalLookup", (HttpContext context, Store store) => Save(context, store, (settings, body) => SetAll(settings, "ExternalLookup", "Id", body)));
            api.MapPost("/CompanySettings/SaveAllPricingGuideSource", (HttpContext context, Store store) => Save(context, store, (settings, body) => SetAll(settings, "PricingGuideSource", "Id", body)));
            api.MapPost("/CompanySettings/SaveGeneralSettings", (HttpContext context, Store store) => Save(context, store, (settings, body) => SetAll(settings, "GeneralSettings", "CompanySettingId", body)));
            api.MapPost("/CompanySettings/SaveStarPrice", (HttpContext context, Store store) => Save(context, store, (settings, body) => SetValue(settings["StarPrice"].AsObject(), body?["SettingValue"])));
            api.MapPost("/CompanySettings/SaveCacheDuration", (HttpContext context, Store store) => Save(context, store, (settings, body) => SetValue(settings["CacheDuration"].AsObject(), body?["SettingValue"])));

            // Notification setup of the signed-in user: whom to notify, and which notices to send.
            api.MapPost("/CompanySettings/SaveAppraiserNotification", (HttpContext context, Store store) => SaveNotification(context, store, "AppraiserNotifications"));
            api.MapPost("/CompanySettings/SaveValuerNotification", (HttpContext context, Store store) => SaveNotification(context, store, "ValuersNotifications"));
            api.MapPost("/CompanySettings/SaveSupplierNotification", (HttpContext context, Store store) => SaveNotification(context, store, "SupplierNotifications"));
            api.MapPost("/CompanySettings/SaveAllowUserNotification", async (HttpContext context, Store store) =>
            {
                var body = await ReadBody(context.Request) as JsonObject;
                lock (store.Sync)
                {
                    var user = Store.SessionOf(context).User;
                    foreach (var flag in new[] { "NotifyAppraiser", "NotifyValuer", "NotifySupplier" })
                    {
                        user[flag] = (bool?)body?[flag] ?? false;
                    }
                    return Results.Ok();
                }
            });
        }

        /// <summary>Adds the seed's SettingAdditions to every company: into a list group, or as a new single-item group.</summary>
        static void AddSettings(Store store)
        {
            lock (store.Sync)
            {
                foreach (var (companyId, settings) in store.CompanySettings)
                {
                    foreach (var addition in SharedData.List(store, "SettingAdditions"))
                    {
                        var item = addition["Item"].DeepClone().AsObject();
                        item["CompanyId"] = companyId;
                        if (settings[(string)addition["Group"]] is JsonArray group)
                        {
                            group.Add(item);
                        }
                        else
                        {
                            settings[(string)addition["Group"]] = item;
                        }
                    }
                }
            }
        }

        static JsonObject General(JsonObject settings, int companySettingId) =>
            Store.Items(settings["GeneralSettings"]).FirstOrDefault(s => (int)s["CompanySettingId"] == companySettingId);

        /// <summary>
        /// Answers from the settings of the company the request means (companyId=0 or empty: the
        /// user's own company).
        /// </summary>
        static IResult Reply(HttpContext context, Store store, string companyId, Func<JsonObject, JsonNode> query)
        {
            lock (store.Sync)
            {
                var result = query(store.CompanySettings[store.RequestCompanyId(Store.SessionOf(context), companyId)]);
                return result == null
                    ? Store.Message(404, $"No HTTP resource was found that matches the request URI '{context.Request.Path}'.")
                    : Store.Json(result);
            }
        }

        /// <summary>
        /// Applies a save to the settings of the user's own company. The change returns an error
        /// text (400) or null; a failed list save leaves the items before the bad one changed.
        /// </summary>
        static async Task<IResult> Save(HttpContext context, Store store, Func<JsonObject, JsonNode, string> change)
        {
            var body = await ReadBody(context.Request);
            lock (store.Sync)
            {
                var error = change(store.CompanySettings[store.UserCompanyId(Store.SessionOf(context).User)], body);
                return error == null ? Results.Ok() : Store.Message(400, error);
            }
        }

        static string SetAll(JsonObject settings, string group, string key, JsonNode body)
        {
            if (body is not JsonArray items)
            {
                return "A list of settings is required.";
            }
            foreach (var sent in items)
            {
                var item = Store.Items(settings[group]).FirstOrDefault(s => s[key]?.ToString() == sent?[key]?.ToString());
                var error = item == null ? $"There is no setting {sent?[key]} in {group}." : SetValue(item, sent["SettingValue"]);
                if (error != null)
                {
                    return error;
                }
            }
            return null;
        }

        /// <summary>Stores a value in the kind the setting holds (bool, text or number); null if it fits.</summary>
        static string SetValue(JsonObject item, JsonNode value)
        {
            if (item == null)
            {
                return "The setting does not exist.";
            }
            var kind = item["SettingValue"]?.GetValueKind();
            var text = value == null ? null : value.GetValueKind() == JsonValueKind.String ? (string)value : value.ToJsonString();
            switch (kind)
            {
                case JsonValueKind.True:
                case JsonValueKind.False:
                    if (!bool.TryParse(text, out var flag))
                    {
                        return $"{item["Description"]} must be true or false.";
                    }
                    item["SettingValue"] = flag;
                    break;
                case JsonValueKind.Number:
                    if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
                    {
                        return $"{item["Description"]} must be a number.";
                    }
                    // Written with a decimal point, so the app reads a double back.
                    item["SettingValue"] = JsonNode.Parse(number.ToString("0.0###############", CultureInfo.InvariantCulture));
                    break;
                default:
                    item["SettingValue"] = text;
                    break;
            }
            return null;
        }

        /// <summary>Saves the user names the signed-in user notifies; each must be a user of the same dealer.</summary>
        static async Task<IResult> SaveNotification(HttpContext context, Store store, string field)
        {
            var body = await ReadBody(context.Request) as JsonArray;
            lock (store.Sync)
            {
                var session = Store.SessionOf(context);
                var names = body?.Select(n => (string)n).Where(n => !string.IsNullOrWhiteSpace(n)).Distinct(StringComparer.OrdinalIgnoreCase).ToList() ?? new List<string>();
                var unknown = names.FirstOrDefault(n => (string)store.FindUserByEmail(n)?["DealerId"] != session.DealerId);
                if (unknown != null)
                {
                    return Store.Message(400, $"{unknown} is not a user of this dealer.");
                }
                session.User[field] = new JsonArray(names.Select(n => (JsonNode)n).ToArray());
                return Results.Ok();
            }
        }

        /// <summary>The request body as JSON of any shape (object, list or value), or null.</summary>
        static async Task<JsonNode> ReadBody(HttpRequest request)
        {
            try
            {
                using var reader = new StreamReader(request.Body);
                return JsonNode.Parse(await reader.ReadToEndAsync());
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
