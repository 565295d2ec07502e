// Stand-in for the appraisal backend: dealer verification (before login) and the dealer access
// check made after login, against the seeded dealers.
using System.Text.Json.Nodes;

namespace VehicleAppraisal.Server
{
    public static class Dealer
    {
        public static void Map(RouteGroupBuilder api)
        {
            api.MapPost("/DealerConfiguration", Verify).AllowAnonymous();
            api.MapGet("/DealerApplicationConfiguration/VerifyDealerAccess", VerifyDealerAccess);
        }

        /// <summary>A known dealer id answers with the dealer's service domain; any other fails on DealerId.</summary>
        static async Task<IResult> Verify(HttpRequest request, Store store)
        {
            var dealerId = (string)(await Store.ReadJson(request))?["DealerId"];
            if (string.IsNullOrWhiteSpace(dealerId))
            {
                return Store.ModelState(("DealerId", "The DealerId field is required."));
            }

            lock (store.Sync)
            {
                var dealer = store.FindDealer(dealerId);
                if (dealer == null)
                {
                    return Store.ModelState(("DealerId", $"Dealer ID {dealerId.Trim()} is not registered."));
                }
                return Store.Json(new JsonObject
                {
                    ["DealerId"] = (string)dealer["DealerId"],
                    ["DealerName"] = (string)dealer["Name"],
                    ["ServiceDomain"] = (string)dealer["ServiceDomain"],
                });
            }
        }

        /// <summary>Bare true/false: the signed-in user belongs to that dealer and the dealer has app access.</summary>
        static IResult VerifyDealerAccess(HttpContext context, string dealerId, Store store)
        {
            lock (store.Sync)
            {
                var session = Store.SessionOf(context);
                var dealer = store.FindDealer(dealerId);
                var allowed = dealer != null && dealer == store.FindDealer(session.DealerId) && (bool?)dealer["AppAccess"] == true;
                return Results.Text(allowed ? "true" : "false", "application/json");
            }
        }
    }
}
