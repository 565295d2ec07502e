// Stand-in for the appraisal backend: insights and report schedules. Insight rows, report content
// and filter values are counted from the shared Appraisals of the user's dealer for the dates,
// statuses, locations, make/family and team members asked for; sent insight e-mails are recorded
// (SentInsightReports); report schedules are the company's rows of the seed key ReportSchedules,
// created and replaced by the app.
using System.Text.Json.Nodes;

namespace VehicleAppraisal.Server
{
    public static class Insights
    {
        /// <summary>Insight statuses (InsightStatus in the app): open/in progress, won, lost.</summary>
        public const int StatusOpen = 1;
        public const int StatusWon = 2;
        public const int StatusLost = 3;

        /// <summary>InsightType "my appraisals": only the signed-in user's.</summary>
        const int MyAppraisalsType = 2;
        /// <summary>Report type of the reconditioning report (estimated vs actual cost); any other is the price report.</summary>
        const int ReconditioningReport = 2;

        public static void Map(RouteGroupBuilder api)
        {
            api.MapPost("/VehicleAppraisalInsight/Insights", async (HttpContext context, Store store) =>
            {
                var request = await Store.ReadJson(context.Request);
                lock (store.Sync)
                {
                    var error = CheckDates(request);
                    return error ?? Store.Json(new JsonArray(Matching(store, Store.SessionOf(context), request).Select(a => (JsonNode)Row(store, a)).ToArray()));
                }
            });

            api.MapPost("/VehicleAppraisalInsight/SendInsights", async (HttpContext context, Store store) =>
            {
                var request = await Store.ReadJson(context.Request);
                lock (store.Sync)
                {
                    var error = CheckDates(request);
                    if (error != null)
                    {
                        return error;
                    }
                    var user = Store.SessionOf(context).User;
                    var sent = SharedData.List(store, "SentInsightReports");
                    var count = Matching(store, Store.SessionOf(context), request).Count();
                    sent.Add(new JsonObject
                    {
                        ["Id"] = SharedData.NextId(sent),
                        ["UserName"] = (string)user["Username"],
                        ["Email"] = (string)user["Email"],
                        ["SentTimestamp"] = DateTime.Now,
                        ["Request"] = request.DeepClone(),
                        ["InsightCount"] = count,
                    });
                    Console.WriteLine($"[server] insights report ({count} appraisals) e-mailed to {user["Email"]}");
                    return Results.Ok();
                }
            });

            api.MapPost("/VehicleAppraisalInsight/GetReportContent", async (HttpContext context, Store store) =>
            {
                var request = await Store.ReadJson(context.Request);
                lock (store.Sync)
                {
                    var error = CheckDates(request);
                    if (error != null)
                    {
                        return error;
                    }
                    var session = Store.SessionOf(context);
                    var statusId = (int?)request["StatusId"] ?? 0;
                    var mine = (int?)request["InsightTypeId"] == MyAppraisalsType;
                    var reconditioning = (int?)request["ReportTypeId"] == ReconditioningReport;
                    var rows = InRange(store, session, request)
                        .Where(a => statusId <= 0 || StatusOf(a) == statusId)
                        .Where(a => !mine || IsUsers(a, (string)session.User["Username"]))
                        .Select(a => (JsonNode)new JsonObject
                        {
                            ["Vin"] = (string)a["Vehicle"]?["Vin"],
                            ["EstimationPrice"] = reconditioning ? Number(a["EstimatedConditioningCost"]) : Number(a["AppraisalValue"] ?? a["BaseValue"]),
                            ["ActualPrice"] = reconditioning ? Number(a["ActualConditioningCost"]) : Number(a["MarketPrice1Value"]),
                        });
                    return Store.Json(new JsonArray(rows.ToArray()));
                }
            });

            // Make/family pairs of the dealer's appraised vehicles (MakeId = the DMS make).
            api.MapGet("/VehicleAppraisalInsight/GetFilterData", (HttpContext context, Store store) => Reference.Reply(store, () =>
            {
                var companies = store.DealerCompanyIds(Store.SessionOf(context).DealerId);
                var options = SharedData.List(store, "Appraisals").Where(a => companies.Contains(CompanyOf(store, a)) && a["Vehicle"]?["MakeId"] != null)
                    .Select(a => (MakeId: (int)a["Vehicle"]["MakeId"], Family: (string)a["Vehicle"]["Family"]))
                    .Distinct().OrderBy(o => MakeName(store, o.MakeId)).ThenBy(o => o.Family)
                    .Select(o => (JsonNode)new JsonObject
                    {
                        ["MakeId"] = o.MakeId,
                        ["Make"] = MakeName(store, o.MakeId),
                        ["Family"] = o.Family,
                        ["Filter"] = $"{MakeName(store, o.MakeId)} {o.Family}".Trim(),
                    });
                return new JsonArray(options.ToArray());
            }));

            api.MapGet("/VehicleAppraisalInsight/Schedules", (HttpContext context, Store store) => Reference.Reply(store, () =>
            {
                var companyId = store.UserCompanyId(Store.SessionOf(context).User);
                return new JsonArray(SharedData.List(store, "ReportSchedules").Where(s => (int)s["CompanyId"] == companyId)
                    .Select(s => { var copy = s.DeepClone().AsObject(); copy.Remove("CompanyId"); return (JsonNode)copy; }).ToArray());
            }));

            // A new schedule gets the next id and the user's company; an edit replaces the company's schedule.
            api.MapPost("/VehicleAppraisalInsight/Schedules", async (HttpContext context, Store store) => SaveSchedule(context, store, await Store.ReadJson(context.Request), null));
            api.MapPut("/VehicleAppraisalInsight/Schedules/{id:int}", async (HttpContext context, int id, Store store) => SaveSchedule(context, store, await Store.ReadJson(context.Request), id));
        }

        static IResult SaveSchedule(HttpContext context, Store store, JsonObject request, int? id)
        {
            lock (store.Sync)
            {
                var type = (int?)request?["ScheduleType"];
                if (type == null || type < 0 || type > 3)
                {
                    return Store.Message(400, "ScheduleType must be Daily, Weekly, Monthly or Immediately.");
                }
                var days = (request["DaysOfMonth"] as JsonArray)?.Select(d => (int)d).ToList() ?? new List<int>();
                if (days.Any(d => d < 1 || d > 31) || (type == 2 && days.Count == 0))
                {
                    return Store.Message(400, "A monthly schedule needs days of the month between 1 and 31.");
                }
                var statuses = (request["VehicleAppraisalInsightStatuses"] as JsonArray)?.Select(d => (int)d).ToList() ?? new List<int>();
                if (statuses.Any(st => st < StatusOpen || st > StatusLost))
                {
                    return Store.Message(400, "Unknown insight status.");
                }
                var schedules = SharedData.List(store, "ReportSchedules");
                var companyId = store.UserCompanyId(Store.SessionOf(context).User);
                var schedule = request.DeepClone().AsObject();
                schedule["CompanyId"] = companyId;
                if (id == null)
                {
                    schedule["Id"] = SharedData.NextId(schedules);
                    schedules.Add(schedule);
                }
                else
                {
                    var index = schedules.IndexOf(schedules.FirstOrDefault(s => (int)s["Id"] == id && (int)s["CompanyId"] == companyId));
                    if (index < 0)
                    {
                        return Store.Message(404, $"Report schedule {id} was not found.");
                    }
                    schedule["Id"] = id;
                    schedules[index] = schedule;
                }
                var reply = schedule.DeepClone().AsObject();
                reply.Remove("CompanyId");
                return Store.Json(reply);
            }
        }

        #region Appraisal facts

        /// <summary>The insight status of an appraisal: its insight status, else its appraisal status, else open.</summary>
        public static int StatusOf(JsonNode appraisal) =>
            (int?)appraisal["VehicleAppraisalInsightStatusId"] ?? (int?)appraisal["AppraisalStatusId"] ?? StatusOpen;

        /// <summary>The company of the appraisal's location (0 when unknown).</summary>
        public static int CompanyOf(Store store, JsonNode appraisal)
        {
            var locationId = (int?)appraisal["LocationId"] ?? 0;
            return (int?)store.Lists["Locations"].FirstOrDefault(l => (int)l["Id"] == locationId)?["CompanyId"] ?? 0;
        }

        /// <summary>When the appraisal was made: its creation time stamp (the search row's name or the record's).</summary>
        public static DateTime? CreatedOf(JsonNode appraisal) =>
            Date(appraisal["AppraisalCreationTimestamp"] ?? appraisal["CreationTimestamp"]);

        static DateTime? Date(JsonNode node) => node != null && DateTime.TryParse(node.ToString(), out var date) ? date : (DateTime?)null;

        static double Number(JsonNode node) => node == null ? 0 : double.Parse(node.ToString(), System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>The user appraised, valued, sold or created the appraisal.</summary>
        static bool IsUsers(JsonNode appraisal, string userName) =>
            new[] { "CreationUserName", "AppraisedByUserName", "ValuedByUserName", "Salesperson" }.Any(f => Same((string)appraisal[f], userName))
            || Names(appraisal, "VehicleAppraisalAppraisers", "AppraiserUserName").Concat(Names(appraisal, "VehicleAppraisalValuers", "ValuerUserName")).Any(n => Same(n, userName));

        static IEnumerable<string> Names(JsonNode appraisal, string list, string field) =>
            (appraisal[list] as JsonArray)?.Where(i => i != null && ((int?)i["StatusId"] ?? 1) == 1).Select(i => (string)i[field]) ?? Enumerable.Empty<string>();

        static bool Same(string a, string b) => a != null && string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        static string MakeName(Store store, int makeId) =>
            (string)store.Lists["VehicleMakes"].FirstOrDefault(m => (int)m["MakeId"] == makeId)?["Description"];

        static string FullName(Store store, string userName) =>
            string.IsNullOrEmpty(userName) ? null : (string)store.FindUserByEmail(userName)?["Fullname"] ?? userName;

        #endregion

        static IResult CheckDates(JsonObject request)
        {
            var from = Date(request?["FromDate"]);
            var to = Date(request?["ToDate"]);
            if (from == null || to == null)
            {
                return Store.Message(400, "FromDate and ToDate are required.");
            }
            return from.Value.Date > to.Value.Date ? Store.Message(400, "Start Date must be less than or equal to End Date.") : null;
        }

        /// <summary>The dealer's appraisals made between FromDate and ToDate (whole days), newest first.</summary>
        static IEnumerable<JsonNode> InRange(Store store, Session session, JsonObject request)
        {
            var from = Date(request["FromDate"]).Value.Date;
            var to = Date(request["ToDate"]).Value.Date;
            var companies = store.DealerCompanyIds(session.DealerId);
            return SharedData.List(store, "Appraisals")
                .Where(a => companies.Contains(CompanyOf(store, a)) && CreatedOf(a) is DateTime created && created.Date >= from && created.Date <= to)
                .OrderByDescending(a => CreatedOf(a));
        }

        /// <summary>The appraisals in range that pass every filter the request sets (empty filters pass all).</summary>
        static IEnumerable<JsonNode> Matching(Store store, Session session, JsonObject request)
        {
            var statuses = (request["StatusIds"] as JsonArray)?.Select(s => (int)s).ToList();
            var locations = (request["LocationIds"] as JsonArray)?.Select(l => (int)l).ToList();
            var salesperson = (string)request["SalespersonUserName"];
            var appraiser = (string)request["AppraiserUserName"];
            var valuer = (string)request["ValuerUserName"];
            var makeId = (int?)request["MakeId"];
            var model = (string)request["Model"];

            return InRange(store, session, request).Where(a =>
                (statuses == null || statuses.Count == 0 || statuses.Contains(StatusOf(a)))
                && (locations == null || locations.Count == 0 || locations.Contains((int?)a["LocationId"] ?? 0))
                && (string.IsNullOrEmpty(salesperson) || Same((string)a["Salesperson"], salesperson))
                && (string.IsNullOrEmpty(appraiser) || Same((string)a["AppraisedByUserName"], appraiser) || Names(a, "VehicleAppraisalAppraisers", "AppraiserUserName").Any(n => Same(n, appraiser)))
                && (string.IsNullOrEmpty(valuer) || Same((string)a["ValuedByUserName"], valuer) || Names(a, "VehicleAppraisalValuers", "ValuerUserName").Any(n => Same(n, valuer)))
                && (makeId == null || (int?)a["Vehicle"]?["MakeId"] == makeId)
                && (string.IsNullOrEmpty(model) || Same((string)a["Vehicle"]?["Family"], model))
                && Guid.TryParse((string)a["Id"], out _));
        }

        /// <summary>One insight row (AppraisalInsight) of an appraisal.</summary>
        static JsonObject Row(Store store, JsonNode a)
        {
            var created = CreatedOf(a).Value;
            var updated = Date(a["LastUpdateTimestamp"]) ?? created;
            var status = StatusOf(a);
            var vehicle = a["Vehicle"];
            var owner = a["OwnerCustomer"];
            var phones = (owner?["CustomerPhones"] ?? owner?["Contact"]?["CustomerPhones"]) as JsonArray;
            var mobile = phones?.FirstOrDefault(p => (int?)p?["PhoneTypeId"] == 4) ?? phones?.FirstOrDefault();
            var customerName = !string.IsNullOrEmpty((string)owner?["CustomerName"]) ? (string)owner["CustomerName"] : $"{owner?["FirstName"]} {owner?["Surname"]}".Trim();
            var makeId = (int?)vehicle?["MakeId"];
            return new JsonObject
            {
                ["Id"] = (string)a["Id"],
                ["LastUpdateTimestamp"] = updated,
                ["InsightStatusId"] = status,
                ["VehicleDescription"] = (string)vehicle?["Description"],
                ["CustomerName"] = customerName,
                ["Mobile"] = (string)mobile?["PhoneNumber"],
                ["Appraiser"] = FullName(store, (string)a["AppraisedByUserName"]),
                ["Salesperson"] = (string)a["SalespersonName"] ?? FullName(store, (string)a["Salesperson"]),
                ["Valuer"] = FullName(store, (string)a["ValuedByUserName"]),
                ["CustomerOfferPrice"] = a["MarketPrice1Value"]?.DeepClone(),
                ["BaseValue"] = a["BaseValue"]?.DeepClone(),
                ["ReconditionEstimateCost"] = a["EstimatedConditioningCost"]?.DeepClone(),
                ["Stars"] = (int?)a["NoOfStar"],
                ["AppraisalDate"] = created,
                ["Rego"] = (string)vehicle?["RegoNumber"],
                ["Make"] = makeId == null ? null : MakeName(store, makeId.Value),
                ["Model"] = (string)vehicle?["Family"],
                ["Family"] = (string)vehicle?["Family"],
                // Days the appraisal has been open (until now, or until it was won or lost).
                ["Duration"] = Math.Max(0, (int)((status == StatusOpen ? DateTime.Now : updated) - created).TotalDays),
                ["VehicleAppraisalInsightStatusId"] = status,
                ["BuildDate"] = vehicle?["BuildDate"]?.DeepClone(),
            };
        }
    }
}
