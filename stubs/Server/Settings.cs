// Stand-in for the appraisal backend: the company settings the app reads
// (/api/CompanySettings/Get{Group}), per company, from the seeded settings template and overrides.
using System.Text.Json.Nodes;

namespace VehicleAppraisal.Server
{
    public static class Settings
    {
        public static void Map(RouteGroupBuilder api)
        {
            // Country (CompanySettingId 16) and state (17) are general settings.
            api.MapGet("/CompanySettings/GetCountryAndState", (HttpContext context, string companyId, Store store) => Reply(context, store, companyId, settings =>
                new JsonArray(Store.Items(settings["GeneralSettings"]).Where(s => (int)s["CompanySettingId"] is 16 or 17).Select(s => s.DeepClone()).ToArray())));

            // A group answers as it is stored: a list (ExternalLookup, PricingGuideSource,
            // GeneralSettings) or a single item (StarPrice).
            api.MapGet("/CompanySettings/Get{group}", (HttpContext context, string group, string companyId, Store store) => Reply(context, store, companyId, settings =>
                settings.FirstOrDefault(g => string.Equals(g.Key, group, StringComparison.OrdinalIgnoreCase)).Value?.DeepClone()));
        }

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
    }
}
