// Stand-in for the appraisal backend: saving appraisals. A new appraisal needs a location of the
// user's dealer and a stored vehicle; it gets a GUID id and the creating user, and its children
// (conditions, tyres, inclusions, options, supplier notifications, appraisers, valuers) get ids.
// An update replaces the record (keeping its images and its supplier offers) and takes the status
// the app sends as the appraisal status. The valuer check refuses an appraisal valued by another.
using System.Text.Json.Nodes;

namespace VehicleAppraisal.Server
{
    public static class Submission
    {
        /// <summary>Child lists of an appraisal that carry their own int Id.</summary>
        static readonly string[] ChildLists =
        {
            "VehicleAppraisalExteriorConditions", "VehicleAppraisalInteriorConditions", "VehicleAppraisalTyreConditions", "VehicleAppraisalInclusions",
            "VehicleAppraisalOptions", "VehicleAppraisalSuppliers", "VehicleAppraisalAppraisers", "VehicleAppraisalValuers",
        };

        /// <summary>Fields the app sends but the server works out.</summary>
        static readonly string[] ServerFields = { "Id", "CreationUserName", "CreationTimestamp", "LastUpdateTimestamp", "IsLocked", "LockedByFullName", "WarningMessage", "VehicleAppraisalImages" };

        public static void Map(RouteGroupBuilder api)
        {
            api.MapPost("/Appraisals", async (HttpContext context, Store store) =>
            {
                var body = await Store.ReadJson(context.Request);
                lock (store.Sync)
                {
                    var session = Store.SessionOf(context);
                    var error = Check(store, session, body);
                    if (error != null)
                    {
                        return error;
                    }

                    var appraisal = new JsonObject
                    {
                        ["Id"] = Guid.NewGuid().ToString(),
                        ["CreationUserName"] = (string)session.User["Username"],
                        ["CreationTimestamp"] = DateTime.Now,
                    };
                    Copy(body, appraisal);
                    // The app takes the location from the picked DMS vehicle (its DMS location id):
                    // it is kept as the location that DMS id names.
                    var dmsLocation = store.Lists["Locations"].FirstOrDefault(l => (int?)l["DmsLocationId"] == (int?)appraisal["LocationId"]);
                    if (dmsLocation != null && !store.Lists["Locations"].Any(l => (int?)l["Id"] == (int?)appraisal["LocationId"]))
                        appraisal["LocationId"] = (int)dmsLocation["Id"];
                    appraisal["AppraisalStatusId"] = (int?)body["AppraisalStatusId"] ?? (int?)body["VehicleAppraisalInsightStatusId"] ?? Appraisals.StatusInProgress;
                    appraisal["LastUpdateTimestamp"] = DateTime.Now;
                    Own(store, appraisal, null);
                    SharedData.List(store, "Appraisals").Add(appraisal);
                    Notify(store, appraisal);
                    return Store.Json(Appraisals.Reply(store, context, appraisal, null));
                }
            });

            api.MapPut("/Appraisals/{id}", async (HttpContext context, string id, Store store) =>
            {
                var body = await Store.ReadJson(context.Request);
                lock (store.Sync)
                {
                    var session = Store.SessionOf(context);
                    var appraisal = Appraisals.Find(store, session, id);
                    if (appraisal == null)
                    {
                        return Appraisals.NotFound(id);
                    }
                    var error = Check(store, session, body);
                    if (error != null)
                    {
                        return error;
                    }

                    var old = appraisal.DeepClone().AsObject();
                    foreach (var name in appraisal.Select(p => p.Key).Where(k => !ServerFields.Contains(k)).ToList())
                    {
                        appraisal.Remove(name);
                    }
                    Copy(body, appraisal);
                    appraisal["AppraisalStatusId"] = (int?)body["AppraisalStatusId"] ?? (int?)body["VehicleAppraisalInsightStatusId"] ?? (int?)old["AppraisalStatusId"];
                    foreach (var key in new[] { "ThirdPartyAppraisalId", "ThirdPartyVehicleId", "ThirdPartyOwnerCustomerId" })
                    {
                        appraisal[key] ??= old[key]?.DeepClone();
                    }
                    appraisal["LastUpdateTimestamp"] = DateTime.Now;
                    Own(store, appraisal, old);
                    Notify(store, appraisal);
                    return Store.Json(Appraisals.Reply(store, context, appraisal, null));
                }
            });

            // A valuer entering the first offer: refused when another valuer has valued it already.
            api.MapGet("/Appraisals/ValidateAppraisalValuer/{id}", (HttpContext context, string id, Store store) =>
            {
                lock (store.Sync)
                {
                    var user = Store.SessionOf(context).User;
                    var appraisal = Appraisals.Find(store, Store.SessionOf(context), id);
                    if (appraisal == null)
                    {
                        return Appraisals.NotFound(id);
                    }
                    var valuer = (string)appraisal["ValuedByUserName"];
                    if (!string.IsNullOrEmpty(valuer) && !Appraisals.Same(valuer, (string)user["Username"]))
                    {
                        return Store.Message(400, $"This appraisal has already been valued by {(string)Appraisals.FindUser(store, valuer)?["Fullname"] ?? valuer}.");
                    }
                    return Results.Text("true", "application/json");
                }
            });
        }

        /// <summary>The location must be one of the user's dealer's, the vehicle and owner must be stored.</summary>
        static IResult Check(Store store, Session session, JsonObject body)
        {
            if (body == null)
            {
                return Store.Message(400, "The appraisal is missing.");
            }
            var locationId = (int?)body["LocationId"] ?? 0;
            // A vehicle picked from the DMS gives the appraisal the DMS's number of the location.
            var location = store.Lists["Locations"].FirstOrDefault(l => (int)l["Id"] == locationId || (int?)l["DmsLocationId"] == locationId);
            if (location == null || !store.DealerCompanyIds(session.DealerId).Contains((int)location["CompanyId"]))
            {
                return Store.ModelState(("model.LocationId", $"Location {locationId} is not a location of your dealer."));
            }
            var vehicleId = (int?)body["VehicleId"] ?? 0;
            if (Appraisals.Vehicle(store, vehicleId) == null)
            {
                return Store.Message(400, $"Vehicle {vehicleId} was not found.");
            }
            var customerId = (int?)body["OwnerCustomerId"] ?? 0;
            if (customerId > 0 && Appraisals.Customer(store, customerId) == null)
            {
                return Store.Message(400, $"Customer {customerId} was not found.");
            }
            return null;
        }

        static void Copy(JsonObject body, JsonObject appraisal)
        {
            foreach (var property in body.Where(p => !ServerFields.Contains(p.Key) && p.Key != "Vehicle" && p.Key != "OwnerCustomer" && p.Key != "AppraisalStatusId"))
            {
                appraisal[property.Key] = property.Value?.DeepClone();
            }
        }

        /// <summary>
        /// Ties the children to the appraisal and gives new ones ids. Conditions that keep their id
        /// keep their images; on an update without a supplier list the stored offers stay, and
        /// offers keep their id, price and status by supplier. The vehicle and owner copies are
        /// refreshed from the shared lists.
        /// </summary>
        public static void Own(Store store, JsonObject appraisal, JsonObject old)
        {
            var id = (string)appraisal["Id"];
            if (old != null && appraisal["VehicleAppraisalSuppliers"] == null)
            {
                appraisal["VehicleAppraisalSuppliers"] = old["VehicleAppraisalSuppliers"]?.DeepClone();
            }
            foreach (var listName in ChildLists)
            {
                if (appraisal[listName] is not JsonArray list)
                {
                    continue;
                }
                var before = (old?[listName] as JsonArray)?.Select(c => c.AsObject()).ToList() ?? new List<JsonObject>();
                foreach (var child in list.Select(c => c.AsObject()))
                {
                    child["VehicleAppraisalId"] = id;
                    var previous = listName == "VehicleAppraisalSuppliers"
                        ? before.FirstOrDefault(o => Appraisals.Same((string)o["SupplierUserName"], (string)child["SupplierUserName"]))
                        : before.FirstOrDefault(o => (int?)o["Id"] == ((int?)child["Id"] ?? 0));
                    if (previous != null)
                    {
                        child["Id"] = (int)previous["Id"];
                    }
                    else if (!((int?)child["Id"] > 0))
                    {
                        child["Id"] = NextChildId(store, appraisal);
                    }
                    foreach (var images in new[] { "VehicleAppraisalExteriorConditionImages", "VehicleAppraisalInteriorConditionImages" })
                    {
                        if (child.ContainsKey(images) || previous?[images] != null)
                        {
                            child[images] = previous?[images]?.DeepClone() ?? new JsonArray();
                        }
                    }
                    if (listName == "VehicleAppraisalSuppliers")
                    {
                        var supplier = Appraisals.FindUser(store, (string)child["SupplierUserName"]);
                        child["SupplierFullName"] = (string)supplier?["Fullname"] ?? (string)child["SupplierFullName"];
                        child["StatusId"] = (int?)child["StatusId"] ?? 1;
                        child["VehicleAppraisalStatusId"] = (int?)child["VehicleAppraisalStatusId"] ?? (int?)previous?["VehicleAppraisalStatusId"] ?? 0;
                        child["MarketPrice1Value"] = child["MarketPrice1Value"]?.DeepClone() ?? previous?["MarketPrice1Value"]?.DeepClone();
                        child["Note"] = child["Note"]?.DeepClone() ?? previous?["Note"]?.DeepClone();
                        child.Remove("VehicleAppraisal");
                    }
                }
            }

            var vehicle = Appraisals.Vehicle(store, (int?)appraisal["VehicleId"] ?? 0);
            if (vehicle != null)
            {
                appraisal["Vehicle"] = vehicle.DeepClone();
            }
            var customer = Appraisals.Customer(store, (int?)appraisal["OwnerCustomerId"] ?? 0);
            if (customer != null)
            {
                appraisal["OwnerCustomer"] = customer.DeepClone();
            }
        }

        /// <summary>One more than the highest child id of every appraisal (and of this one).</summary>
        static int NextChildId(Store store, JsonObject appraisal) =>
            SharedData.List(store, "Appraisals").Select(a => a.AsObject()).Append(appraisal)
                .SelectMany(a => ChildLists.SelectMany(l => a[l] as JsonArray ?? new JsonArray()))
                .Select(c => (int?)c?["Id"] ?? 0).DefaultIfEmpty(0).Max() + 1;

        /// <summary>The e-mails a saved appraisal would send, written to the console.</summary>
        static void Notify(Store store, JsonObject appraisal)
        {
            if ((bool?)appraisal["IsMailNotify"] != true)
            {
                return;
            }
            var to = (appraisal["VehicleAppraisalValuers"] as JsonArray ?? new JsonArray()).Where(v => (int?)v["StatusId"] == 1).Select(v => (string)v["ValuerUserName"])
                .Concat((appraisal["VehicleAppraisalAppraisers"] as JsonArray ?? new JsonArray()).Where(a => (int?)a["StatusId"] == 1).Select(a => (string)a["AppraiserUserName"]))
                .Concat((appraisal["VehicleAppraisalSuppliers"] as JsonArray ?? new JsonArray()).Where(s => (int?)s["StatusId"] == 1).Select(s => (string)s["SupplierUserName"]))
                .Where(e => e != null).Distinct().ToList();
            if (to.Count > 0)
            {
                Console.WriteLine($"[server] appraisal {appraisal["Id"]} ({appraisal["Vehicle"]?["RegoNumber"]}) notified: {string.Join(", ", to)}");
            }
        }
    }
}
