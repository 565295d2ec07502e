// Stand-in for the appraisal backend: the Redbook and Glass's Guide look-ups. Each picker level
// (years, families, badges/variants, series, bodies, engines, transmissions) is the distinct set
// of one field over the seeded models that match every level chosen above it; the model search
// pages the same matches. Models come from the seed keys RedbookModels and GlassGuideModels.
using System.Text.Json.Nodes;

namespace VehicleAppraisal.Server
{
    public static class Guides
    {
        /// <summary>Query parameter -> model field, for the Redbook calls.</summary>
        static readonly (string Param, string Field)[] RedbookFilters =
        {
            ("make", "MakeId"), ("year", "ManufactureStartYear"), ("family", "FamilyCode"), ("badge", "BadgeDescription"),
            ("series", "Series"), ("bodyStyle", "BodyStyleDescription"), ("bodyConfig", "BodyConfigDescription"),
            ("engine", "EngineDescription"), ("transmission", "GearTypeDescription"),
        };

        /// <summary>Query parameter -> model field, for the Glass's Guide calls.</summary>
        static readonly (string Param, string Field)[] GlassGuideFilters =
        {
            ("make", "MakeId"), ("year", "ManufactureYear"), ("family", "FamilyDescription"), ("variant", "Variant"),
            ("series", "Series"), ("bodyStyleCode", "BodyStyleCode"), ("bodyStyle", "BodyStyleCode"), ("engine", "EngineCode"),
            ("transmission", "TransmissionCode"), ("fuelType", "FuelType"), ("vehicleType", "VehicleType"),
        };

        /// <summary>Fields of a seeded model that the app does not read (the guide's own make id).</summary>
        static readonly string[] ServerOnly = { "MakeId" };

        public static void Map(RouteGroupBuilder api)
        {
            const string redbook = "/ModelPricingGuides/Redbook";
            api.MapGet(redbook + "/Years", (HttpRequest request, Store store) => List(store, () =>
                Distinct(Redbook(store, request), m => m["ManufactureStartYear"]).OrderByDescending(y => (int)y)));
            api.MapGet(redbook + "/Families", (HttpRequest request, Store store) => List(store, () =>
                Distinct(Redbook(store, request), m => new JsonObject { ["Code"] = (string)m["FamilyCode"], ["Description"] = (string)m["FamilyDescription"] })
                    .OrderBy(f => (string)f["Description"])));
            api.MapGet(redbook + "/Badges", (HttpRequest request, Store store) => List(store, () =>
                Distinct(Redbook(store, request), m => m["BadgeDescription"]).OrderBy(b => (string)b)));
            api.MapGet(redbook + "/Series", (HttpRequest request, Store store) => List(store, () =>
                Distinct(Redbook(store, request), m => m["Series"]).OrderBy(s => (string)s)));
            api.MapGet(redbook + "/Bodies", (HttpRequest request, Store store) => List(store, () =>
                Distinct(Redbook(store, request), m => new JsonObject { ["BodyStyleDescription"] = (string)m["BodyStyleDescription"], ["BodyConfigDescription"] = (string)m["BodyConfigDescription"] })));
            api.MapGet(redbook + "/Engines", (HttpRequest request, Store store) => List(store, () =>
                Distinct(Redbook(store, request), m => new JsonObject { ["EngineDescription"] = (string)m["EngineDescription"], ["FuelTypeDescription"] = (string)m["FuelTypeDescription"] })));
            api.MapGet(redbook + "/Transmissions", (HttpRequest request, Store store) => List(store, () =>
                Distinct(Redbook(store, request), m => m["GearTypeDescription"]).OrderBy(t => (string)t)));
            api.MapGet(redbook, (HttpRequest request, Store store) => Reference.Reply(store, () => Page(Redbook(store, request), request)));
            api.MapGet(redbook + "/Codes/{code}", (string code, Store store) =>
            {
                lock (store.Sync)
                {
                    var model = FindRedbook(store, code);
                    return model == null
                        ? Store.Message(404, $"No Redbook model has the code {code}.")
                        : Store.Json(Public(model));
                }
            });

            const string glass = "/ModelPricingGuides/GlassGuide";
            api.MapGet(glass + "/Years", (HttpRequest request, Store store) => List(store, () =>
                Distinct(GlassGuide(store, request), m => m["ManufactureYear"]).OrderByDescending(y => (int)y)));
            api.MapGet(glass + "/Families", (HttpRequest request, Store store) => List(store, () =>
                Distinct(GlassGuide(store, request), m => m["FamilyDescription"]).OrderBy(f => (string)f)));
            api.MapGet(glass + "/Variants", (HttpRequest request, Store store) => List(store, () =>
                Distinct(GlassGuide(store, request), m => m["Variant"]).OrderBy(v => (string)v)));
            api.MapGet(glass + "/Series", (HttpRequest request, Store store) => List(store, () =>
                Distinct(GlassGuide(store, request), m => m["Series"]).OrderBy(s => (string)s)));
            api.MapGet(glass + "/Bodies", (HttpRequest request, Store store) => List(store, () =>
                Distinct(GlassGuide(store, request), m => m["GlassBodyTypeCode"])));
            api.MapGet(glass + "/Engines", (HttpRequest request, Store store) => List(store, () =>
                Distinct(GlassGuide(store, request), m => m["GlassEngineCode"])));
            api.MapGet(glass + "/Transmissions", (HttpRequest request, Store store) => List(store, () =>
                Distinct(GlassGuide(store, request), m => m["GlassTransmissionCode"])));
            api.MapGet(glass, (HttpRequest request, Store store) => Reference.Reply(store, () => Page(GlassGuide(store, request), request)));
        }

        /// <summary>The Redbook model with that code (call under store.Sync), or null.</summary>
        public static JsonObject FindRedbook(Store store, string code) =>
            SharedData.List(store, "RedbookModels").Select(m => m.AsObject())
                .FirstOrDefault(m => string.Equals((string)m["ModelPricingGuideCode"], code?.Trim(), StringComparison.OrdinalIgnoreCase));

        /// <summary>A seeded model as the app reads it: without the server-only fields.</summary>
        public static JsonObject Public(JsonObject model)
        {
            var copy = model.DeepClone().AsObject();
            foreach (var field in ServerOnly)
            {
                copy.Remove(field);
            }
            return copy;
        }

        static IEnumerable<JsonObject> Redbook(Store store, HttpRequest request) => Matching(SharedData.List(store, "RedbookModels"), request, RedbookFilters);

        static IEnumerable<JsonObject> GlassGuide(Store store, HttpRequest request) => Matching(SharedData.List(store, "GlassGuideModels"), request, GlassGuideFilters);

        /// <summary>
        /// The models matching every filter parameter the request carries with a value; an empty
        /// parameter (a level not chosen, or "None") does not narrow.
        /// </summary>
        static IEnumerable<JsonObject> Matching(JsonArray models, HttpRequest request, (string Param, string Field)[] filters)
        {
            var chosen = filters.Where(f => !string.IsNullOrWhiteSpace(request.Query[f.Param])).Select(f => (Value: request.Query[f.Param].ToString().Trim(), f.Field)).ToList();
            return models.Select(m => m.AsObject())
                .Where(m => chosen.All(c => string.Equals(m[c.Field]?.ToString(), c.Value, StringComparison.OrdinalIgnoreCase)))
                .OrderBy(m => (int)m["Id"]);
        }

        /// <summary>Sends a picker list: the query runs under the store lock.</summary>
        static IResult List(Store store, Func<IEnumerable<JsonNode>> query) => Reference.Reply(store, () => new JsonArray(query().ToArray()));

        /// <summary>The distinct non-empty values of one projection, in first-seen order.</summary>
        static IEnumerable<JsonNode> Distinct(IEnumerable<JsonObject> models, Func<JsonObject, JsonNode> project) =>
            models.Select(project).Where(v => v != null && !string.IsNullOrEmpty(v.ToString()))
                .GroupBy(v => v.ToJsonString()).Select(g => g.First().DeepClone());

        /// <summary>One page of the matches: start is an offset, limit the page size (25 by the app).</summary>
        static JsonArray Page(IEnumerable<JsonObject> models, HttpRequest request)
        {
            var start = int.TryParse(request.Query["start"], out var s) && s > 0 ? s : 0;
            var limit = int.TryParse(request.Query["limit"], out var l) && l > 0 ? l : 25;
            return new JsonArray(models.Skip(start).Take(limit).Select(m => (JsonNode)Public(m)).ToArray());
        }
    }
}
