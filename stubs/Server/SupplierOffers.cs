// Stand-in for the appraisal backend: supplier offers, one per notified supplier of an appraisal
// (kept in the appraisal's VehicleAppraisalSuppliers). A supplier lists the in-progress appraisals
// it was notified of: new ones, or those it already answered ("following"); it answers with a
// review status and a price. Valuers list the dealer's appraisals with offers the same way, one
// row per appraisal (its owner named as in the search rows), and an appraisal's offers, and move them on.
using System.Text.Json.Nodes;

namespace VehicleAppraisal.Server
{
    public static class SupplierOffers
    {
        const int NotificationActive = 1;
        const int ReviewedOffer = 2;
        const int AvailableForBidding = 10;

        public static void Map(RouteGroupBuilder api)
        {
            api.MapGet("/SupplierOffers", (HttpContext context, string isFollowing, string start, string limit, Store store) =>
            {
                lock (store.Sync)
                {
                    var session = Store.SessionOf(context);
                    var following = bool.TryParse(isFollowing, out var f) && f;
                    var valuer = session.User["Roles"] is JsonArray roles && roles.Any(r => (string)r == "Valuer");
                    var offers = Appraisals.InScope(store, session)
                        .Where(a => Appraisals.StatusOf(a) == Appraisals.StatusInProgress)
                        .OrderByDescending(a => (DateTime?)a["CreationTimestamp"])
                        .SelectMany(a => (a["VehicleAppraisalSuppliers"] as JsonArray ?? new JsonArray()).Select(o => (Appraisal: a, Offer: o)))
                        .Where(x => (valuer || Appraisals.Same((string)x.Offer["SupplierUserName"], (string)session.User["Email"])) && (int?)x.Offer["StatusId"] == NotificationActive)
                        .Where(x => following == IsAnswered(x.Offer))
                        .GroupBy(x => x.Appraisal).Select(g => g.First())
                        .Select(x =>
                        {
                            var offer = x.Offer.DeepClone().AsObject();
                            var appraisal = Appraisals.Reply(store, context, x.Appraisal, null);
                            // The list rows name the owner as the search rows do, a person too.
                            if (appraisal["OwnerCustomer"] is JsonObject owner)
                            {
                                owner["CustomerName"] = Appraisals.CustomerName(owner);
                            }
                            offer["VehicleAppraisal"] = appraisal;
                            return (JsonNode)offer;
                        });
                    var skip = int.TryParse(start, out var s) ? Math.Max(s, 0) : 0;
                    var take = int.TryParse(limit, out var l) && l > 0 ? l : 99;
                    return Store.Json(new JsonArray(offers.Skip(skip).Take(take).ToArray()));
                }
            });

            api.MapGet("/Appraisals/{id}/SupplierOffers", (HttpContext context, string id, Store store) =>
            {
                lock (store.Sync)
                {
                    var appraisal = Appraisals.Find(store, Store.SessionOf(context), id);
                    return appraisal == null
                        ? Appraisals.NotFound(id)
                        : Store.Json(Appraisals.Reply(store, context, appraisal, null)["VehicleAppraisalSuppliers"]?.DeepClone() ?? new JsonArray());
                }
            });

            // A supplier answers its own offer (reviewed: pending, offer with a price, pass); a
            // valuer moves any offer of the dealer on (outbid ... accepted, available for bidding).
            api.MapPut("/SupplierOffers/{id:int}", async (HttpContext context, int id, Store store) =>
            {
                var body = await Store.ReadJson(context.Request);
                lock (store.Sync)
                {
                    var user = Store.SessionOf(context).User;
                    var offer = Appraisals.InScope(store, Store.SessionOf(context))
                        .SelectMany(a => a["VehicleAppraisalSuppliers"] as JsonArray ?? new JsonArray())
                        .FirstOrDefault(o => (int?)o["Id"] == id)?.AsObject();
                    if (offer == null)
                    {
                        return Store.Message(404, $"Supplier offer {id} was not found.");
                    }
                    var status = (int?)body?["VehicleAppraisalStatusId"] ?? 0;
                    var price = (double?)body?["MarketPrice1Value"];
                    if (IsSupplierOnly(user))
                    {
                        if (!Appraisals.Same((string)offer["SupplierUserName"], (string)user["Email"]))
                        {
                            return Store.Message(403, "This offer belongs to another supplier.");
                        }
                        if (status < 1 || status > 3)
                        {
                            return Store.Message(400, $"Offer status {status} cannot be set by a supplier.");
                        }
                    }
                    else if (status < 1 || status > AvailableForBidding)
                    {
                        return Store.Message(400, $"Offer status {status} is not valid.");
                    }
                    if (status == ReviewedOffer && !(price > 0))
                    {
                        return Store.Message(400, "An offer needs a price.");
                    }

                    offer["VehicleAppraisalStatusId"] = status;
                    offer["MarketPrice1Value"] = price;
                    offer["Note"] = (string)body["Note"];
                    if (!IsSupplierOnly(user) && (int?)body["StatusId"] is int notification)
                    {
                        offer["StatusId"] = notification;
                    }
                    return Store.Json(offer.DeepClone());
                }
            });
        }

        /// <summary>The supplier has reviewed the appraisal (statuses 1 to 9).</summary>
        static bool IsAnswered(JsonNode offer) => (int?)offer["VehicleAppraisalStatusId"] is int s && s >= 1 && s < AvailableForBidding;

        public static bool IsSupplierOnly(JsonObject user) =>
            user["Roles"] is JsonArray roles && roles.Any(r => (string)r == "Supplier") && !roles.Any(r => (string)r == "Valuer" || (string)r == "Administrator");
    }
}
