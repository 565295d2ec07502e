// Stand-in for the appraisal backend: the company settings the app reads and saves
// (/api/CompanySettings/Get... and Save...), per company, from the seeded settings template,
// overrides and additions (seed key SettingAdditions), the signed-in user's notification setup, and
// the company's inclusions, options, photo-slot watermarks and the damage types' default costs
// edited in Settings.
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

        /// <summary>A Google service-account JSON for the vision client, with an RSA key of its own.</summary>
        static readonly Lazy<string> VisionConfig = new Lazy<string>(() =>
        {
            using var rsa = System.Security.Cryptography.RSA.Create(2048);
            var keyId = Guid.NewGuid().ToString("N");
            return new JsonObject
            {
                ["type"] = "service_account",
                ["project_id"] = "vehicle-appraisal-ocr",
                ["private_key_id"] = keyId,
                ["private_key"] = rsa.ExportPkcs8PrivateKeyPem() + "\n",
                ["client_email"] = "quickgo-ocr@vehicle-appraisal-ocr.iam.gserviceaccount.com",
                ["client_id"] = "100000000000000000001",
                ["auth_uri"] = "https://accounts.google.com/o/oauth2/auth",
                ["token_uri"] = "https://oauth2.googleapis.com/token",
                ["auth_provider_x509_cert_url"] = "https://www.googleapis.com/oauth2/v1/certs",
                ["client_x509_cert_url"] = "https://www.googleapis.com/robot/v1/metadata/x509/quickgo-ocr%40vehicle-appraisal-ocr.iam.gserviceaccount.com",
                ["language_hints"] = "en",
            }.ToJsonString();
        });

        public static void Map(RouteGroupBuilder api)
        {
            AddSettings(((IEndpointRouteBuilder)api).ServiceProvider.GetRequiredService<Store>());

            // QuickGo text recognition's service account, as a JSON string literal; its key is made
            // when the server starts (the recognition itself runs on the phone).
            api.MapGet("/CompanySettings/GetGoogleVisionConfig", () => Results.Text(JsonSerializer.Serialize(VisionConfig.Value), "application/json"));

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

            MapCompanyLists(api);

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

        /// <summary>
        /// Settings > Inclusions, Options and Image Options: the user's company's inclusions and
        /// options are added and replaced (a StatusId other than 1 deactivates one), and a photo
        /// slot's watermark image is replaced or cleared.
        /// </summary>
        static void MapCompanyLists(RouteGroupBuilder api)
        {
            api.MapPost("/VehicleInclusions", (HttpContext context, Store store) => Add(context, store, "Inclusions", "CompanyId", "Description", "DefaultPrice", "StatusId"));
            api.MapPut("/VehicleInclusions/{id:int}", (HttpContext context, int id, Store store) => Replace(context, store, "Inclusions", id, "Description", "DefaultPrice", "StatusId"));
            api.MapPost("/VehicleOptionType", (HttpContext context, Store store) => Add(context, store, "OptionTypes", "CompanyId", "VehicleOptionTypeCategoryId", "VehicleOptionTypeId", "Description", "DefaultPrice", "StatusId"));
            api.MapPut("/VehicleOptionType/{id:int}", (HttpContext context, int id, Store store) => Replace(context, store, "OptionTypes", id, "VehicleOptionTypeCategoryId", "Description", "DefaultPrice", "StatusId", "IsMandatory"));

            api.MapPut("/VehicleShadedOutlineStyle/{id}/Images", async (HttpContext context, string id, Store store) =>
            {
                var body = await Store.ReadJson(context.Request);
                lock (store.Sync)
                {
                    var companyId = store.UserCompanyId(Store.SessionOf(context).User);
                    var style = store.Lists["ShadedOutlineStyles"].FirstOrDefault(s => (string)s["Id"] == id && (int)s["CompanyId"] == companyId)?.AsObject();
                    if (style == null)
                    {
                        return Store.Message(404, $"Image style {id} was not found.");
                    }
                    if ((bool?)body?["IsUpdateImage"] == true)
                    {
                        byte[] data = null;
                        try
                        {
                            data = string.IsNullOrWhiteSpace((string)body["Image"]) ? null : Convert.FromBase64String(((string)body["Image"]).Trim());
                        }
                        catch (FormatException)
                        {
                            return Store.Message(400, "The image is not valid base64.");
                        }
                        string path = null;
                        if (data != null)
                        {
                            path = $"{Program.Prefix}/api/VehicleShadedOutlineStyle/{id}/Images/{Guid.NewGuid():N}.jpg";
                            SharedData.Files(store)[path] = data;
                        }
                        style["ImagePath"] = path == null ? null : $"{context.Request.Scheme}://{context.Request.Host}{path}";
                    }
                    if (!string.IsNullOrWhiteSpace((string)body?["Description"]))
                    {
                        style["Description"] = (string)body["Description"];
                    }
                    return Store.Json(style.DeepClone());
                }
            });
            api.MapGet("/VehicleShadedOutlineStyle/{id}/Images/{file}", (HttpContext context, Store store) => SharedData.Serve(context, store));

            // Settings > Damage Cost: the default repair cost of each exterior and interior damage
            // type (the lists the appraisal steps load); a cleared cost is kept as null.
            api.MapPost("/VehicleExteriorCondition/DefaultSetting", (HttpContext context, Store store) => SaveDefaultCosts(context, store, "ExteriorConditions"));
            api.MapPost("/VehicleInteriorCondition/DefaultSetting", (HttpContext context, Store store) => SaveDefaultCosts(context, store, "InteriorConditions"));
        }

        /// <summary>Sets DefaultCost of each damage type sent, by Id; nothing is changed if one is unknown.</summary>
        static async Task<IResult> SaveDefaultCosts(HttpContext context, Store store, string list)
        {
            if (await ReadBody(context.Request) is not JsonArray items)
            {
                return Store.Message(400, "A list of damage costs is required.");
            }
            lock (store.Sync)
            {
                var records = store.Lists[list];
                var unknown = items.FirstOrDefault(i => !records.Any(r => r["Id"]?.ToString() == i?["Id"]?.ToString()));
                if (unknown != null)
                {
                    return Store.Message(400, $"There is no damage type {unknown?["Id"]}.");
                }
                foreach (var item in items)
                {
                    records.First(r => r["Id"].ToString() == item["Id"].ToString())["DefaultCost"] = item["DefaultCost"]?.DeepClone();
                }
                return Results.Ok();
            }
        }

        /// <summary>Adds a record of the user's company to a seeded list; a description is required.</summary>
        static async Task<IResult> Add(HttpContext context, Store store, string list, params string[] fields)
        {
            var body = await Store.ReadJson(context.Request);
            if (string.IsNullOrWhiteSpace((string)body?["Description"]))
            {
                return Store.ModelState(("model.Description", "The Description field is required."));
            }
            lock (store.Sync)
            {
                var records = store.Lists[list];
                var record = new JsonObject { ["Id"] = SharedData.NextId(records) };
                foreach (var field in fields)
                {
                    record[field] = body[field]?.DeepClone();
                }
                record["CompanyId"] = store.UserCompanyId(Store.SessionOf(context).User);
                record["StatusId"] = (int?)body["StatusId"] ?? 1;
                record["IsMandatory"] ??= false;
                if (list == "OptionTypes" && (int?)record["VehicleOptionTypeId"] is null or 0)
                {
                    record["VehicleOptionTypeId"] = record["Id"].DeepClone();
                }
                records.Add(record);
                return Store.Json(record.DeepClone());
            }
        }

        /// <summary>Replaces the given fields of a record of the user's company.</summary>
        static async Task<IResult> Replace(HttpContext context, Store store, string list, int id, params string[] fields)
        {
            var body = await Store.ReadJson(context.Request);
            if (body == null || string.IsNullOrWhiteSpace((string)body["Description"]))
            {
                return Store.ModelState(("model.Description", "The Description field is required."));
            }
            lock (store.Sync)
            {
                var companyId = store.UserCompanyId(Store.SessionOf(context).User);
                var record = store.Lists[list].FirstOrDefault(r => (int)r["Id"] == id && (int)r["CompanyId"] == companyId)?.AsObject();
                if (record == null)
                {
                    return Store.Message(404, $"Record {id} was not found.");
                }
                foreach (var field in fields.Where(f => body.ContainsKey(f)))
                {
                    record[field] = body[field]?.DeepClone();
                }
                return Store.Json(record.DeepClone());
            }
        }

        /// <summary>
        /// Adds the seed's SettingAdditions to every company (or to the companies its CompanyIds
        /// name): into a list group, or as a new single-item group.
        /// </summary>
        static void AddSettings(Store store)
        {
            lock (store.Sync)
            {
                foreach (var (companyId, settings) in store.CompanySettings)
                {
                    foreach (var addition in SharedData.List(store, "SettingAdditions").Where(a => a["CompanyIds"] is not JsonArray ids || ids.Any(i => (int)i == companyId)))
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
