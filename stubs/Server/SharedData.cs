// Stand-in for the appraisal backend: records that several call groups share (customers, vehicles,
// appraisals, soft locks) kept in Store.Lists, one set per server, loaded once from the seed's
// top-level key of the same name (appraisals also from the seed's AppraisalBatches); and the files
// the server hands out (photos, reports) by path.
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;

namespace VehicleAppraisal.Server
{
    public static class SharedData
    {
        /// <summary>
        /// The named record list of this server (call under store.Sync). The first call fills it
        /// from the seed.json top-level key of that name, or leaves it empty.
        /// </summary>
        public static JsonArray List(Store store, string name)
        {
            if (!store.Lists.TryGetValue(name, out var list))
            {
                list = Seed()[name]?.DeepClone() as JsonArray ?? new JsonArray();
                if (name == "Appraisals")
                {
                    foreach (var batch in Seed()["AppraisalBatches"] as JsonArray ?? new JsonArray())
                    {
                        Generate(batch, list);
                    }
                }
                store.Lists[name] = list;
            }
            return list;
        }

        static readonly ConditionalWeakTable<Store, Dictionary<string, byte[]>> _files = new ConditionalWeakTable<Store, Dictionary<string, byte[]>>();

        /// <summary>The files of this server by request path (call under store.Sync).</summary>
        public static Dictionary<string, byte[]> Files(Store store) =>
            _files.GetValue(store, s => new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase));

        /// <summary>Answers a GET of a handed-out file from its request path.</summary>
        public static IResult Serve(HttpContext context, Store store)
        {
            lock (store.Sync)
            {
                if (!Files(store).TryGetValue(context.Request.Path, out var data))
                {
                    return Store.Message(404, $"No file was found at '{context.Request.Path}'.");
                }
                var type = data.Length > 3 && data[0] == 0xFF && data[1] == 0xD8 ? "image/jpeg"
                    : data.Length > 3 && data[0] == 0x89 && data[1] == (byte)'P' ? "image/png"
                    : data.Length > 3 && data[0] == (byte)'%' && data[1] == (byte)'P' ? "application/pdf"
                    : "application/octet-stream";
                return Results.Bytes(data, type);
            }
        }

        /// <summary>
        /// Adds the appraisals of a seed batch: Count in-progress appraisals at one location by one
        /// user, regos RegoPrefix001.., each DaysApart days older than the one before from Newest,
        /// owned by the batch's customers and of its vehicle models in turn (each its own vehicle).
        /// </summary>
        static void Generate(JsonNode batch, JsonArray list)
        {
            var customers = batch["Customers"].AsArray();
            var models = batch["Vehicles"].AsArray();
            var newest = (DateTime)batch["Newest"];
            for (var i = 1; i <= (int)batch["Count"]; i++)
            {
                var vehicleId = (int)batch["FirstVehicleId"] + i - 1;
                var vehicle = models[(i - 1) % models.Count].DeepClone().AsObject();
                vehicle["Id"] = vehicleId;
                vehicle["RegoNumber"] = $"{batch["RegoPrefix"]}{i:D3}";
                vehicle["Vin"] = $"{batch["RegoPrefix"]}VIN{vehicleId:D12}";
                vehicle["OdometerReading"] = 20000 + i * 731 % 90000;
                var value = (double)batch["BaseValue"] + i % 10 * 500;
                list.Add(new JsonObject
                {
                    ["Id"] = $"{batch["IdPrefix"]}{i:D12}",
                    ["LocationId"] = (int)batch["LocationId"],
                    ["CreationUserName"] = (string)batch["CreationUserName"],
                    ["CreationTimestamp"] = newest.AddDays(-(i - 1) * (int)batch["DaysApart"]).AddMinutes(i * 37 % 480),
                    ["AppraisalStatusId"] = 1,
                    ["IsCarPresent"] = true,
                    ["NoOfStar"] = 3 + i % 3,
                    ["BaseValue"] = value,
                    ["AppraisalValue"] = value - 500,
                    ["Vehicle"] = vehicle,
                    ["OwnerCustomer"] = customers[(i - 1) % customers.Count].DeepClone(),
                });
            }
        }

        static JsonObject _seed;

        /// <summary>The seed beside the assembly, read once.</summary>
        static JsonObject Seed() =>
            _seed ??= JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json"))).AsObject();

        /// <summary>The next free integer Id of a list.</summary>
        public static int NextId(JsonArray list) =>
            list.Select(r => (int?)r["Id"] ?? 0).DefaultIfEmpty(0).Max() + 1;
    }
}
