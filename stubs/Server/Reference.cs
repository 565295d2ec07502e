// Stand-in for the appraisal backend: the reference lists the landing screen and the appraisal
// steps load (companies, locations, menu options, countries and states, makes, body styles,
// conditions, ...), read from the seeded lists and filtered by the ids the app passes.
using System.Text.Json.Nodes;

namespace VehicleAppraisal.Server
{
    public static class Reference
    {
        /// <summary>Lists that are the same for every dealer: route -> seed list.</summary>
        static readonly (string Route, string List)[] SharedLists =
        {
            ("/Make", "VehicleMakes"),
            ("/VehicleBodyStyle", "VehicleBodyStyles"),
            ("/VehicleType", "VehicleTypes"),
            ("/VehicleCondition", "VehicleConditions"),
            ("/VehicleWeatherCondition", "WeatherConditions"),
            ("/VehicleUpholsteryType", "UpholsteryTypes"),
            ("/VehicleOverallCondition", "OverallConditions"),
            ("/VehicleFloormatCondition", "FloormatConditions"),
            ("/VehicleParcelShelfCondition", "ParcelShelfConditions"),
            ("/VehicleExteriorCondition", "ExteriorConditions"),
            ("/VehicleExteriorBodyStyles", "ExteriorBodyStyles"),
            ("/VehicleInteriorCondition", "InteriorConditions"),
            ("/VehicleInteriorNoOfSeats", "InteriorNoOfSeats"),
            ("/VehicleTyreCategory", "TyreCategories"),
            ("/TyreConditions", "TyreConditions"),
            ("/VehicleOptionTypeCategory", "OptionTypeCategories"),
            ("/ModelPricingGuides/Redbook/Makes", "RedbookMakes"),
            ("/ModelPricingGuides/GlassGuide/Makes", "GlassGuideMakes"),
            ("/VinLinkModels/Makes", "VinLinkMakes"),
            ("/CompanySettings/OdometerUnitList", "OdometerUnits"),
        };

        public static void Map(RouteGroupBuilder api)
        {
            foreach (var (route, list) in SharedLists)
            {
                api.MapGet(route, (Store store) => Reply(store, () => store.Lists[list]));
            }

            // The signed-in user's dealer's companies and their locations.
            api.MapGet("/Companies", (HttpContext context, Store store) => Reply(store, () =>
                Where(store.Lists["Companies"], c => store.DealerCompanyIds(Store.SessionOf(context).DealerId).Contains((int)c["Id"]))));
            api.MapGet("/Locations", (HttpContext context, Store store) => Reply(store, () =>
                Where(store.Lists["Locations"], l => store.DealerCompanyIds(Store.SessionOf(context).DealerId).Contains((int)l["CompanyId"]))));

            // Lexicon lists: menu options (ids matched against User.RoleOptions) and countries.
            api.MapGet("/ApplicationOption", (Store store) => Reply(store, () => new JsonArray(store.Lists["ApplicationOptions"].Select(Lexicon).ToArray())));
            api.MapGet("/Country", (Store store) => Reply(store, () => new JsonArray(store.Lists["Countries"].Select(Lexicon).ToArray())));
            api.MapGet("/Country/GetDefaultCountry", (HttpContext context, Store store) => Reply(store, () =>
            {
                // The country of the user's company settings (CompanySettingId 16), else the first.
                var settings = store.CompanySettings[store.UserCompanyId(Store.SessionOf(context).User)];
                var countryId = Store.Items(settings["GeneralSettings"]).Where(s => (int)s["CompanySettingId"] == 16).Select(s => s["SettingValue"].ToString()).FirstOrDefault();
                var countries = store.Lists["Countries"];
                return Lexicon(countries.FirstOrDefault(c => c["Id"].ToString() == countryId) ?? countries[0]);
            }));
            api.MapGet("/SuburbPostCode/GetStateByCountry/{countryId:int}", (int countryId, Store store) => Reply(store, () =>
                Where(store.Lists["States"], s => (int)s["CountryId"] == countryId)));

            // Company lists: the companyId passed (one of the user's dealer's), else the user's company.
            api.MapGet("/VehicleInclusions", (HttpContext context, string companyId, Store store) => Reply(store, () =>
                Where(store.Lists["Inclusions"], i => (int)i["CompanyId"] == store.RequestCompanyId(Store.SessionOf(context), companyId))));
            api.MapGet("/VehicleOptionType", (HttpContext context, string companyId, string categoryId, Store store) => Reply(store, () =>
                Where(store.Lists["OptionTypes"], o => (int)o["CompanyId"] == store.RequestCompanyId(Store.SessionOf(context), companyId)
                    && (string.IsNullOrEmpty(categoryId) || o["VehicleOptionTypeCategoryId"].ToString() == categoryId))));
            api.MapGet("/VehicleShadedOutlineStyle", (HttpContext context, string companyId, int? start, int? limit, Store store) => Reply(store, () =>
            {
                var styles = store.Lists["ShadedOutlineStyles"].Where(s => (int)s["CompanyId"] == store.RequestCompanyId(Store.SessionOf(context), companyId));
                return new JsonArray(styles.Skip(start ?? 0).Take(limit ?? int.MaxValue).Select(s => s.DeepClone()).ToArray());
            }));
        }

        /// <summary>Runs a query under the store lock and sends a copy of its result.</summary>
        public static IResult Reply(Store store, Func<JsonNode> query)
        {
            lock (store.Sync)
            {
                return Store.Json(query().DeepClone());
            }
        }

        public static JsonArray Where(JsonArray list, Func<JsonNode, bool> predicate) =>
            new JsonArray(list.Where(predicate).Select(n => n.DeepClone()).ToArray());

        /// <summary>Expands a seeded {Id, LexiconId, Description} into the lexicon shape the app reads.</summary>
        public static JsonNode Lexicon(JsonNode item)
        {
            var lexiconId = (int)item["LexiconId"];
            return new JsonObject
            {
                ["Id"] = (int)item["Id"],
                ["StatusId"] = (int?)item["StatusId"] ?? 1,
                ["LexiconId"] = lexiconId,
                ["Lexicon"] = new JsonObject
                {
                    ["Id"] = lexiconId,
                    ["DmsDescriptions"] = new JsonArray(new JsonObject
                    {
                        ["LanguageCode"] = "en-AU",
                        ["LexiconId"] = lexiconId,
                        ["Description"] = (string)item["Description"],
                    }),
                },
            };
        }
    }
}
