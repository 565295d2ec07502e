// Stand-in for the appraisal backend: soft locks, the marks a user puts on an appraisal while
// editing it (shared list SoftLocks). An appraisal is locked by its GUID id, or by its DMS id when
// it has none; another user's lock is refused, the user's own is renewed. Users release their own
// locks; the Lock Manager lists the dealer's locks and removes chosen ones, refusing a lock no longer held.
using System.Text.Json.Nodes;

namespace VehicleAppraisal.Server
{
    public static class SoftLocks
    {
        public static void Map(RouteGroupBuilder api)
        {
            api.MapPost("/SoftLocks", async (HttpContext context, Store store) =>
            {
                var body = await Store.ReadJson(context.Request);
                lock (store.Sync)
                {
                    var user = Store.SessionOf(context).User;
                    var (guid, dmsId) = Key(body);
                    if (guid == Guid.Empty && dmsId == 0)
                    {
                        return Store.ModelState(("model.VehicleAppraisalId", "An appraisal id or a DMS appraisal id is required."));
                    }
                    var locks = SharedData.List(store, "SoftLocks");
                    var held = locks.Where(l => Locks(l, guid, dmsId)).ToList();
                    var other = held.FirstOrDefault(l => !Appraisals.Same((string)l["UserName"], (string)user["Username"]));
                    if (other != null)
                    {
                        return Store.Message(409, $"The appraisal is being edited by {other["UserFullName"]}.");
                    }
                    foreach (var old in held)
                    {
                        locks.Remove(old);
                    }

                    var softLock = new JsonObject
                    {
                        ["Id"] = SharedData.NextId(locks),
                        ["UserName"] = (string)user["Username"],
                        ["UserFullName"] = (string)user["Fullname"],
                        ["VehicleAppraisalId"] = guid.ToString(),
                        ["ThirdPartyAppraisalId"] = dmsId,
                        ["RegoNumber"] = (string)body["RegoNumber"],
                        ["CreationUserName"] = (string)user["Username"],
                        ["CreationTimestamp"] = (DateTime?)body["CreationTimestamp"] ?? DateTime.Now,
                        ["DeviceId"] = (string)body["DeviceId"],
                        ["DeviceType"] = (int?)body["DeviceType"] ?? 0,
                    };
                    locks.Add(softLock);
                    return Store.Json(softLock.DeepClone());
                }
            });

            // Bare true when the user's lock on that appraisal is gone (released or removed by the
            // Lock Manager), false while it is still held.
            api.MapPost("/SoftLocks/ValidateDeleteSoftLock", async (HttpContext context, Store store) =>
            {
                var body = await Store.ReadJson(context.Request);
                lock (store.Sync)
                {
                    var user = Store.SessionOf(context).User;
                    var (guid, dmsId) = Key(body);
                    var held = SharedData.List(store, "SoftLocks").Any(l => Locks(l, guid, dmsId) && Appraisals.Same((string)l["UserName"], (string)user["Username"]));
                    return Results.Text(held ? "false" : "true", "application/json");
                }
            });

            // Releases the user's own lock of an appraisal (GUID id or DMS id); nothing held is fine.
            api.MapDelete("/SoftLocks/{id}", (HttpContext context, string id, Store store) =>
            {
                lock (store.Sync)
                {
                    var user = Store.SessionOf(context).User;
                    Guid.TryParse(id, out var guid);
                    var dmsId = guid == Guid.Empty && int.TryParse(id, out var n) ? n : 0;
                    var locks = SharedData.List(store, "SoftLocks");
                    foreach (var held in locks.Where(l => Locks(l, guid, dmsId) && Appraisals.Same((string)l["UserName"], (string)user["Username"])).ToList())
                    {
                        locks.Remove(held);
                    }
                    return Results.Ok();
                }
            });

            // Lock Manager: the locks held by the users of the dealer, newest first.
            api.MapGet("/SoftLocks", (HttpContext context, Store store) => Reference.Reply(store, () => Dealers(store, Store.SessionOf(context))));

            // Lock Manager removal of chosen lock ids (sent as PUT); answers the locks left.
            api.MapPut("/SoftLocks", async (HttpContext context, Store store) =>
            {
                JsonArray ids;
                try
                {
                    using var reader = new StreamReader(context.Request.Body);
                    ids = JsonNode.Parse(await reader.ReadToEndAsync()) as JsonArray;
                }
                catch (System.Text.Json.JsonException)
                {
                    ids = null;
                }
                if (ids == null)
                {
                    return Store.Message(400, "A list of soft lock ids is required.");
                }
                lock (store.Sync)
                {
                    var session = Store.SessionOf(context);
                    var locks = SharedData.List(store, "SoftLocks");
                    // A lock that is gone (released, or renewed under a new id) or is not of this
                    // dealer's users may not be released from here: nothing is removed then.
                    var held = Dealers(store, session);
                    var refused = ids.FirstOrDefault(i => !held.Any(l => (int)l["Id"] == (int?)i));
                    if (refused != null)
                    {
                        return Store.Message(400, $"Soft lock {refused} is no longer held by a user of this dealer.");
                    }
                    foreach (var softLock in held.Where(l => ids.Any(i => (int?)i == (int)l["Id"])).ToList())
                    {
                        locks.Remove(locks.First(l => (int)l["Id"] == (int)softLock["Id"]));
                    }
                    return Store.Json(new JsonObject { ["AppraisalSoftLockList"] = Dealers(store, session) });
                }
            });
        }

        /// <summary>
        /// The lock of an appraisal that matches the filter (e.g. held by someone else), or null.
        /// </summary>
        public static JsonNode LockOf(Store store, JsonObject appraisal, Func<JsonNode, bool> filter)
        {
            Guid.TryParse((string)appraisal["Id"], out var guid);
            var dmsId = (int?)appraisal["ThirdPartyAppraisalId"] ?? 0;
            return SharedData.List(store, "SoftLocks").FirstOrDefault(l => Locks(l, guid, dmsId) && filter(l));
        }

        static (Guid, int) Key(JsonObject softLock)
        {
            Guid.TryParse((string)softLock?["VehicleAppraisalId"], out var guid);
            return (guid, (int?)softLock?["ThirdPartyAppraisalId"] ?? 0);
        }

        static bool Locks(JsonNode softLock, Guid guid, int dmsId) =>
            (guid != Guid.Empty && Guid.TryParse((string)softLock["VehicleAppraisalId"], out var g) && g == guid)
            || (dmsId != 0 && (int?)softLock["ThirdPartyAppraisalId"] == dmsId);

        static JsonArray Dealers(Store store, Session session) =>
            new JsonArray(SharedData.List(store, "SoftLocks")
                .Where(l => store.FindDealer((string)store.FindUserByEmail((string)l["UserName"])?["DealerId"]) == store.FindDealer(session.DealerId))
                .OrderByDescending(l => (DateTime)l["CreationTimestamp"]).Select(l => l.DeepClone()).ToArray());
    }
}
