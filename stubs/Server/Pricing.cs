// Stand-in for the appraisal backend: saving the appraised vehicle with its pricing-guide picks.
// POST/PUT /api/Vehicles store the vehicle (shared list Vehicles); each VehicleModelPricingMapping
// names a Redbook or Glass's Guide model by its key, and is priced and described from that seeded
// model (RedbookModels: average/good wholesale; GlassGuideModels: below/above average).
using System.Text.Json.Nodes;

namespace VehicleAppraisal.Server
{
    public static class Pricing
    {
        /// <summary>VehiclePricingGuideSource of the app.</summary>
        const int Redbook = 1;
        const int GlassGuide = 2;

        public static void Map(RouteGroupBuilder api)
        {
            api.MapPost("/Vehicles", async (HttpContext context, Store store) =>
            {
                var vehicle = await Store.ReadJson(context.Request);
                lock (store.Sync)
                {
                    var error = Check(store, vehicle);
                    if (error != null)
                    {
                        return error;
                    }
                    var vehicles = SharedData.List(store, "Vehicles");
                    vehicle["Id"] = SharedData.NextId(vehicles);
                    vehicle["StatusId"] = (int?)vehicle["StatusId"] ?? 1;
                    vehicle["DealerId"] = Store.SessionOf(context).DealerId;
                    Price(store, vehicle, null);
                    vehicles.Add(vehicle);
                    return Store.Json(vehicle.DeepClone());
                }
            });

            api.MapPut("/Vehicles/{id:int}", async (HttpContext context, int id, Store store) =>
            {
                var vehicle = await Store.ReadJson(context.Request);
                lock (store.Sync)
                {
                    var vehicles = SharedData.List(store, "Vehicles");
                    var old = Appraisals.Vehicle(store, id);
                    if (old == null)
                    {
                        return Store.Message(404, $"Vehicle {id} was not found.");
                    }
                    var error = Check(store, vehicle);
                    if (error != null)
                    {
                        return error;
                    }
                    vehicle["Id"] = id;
                    vehicle["StatusId"] = (int?)vehicle["StatusId"] ?? (int?)old["StatusId"] ?? 1;
                    vehicle["DealerId"] = (string)old["DealerId"];
                    Price(store, vehicle, old);
                    vehicles[vehicles.IndexOf(old)] = vehicle;

                    // Appraisals of this vehicle show it as saved now.
                    foreach (var appraisal in SharedData.List(store, "Appraisals").Where(a => (int?)a["VehicleId"] == id))
                    {
                        appraisal["Vehicle"] = vehicle.DeepClone();
                    }
                    return Store.Json(vehicle.DeepClone());
                }
            });
        }

        static IResult Check(Store store, JsonObject vehicle)
        {
            if (vehicle == null)
            {
                return Store.Message(400, "The vehicle is missing.");
            }
            if (string.IsNullOrWhiteSpace((string)vehicle["RegoNumber"]) && string.IsNullOrWhiteSpace((string)vehicle["Vin"]))
            {
                return Store.Message(400, "A registration number or a VIN is required.");
            }
            var ownerId = (int?)vehicle["OwnerCustomerId"] ?? 0;
            if (ownerId > 0 && Appraisals.Customer(store, ownerId) == null)
            {
                return Store.Message(400, $"Customer {ownerId} was not found.");
            }
            return null;
        }

        /// <summary>
        /// Prices and describes each mapping from its guide model; a mapping keeps the id of the
        /// stored mapping of the same guide, new ones get ids.
        /// </summary>
        static void Price(Store store, JsonObject vehicle, JsonObject old)
        {
            if (vehicle["VehicleModelPricingMappings"] is not JsonArray mappings)
            {
                return;
            }
            var before = old?["VehicleModelPricingMappings"] as JsonArray ?? new JsonArray();
            foreach (var mapping in mappings.Select(m => m.AsObject()))
            {
                var source = (int?)mapping["VehiclePricingGuideSourceId"] ?? 0;
                var model = Model(store, source, (int?)mapping["ModelPricingGuideKey"] ?? 0);
                if (model != null)
                {
                    Fill(mapping, source, model);
                }
                mapping["VehicleId"] = (int)vehicle["Id"];
                mapping["Id"] = (int?)before.FirstOrDefault(m => (int?)m["VehiclePricingGuideSourceId"] == source)?["Id"] ?? 0;
            }
            NumberMappings(SharedData.List(store, "Vehicles").Append(vehicle));
        }

        /// <summary>Gives every unnumbered mapping of the vehicles the next free id.</summary>
        public static void NumberMappings(IEnumerable<JsonNode> vehicles)
        {
            var all = vehicles.SelectMany(v => v["VehicleModelPricingMappings"] as JsonArray ?? new JsonArray()).ToList();
            var next = all.Select(m => (int?)m["Id"] ?? 0).DefaultIfEmpty(0).Max() + 1;
            foreach (var mapping in all.Where(m => !((int?)m["Id"] > 0)))
            {
                mapping["Id"] = next++;
            }
        }

        /// <summary>
        /// The guide picks of a seeded vehicle: the first Redbook and Glass's Guide model of its
        /// make and family built within three years of it.
        /// </summary>
        public static JsonArray GuessMappings(Store store, JsonObject vehicle)
        {
            var make = (string)store.Lists["VehicleMakes"].FirstOrDefault(m => (int)m["MakeId"] == ((int?)vehicle["MakeId"] ?? 0))?["Description"];
            int.TryParse((string)vehicle["ModelYear"], out var year);
            bool Near(JsonNode model, string makeList, string yearKey) =>
                Appraisals.Same((string)store.Lists[makeList].FirstOrDefault(m => (int)m["MakeId"] == (int)model["MakeId"])?["MakeDescription"], make)
                && Appraisals.Same((string)model["FamilyDescription"], (string)vehicle["Family"])
                && Math.Abs((int)model[yearKey] - year) <= 3;

            var mappings = new JsonArray();
            var redbook = SharedData.List(store, "RedbookModels").FirstOrDefault(m => Near(m, "RedbookMakes", "ManufactureStartYear"));
            var glass = SharedData.List(store, "GlassGuideModels").FirstOrDefault(m => Near(m, "GlassGuideMakes", "ManufactureYear"));
            foreach (var (source, model) in new[] { (Redbook, redbook), (GlassGuide, glass) }.Where(p => p.Item2 != null))
            {
                var mapping = new JsonObject { ["VehicleId"] = (int)vehicle["Id"], ["VehiclePricingGuideSourceId"] = source, ["ModelPricingGuideKey"] = (int)model["Id"] };
                Fill(mapping, source, model);
                mappings.Add(mapping);
            }
            return mappings;
        }

        static JsonNode Model(Store store, int source, int key) =>
            source == Redbook || source == GlassGuide
                ? SharedData.List(store, source == Redbook ? "RedbookModels" : "GlassGuideModels").FirstOrDefault(m => (int?)m["Id"] == key)
                : null;

        static void Fill(JsonObject mapping, int source, JsonNode model)
        {
            mapping["SourceDescription"] = $"{(source == Redbook ? "Redbook" : "Glass's Guide")}: {model["VehicleDescription"]}";
            mapping["BelowPrice"] = (double)model[source == Redbook ? "AvgWholesalePrice" : "BelowAvgPrice"];
            mapping["AbovePrice"] = (double)model[source == Redbook ? "GoodWholesalePrice" : "AboveAvgPrice"];
        }
    }
}
