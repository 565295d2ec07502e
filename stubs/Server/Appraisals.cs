// Stand-in for the appraisal backend: finding appraisals. The search list (search screen, recent and
// pending lists, QuickGo), one appraisal by its id or DMS id (with the soft-lock state for the
// asking user and device), the toolbar history by rego/VIN and by Redbook make and family. The
// appraisals (shared list Appraisals) are those of the signed-in user's dealer's companies.
using System.Text.Json.Nodes;

namespace VehicleAppraisal.Server
{
    public static class Appraisals
    {
        public const int StatusInProgress = 1;
        public const int StatusWon = 2;
        public const int StatusLost = 3;

        public static void Map(RouteGroupBuilder api)
        {
            Load(((IEndpointRouteBuilder)api).ServiceProvider.GetRequiredService<Store>());

            api.MapGet("/Appraisals", Search);
            api.MapGet("/Appraisals/{id}", (HttpContext context, string id, string deviceId, Store store) =>
            {
                lock (store.Sync)
                {
                    var appraisal = Find(store, Store.SessionOf(context), id);
                    return appraisal == null ? NotFound(id) : Store.Json(Reply(store, context, appraisal, deviceId));
                }
            });

            // Toolbar "appraisal history": every appraisal of the dealer on that rego or VIN.
            api.MapGet("/Appraisals/GetByRegoOrVin", (HttpContext context, string regoKey, string vinKey, Store store) => Rows(store, context, a =>
                (!string.IsNullOrWhiteSpace(regoKey) && Same((string)a["Vehicle"]?["RegoNumber"], regoKey))
                || (!string.IsNullOrWhiteSpace(vinKey) && Same((string)a["Vehicle"]?["Vin"], vinKey))));

            // Toolbar search: a Redbook make (matched to the vehicle make by name) and the family text.
            api.MapGet("/Appraisals/GetByMakeFamily", (HttpContext context, string makeId, string family, Store store) =>
            {
                lock (store.Sync)
                {
                    var make = (string)store.Lists["RedbookMakes"].FirstOrDefault(m => m["MakeId"].ToString() == makeId)?["MakeDescription"];
                    var makeIds = store.Lists["VehicleMakes"].Where(m => Same((string)m["Description"], make)).Select(m => (int)m["MakeId"]).ToList();
                    return Rows(store, context, a => makeIds.Contains((int?)a["Vehicle"]?["MakeId"] ?? 0)
                        && (string.IsNullOrWhiteSpace(family) || Same((string)a["Vehicle"]?["Family"], family)));
                }
            });
        }

        /// <summary>
        /// The search list. Text is matched against the rego, VIN and customer name as the include
        /// flags ask (all three when none is set); won and lost appraisals only when asked for.
        /// currentUserOnly keeps the user's own appraisals, notYetValueOnly the ones still waiting
        /// for a valuation. Without appraisalOnly, stored vehicles and customers that match and have
        /// no appraisal are listed too. Newest first, paged by start/limit.
        /// </summary>
        static IResult Search(HttpContext context, Store store, string searchString, string includeCustomerName, string includeVin, string includeRegoNumber,
            string includeWon, string includeLost, string appraisalOnly, string currentUserOnly, string notYetValueOnly, string start, string limit)
        {
            bool Flag(string value) => bool.TryParse(value, out var b) && b;
            var text = searchString?.Trim() ?? "";
            var byName = Flag(includeCustomerName);
            var byVin = Flag(includeVin);
            var byRego = Flag(includeRegoNumber);
            if (!byName && !byVin && !byRego)
            {
                byName = byVin = byRego = true;
            }
            bool Matches(JsonNode vehicle, JsonNode customer) => text.Length == 0
                || (byRego && Contains((string)vehicle?["RegoNumber"], text))
                || (byVin && Contains((string)vehicle?["Vin"], text))
                || (byName && Contains(CustomerName(customer), text));

            lock (store.Sync)
            {
                var session = Store.SessionOf(context);
                var user = session.User;
                var rows = InScope(store, session)
                    .Where(a => StatusOf(a) == StatusInProgress || (StatusOf(a) == StatusWon && Flag(includeWon)) || (StatusOf(a) == StatusLost && Flag(includeLost)))
                    .Where(a => !Flag(currentUserOnly) || Involves(a, user))
                    .Where(a => !Flag(notYetValueOnly) || (StatusOf(a) == StatusInProgress && string.IsNullOrEmpty((string)a["ValuedByUserName"]) && !((double?)a["MarketPrice1Value"] > 0)))
                    .Where(a => Matches(a["Vehicle"], a["OwnerCustomer"]))
                    .OrderByDescending(a => (DateTime?)a["CreationTimestamp"])
                    .Select(a => Row(store, a))
                    .ToList();

                if (!Flag(appraisalOnly) && text.Length > 0)
                {
                    // The dealer's vehicles and customers not taken by any appraisal.
                    var appraisals = SharedData.List(store, "Appraisals");
                    var vehicles = SharedData.List(store, "Vehicles").Where(v => (string)v["DealerId"] == session.DealerId && !appraisals.Any(a => (int?)a["VehicleId"] == (int)v["Id"])
                        && Matches(v, Customer(store, (int?)v["OwnerCustomerId"] ?? 0)) && (byRego || byVin)).ToList();
                    rows.AddRange(vehicles.Select(v => (JsonNode)new JsonObject
                    {
                        ["VehicleId"] = (int)v["Id"],
                        ["ThirdPartyVehicleId"] = (int?)v["ThirdPartyVehicleId"],
                        ["RegoNo"] = (string)v["RegoNumber"],
                        ["Vin"] = (string)v["Vin"],
                        ["VehicleDescription"] = (string)v["Description"],
                        ["OwnerCustomerId"] = (int?)v["OwnerCustomerId"],
                        ["CustomerName"] = CustomerName(Customer(store, (int?)v["OwnerCustomerId"] ?? 0)),
                    }));
                    if (byName)
                    {
                        rows.AddRange(SharedData.List(store, "Customers")
                            .Where(c => (string)c["DealerId"] == session.DealerId && !appraisals.Any(a => (int?)a["OwnerCustomerId"] == (int)c["Id"]) && !vehicles.Any(v => (int?)v["OwnerCustomerId"] == (int)c["Id"])
                                && Contains(CustomerName(c), text))
                            .Select(c => (JsonNode)new JsonObject
                            {
                                ["OwnerCustomerId"] = (int)c["Id"],
                                ["ThirdPartyCustomerId"] = (int?)c["ThirdPartyCustomerId"],
                                ["CustomerName"] = CustomerName(c),
                            }));
                    }
                }

                var skip = int.TryParse(start, out var s) ? Math.Max(s, 0) : 0;
                var take = int.TryParse(limit, out var l) && l > 0 ? l : 99;
                return Store.Json(new JsonArray(rows.Skip(skip).Take(take).ToArray()));
            }
        }

        static IResult Rows(Store store, HttpContext context, Func<JsonObject, bool> predicate)
        {
            lock (store.Sync)
            {
                return Store.Json(new JsonArray(InScope(store, Store.SessionOf(context)).Where(predicate)
                    .OrderByDescending(a => (DateTime?)a["CreationTimestamp"]).Select(a => Row(store, a)).ToArray()));
            }
        }

        #region Records

        /// <summary>
        /// Completes the seeded appraisals once per server: their vehicles and customers join the
        /// shared lists as the appraisal's dealer's, the vehicles get their pricing-guide picks,
        /// children get ids.
        /// </summary>
        static void Load(Store store)
        {
            lock (store.Sync)
            {
                var vehicles = SharedData.List(store, "Vehicles");
                var customers = SharedData.List(store, "Customers");
                foreach (var appraisal in SharedData.List(store, "Appraisals").Select(a => a.AsObject()))
                {
                    var dealerId = (string)store.Dealers.FirstOrDefault(d => store.DealerCompanyIds((string)d["DealerId"]).Contains(CompanyOf(store, appraisal)))?["DealerId"];
                    if (appraisal["OwnerCustomer"] is JsonObject customer)
                    {
                        customer["DealerId"] ??= dealerId;
                        appraisal["OwnerCustomerId"] = (int)customer["Id"];
                        if (Customer(store, (int)customer["Id"]) == null)
                        {
                            customers.Add(customer.DeepClone());
                        }
                    }
                    if (appraisal["Vehicle"] is JsonObject vehicle)
                    {
                        vehicle["DealerId"] ??= dealerId;
                        appraisal["VehicleId"] = (int)vehicle["Id"];
                        vehicle["OwnerCustomerId"] = (int?)appraisal["OwnerCustomerId"];
                        if (vehicle["VehicleModelPricingMappings"] == null)
                        {
                            vehicle["VehicleModelPricingMappings"] = Pricing.GuessMappings(store, vehicle);
                            var below = vehicle["VehicleModelPricingMappings"].AsArray().Select(m => (double?)m["BelowPrice"]).FirstOrDefault();
                            if (below > 0)
                            {
                                // The guide price is the base value; the seeded values follow it.
                                var shift = below.Value - ((double?)appraisal["BaseValue"] ?? below.Value);
                                appraisal["BaseValue"] = below;
                                foreach (var key in new[] { "AppraisalValue", "MarketPrice1Value" }.Where(k => appraisal[k] != null))
                                {
                                    appraisal[key] = (double)appraisal[key] + shift;
                                }
                            }
                            Pricing.NumberMappings(vehicles.Append(vehicle));
                        }
                        if (Vehicle(store, (int)vehicle["Id"]) == null)
                        {
                            vehicles.Add(vehicle.DeepClone());
                        }
                    }
                    appraisal["AppraisedByUserName"] ??= (string)appraisal["CreationUserName"];
                    appraisal["VehicleAppraisalInsightStatusId"] ??= (int?)appraisal["AppraisalStatusId"] ?? StatusInProgress;
                    Submission.Own(store, appraisal, null);
                }
            }
        }

        /// <summary>Appraisals of the companies of the session user's dealer.</summary>
        public static IEnumerable<JsonObject> InScope(Store store, Session session)
        {
            var companies = store.DealerCompanyIds(session.DealerId);
            return SharedData.List(store, "Appraisals").Select(a => a.AsObject()).Where(a => companies.Contains(CompanyOf(store, a)));
        }

        /// <summary>An appraisal of the session's dealer by its GUID id, or by its DMS (third-party) id.</summary>
        public static JsonObject Find(Store store, Session session, string id)
        {
            if (Guid.TryParse(id, out var guid))
            {
                return InScope(store, session).FirstOrDefault(a => Guid.TryParse((string)a["Id"], out var g) && g == guid);
            }
            return int.TryParse(id, out var number) && number > 0
                ? InScope(store, session).FirstOrDefault(a => (int?)a["ThirdPartyAppraisalId"] == number)
                : null;
        }

        public static IResult NotFound(string id) => Store.Message(404, $"Appraisal {id} was not found.");

        public static int CompanyOf(Store store, JsonObject appraisal)
        {
            var locationId = (int?)appraisal["LocationId"] ?? 0;
            return (int?)store.Lists["Locations"].FirstOrDefault(l => (int)l["Id"] == locationId)?["CompanyId"] ?? 0;
        }

        public static int StatusOf(JsonObject appraisal) => (int?)appraisal["AppraisalStatusId"] ?? StatusInProgress;

        /// <summary>The user created, appraised, sold, valued or is assigned to the appraisal.</summary>
        static bool Involves(JsonObject appraisal, JsonObject user)
        {
            bool Is(JsonNode name) => name != null && (Same((string)name, (string)user["Username"]) || Same((string)name, (string)user["Email"]));
            return Is(appraisal["CreationUserName"]) || Is(appraisal["AppraisedByUserName"]) || Is(appraisal["Salesperson"]) || Is(appraisal["ValuedByUserName"])
                || (appraisal["VehicleAppraisalAppraisers"] as JsonArray)?.Any(x => Is(x?["AppraiserUserName"])) == true
                || (appraisal["VehicleAppraisalValuers"] as JsonArray)?.Any(x => Is(x?["ValuerUserName"])) == true;
        }

        public static JsonObject Vehicle(Store store, int id) =>
            SharedData.List(store, "Vehicles").FirstOrDefault(v => (int?)v["Id"] == id)?.AsObject();

        public static JsonObject Customer(Store store, int id) =>
            id > 0 ? SharedData.List(store, "Customers").FirstOrDefault(c => (int?)c["Id"] == id)?.AsObject() : null;

        public static string CustomerName(JsonNode customer) =>
            customer == null ? null
            : !string.IsNullOrWhiteSpace((string)customer["CustomerName"]) ? (string)customer["CustomerName"]
            : $"{customer["FirstName"]} {customer["Surname"]}".Trim();

        public static JsonObject FindUser(Store store, string userName) =>
            string.IsNullOrEmpty(userName) ? null : store.FindUserByEmail(userName);

        /// <summary>The search-list row of an appraisal.</summary>
        static JsonNode Row(Store store, JsonObject a) => new JsonObject
        {
            ["VehicleAppraisalId"] = (string)a["Id"],
            ["VehicleId"] = (int?)a["VehicleId"],
            ["ThirdPartyAppraisalId"] = (int?)a["ThirdPartyAppraisalId"],
            ["ThirdPartyVehicleId"] = (int?)a["ThirdPartyVehicleId"],
            ["RegoNo"] = (string)a["Vehicle"]?["RegoNumber"],
            ["Vin"] = (string)a["Vehicle"]?["Vin"],
            ["VehicleDescription"] = (string)a["Vehicle"]?["Description"],
            ["LocationId"] = (int?)a["LocationId"],
            ["LocationName"] = (string)store.Lists["Locations"].FirstOrDefault(l => (int)l["Id"] == ((int?)a["LocationId"] ?? 0))?["LocationName"],
            ["AppraisedByUserName"] = (string)a["AppraisedByUserName"],
            ["OwnerCustomerId"] = (int?)a["OwnerCustomerId"],
            ["ThirdPartyCustomerId"] = (int?)a["ThirdPartyOwnerCustomerId"],
            ["CustomerName"] = CustomerName(a["OwnerCustomer"]),
            ["AppraisalStatusId"] = StatusOf(a),
            ["AppraisalCreationTimestamp"] = a["CreationTimestamp"]?.DeepClone(),
            ["MarketPrice1Value"] = (double?)a["MarketPrice1Value"],
        };

        /// <summary>
        /// The appraisal as the app reads it: the current vehicle and customer, the salesperson's
        /// name and phone from their user record, file URLs on the asking host, IsLocked when
        /// another user (or the same user on another device) holds its soft lock, and for a
        /// supplier only the supplier's own offer.
        /// </summary>
        public static JsonObject Reply(Store store, HttpContext context, JsonObject appraisal, string deviceId)
        {
            var session = Store.SessionOf(context);
            var reply = appraisal.DeepClone().AsObject();
            reply["Vehicle"] = Vehicle(store, (int?)appraisal["VehicleId"] ?? 0)?.DeepClone() ?? reply["Vehicle"]?.DeepClone();
            reply["OwnerCustomer"] = Customer(store, (int?)appraisal["OwnerCustomerId"] ?? 0)?.DeepClone() ?? reply["OwnerCustomer"]?.DeepClone();
            var salesperson = FindUser(store, (string)appraisal["Salesperson"]);
            reply["SalespersonName"] = (string)salesperson?["Fullname"] ?? (string)appraisal["SalespersonName"];
            reply["SalespersonPhone"] = (string)salesperson?["PhoneNumber"] ?? (string)appraisal["SalespersonPhone"];

            var host = $"{context.Request.Scheme}://{context.Request.Host}";
            foreach (var image in (reply["VehicleAppraisalImages"] as JsonArray ?? new JsonArray()).Concat(ConditionImages(reply)))
            {
                if (((string)image["Uri"])?.StartsWith("/") == true)
                {
                    image["Uri"] = host + (string)image["Uri"];
                }
            }

            var lockedBy = SoftLocks.LockOf(store, appraisal, l => !Same((string)l["UserName"], (string)session.User["Username"])
                || (deviceId != null && (string)l["DeviceId"] != deviceId));
            reply["IsLocked"] = lockedBy != null;
            reply["LockedByFullName"] = (string)lockedBy?["UserFullName"];

            if (SupplierOffers.IsSupplierOnly(session.User) && reply["VehicleAppraisalSuppliers"] is JsonArray offers)
            {
                reply["VehicleAppraisalSuppliers"] = new JsonArray(offers.Where(o => Same((string)o["SupplierUserName"], (string)session.User["Email"])).Select(o => o.DeepClone()).ToArray());
            }
            return reply;
        }

        /// <summary>The images of all exterior and interior conditions of an appraisal.</summary>
        public static IEnumerable<JsonNode> ConditionImages(JsonObject appraisal) =>
            (appraisal["VehicleAppraisalExteriorConditions"] as JsonArray ?? new JsonArray()).SelectMany(c => c["VehicleAppraisalExteriorConditionImages"] as JsonArray ?? new JsonArray())
                .Concat((appraisal["VehicleAppraisalInteriorConditions"] as JsonArray ?? new JsonArray()).SelectMany(c => c["VehicleAppraisalInteriorConditionImages"] as JsonArray ?? new JsonArray()));

        #endregion

        public static bool Same(string a, string b) =>
            a != null && b != null && string.Equals(a.Replace(" ", ""), b.Replace(" ", ""), StringComparison.OrdinalIgnoreCase);

        static bool Contains(string value, string text) =>
            value != null && value.Replace(" ", "").Contains(text.Replace(" ", ""), StringComparison.OrdinalIgnoreCase);
    }
}
