// Stand-in for the appraisal backend: the appraisal PDF report (built from the appraisal's data,
// the customer copy without the dealer's internal values), handed out both as ReportData and at
// /DealerAppraisal/Reports/{appraisalId}/{file} (the Url the review screen opens), and the e-mailing
// of that report and of a car-history (PPSR) report already run for the VIN, written to the console.
using System.Globalization;
using System.Text.Json.Nodes;

namespace VehicleAppraisal.Server
{
    public static class Reports
    {
        public static void Map(RouteGroupBuilder root, RouteGroupBuilder api)
        {
            root.MapGet("/Reports/{appraisalId}/{file}", (HttpContext context, Store store) => SharedData.Serve(context, store));

            api.MapGet("/Appraisals/{id}/PrintPDF/{isCustomer}", (HttpContext context, string id, string isCustomer, Store store) =>
            {
                lock (store.Sync)
                {
                    var appraisal = Appraisals.Find(store, Store.SessionOf(context), id);
                    if (appraisal == null)
                    {
                        return Appraisals.NotFound(id);
                    }
                    var (fileName, url, data) = Build(store, appraisal, bool.TryParse(isCustomer, out var customer) && customer);
                    return Store.Json(new JsonObject { ["FileName"] = fileName, ["Url"] = url, ["ReportData"] = Convert.ToBase64String(data) });
                }
            });

            api.MapPost("/Appraisals/{id}/SendPDF", (HttpContext context, string id, Store store) =>
            {
                lock (store.Sync)
                {
                    var user = Store.SessionOf(context).User;
                    var appraisal = Appraisals.Find(store, Store.SessionOf(context), id);
                    if (appraisal == null)
                    {
                        return Appraisals.NotFound(id);
                    }
                    var (fileName, _, data) = Build(store, appraisal, false);
                    Console.WriteLine($"[server] e-mailed {fileName} ({data.Length} bytes) to {user["Email"]}");
                    return Results.Ok();
                }
            });

            api.MapPost("/Vehicles/SendCarHistoryReport/{vin}", (HttpContext context, string vin, Store store) =>
            {
                lock (store.Sync)
                {
                    var user = Store.SessionOf(context).User;
                    var companyId = store.UserCompanyId(user);
                    var report = SharedData.List(store, "CarHistoryReports").LastOrDefault(r => Appraisals.Same((string)r["Vin"], vin) && (int?)r["CompanyId"] == companyId);
                    if (report == null)
                    {
                        return Store.Message(404, $"No car history report has been run for VIN {vin}.");
                    }
                    Console.WriteLine($"[server] e-mailed {report["FileName"]} to {user["Email"]}");
                    return Results.Ok();
                }
            });
        }

        /// <summary>Writes the report of an appraisal and keeps it at its Url.</summary>
        static (string FileName, string Url, byte[] Data) Build(Store store, JsonObject appraisal, bool customerCopy)
        {
            var vehicle = Appraisals.Vehicle(store, (int?)appraisal["VehicleId"] ?? 0) ?? appraisal["Vehicle"] as JsonObject;
            var customer = Appraisals.Customer(store, (int?)appraisal["OwnerCustomerId"] ?? 0) ?? appraisal["OwnerCustomer"] as JsonObject;
            var location = store.Lists["Locations"].FirstOrDefault(l => (int)l["Id"] == ((int?)appraisal["LocationId"] ?? 0));
            string Name(JsonNode userName) => (string)Appraisals.FindUser(store, (string)userName)?["Fullname"] ?? (string)userName ?? "-";
            string Money(JsonNode value) => value == null ? "-" : ((double)value).ToString("C0", CultureInfo.GetCultureInfo("en-AU"));
            string Lookup(string list, JsonNode id) => (string)store.Lists[list].FirstOrDefault(i => id != null && (int)i["Id"] == (int)id)?["Description"] ?? "-";
            var created = (DateTime?)appraisal["CreationTimestamp"];

            var lines = new List<string>
            {
                customerCopy ? "Vehicle appraisal - customer copy" : "Vehicle appraisal report",
                $"{location?["LocationName"]}   Appraisal {appraisal["Id"]}",
                $"Date: {created?.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture)}   Status: {new[] { "In progress", "Won", "Lost" }[Math.Clamp(Appraisals.StatusOf(appraisal), 1, 3) - 1]}",
                "",
                $"Customer: {Appraisals.CustomerName(customer) ?? "-"}   Phone: {customer?["CustomerPhones"]?.AsArray().Select(p => (string)p["PhoneNumber"]).FirstOrDefault() ?? "-"}",
                $"Vehicle: {vehicle?["Description"] ?? $"{vehicle?["ModelYear"]} {vehicle?["Family"]}"}",
                $"Rego: {vehicle?["RegoNumber"]}   VIN: {vehicle?["Vin"]}",
                $"Odometer: {vehicle?["OdometerReading"]}   Colour: {vehicle?["ExteriorColour"]}   Transmission: {vehicle?["Transmission"]}",
                $"Appraised by: {Name(appraisal["AppraisedByUserName"])}   Salesperson: {Name(appraisal["Salesperson"])}",
                $"Condition: {Lookup("VehicleConditions", appraisal["VehicleConditionId"])}   Stars: {appraisal["NoOfStar"]}",
                "",
                $"Offer price: {Money(appraisal["MarketPrice1Value"])}",
            };
            if (!customerCopy)
            {
                lines.Add($"Trade value: {Money(appraisal["AppraisalValue"])}   Base value: {Money(appraisal["BaseValue"])}   Valued by: {Name(appraisal["ValuedByUserName"])}");
                foreach (var mapping in vehicle?["VehicleModelPricingMappings"] as JsonArray ?? new JsonArray())
                {
                    lines.Add($"{mapping["SourceDescription"]}: {Money(mapping["BelowPrice"])} - {Money(mapping["AbovePrice"])}");
                }
                lines.Add($"Reconditioning: estimated {Money(appraisal["EstimatedConditioningCost"])}, mechanical {Money(appraisal["MechanicalCost"])}");
                foreach (var (list, kind, typeList, typeKey) in new[]
                {
                    ("VehicleAppraisalExteriorConditions", "Exterior", "ExteriorConditions", "VehicleExteriorConditionId"),
                    ("VehicleAppraisalInteriorConditions", "Interior", "InteriorConditions", "VehicleInteriorConditionId"),
                })
                {
                    foreach (var condition in appraisal[list] as JsonArray ?? new JsonArray())
                    {
                        lines.Add($"{kind}: {Lookup(typeList, condition[typeKey])} {condition["Description"]} {Money(condition["ConditionValue"])}");
                    }
                }
                foreach (var tyre in appraisal["VehicleAppraisalTyreConditions"] as JsonArray ?? new JsonArray())
                {
                    lines.Add($"Tyre {tyre["VehicleTyreCategoryName"]}: {Lookup("TyreConditions", tyre["TyreConditionId"])}");
                }
                if (!string.IsNullOrWhiteSpace((string)appraisal["Note"]))
                {
                    lines.Add($"Note: {appraisal["Note"]}");
                }
            }
            foreach (var item in (appraisal["VehicleAppraisalInclusions"] as JsonArray ?? new JsonArray()).Concat(appraisal["VehicleAppraisalOptions"] as JsonArray ?? new JsonArray()))
            {
                lines.Add($"Includes: {item["Description"]}");
            }

            var rego = ((string)vehicle?["RegoNumber"] ?? "vehicle").Replace(" ", "");
            var fileName = $"Appraisal_{rego}_{(customerCopy ? "Customer" : DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture))}.pdf";
            var url = $"/Reports/{appraisal["Id"]}/{fileName}";
            var data = Identification.Pdf(lines);
            SharedData.Files(store)[Program.Prefix + url] = data;
            return (fileName, url, data);
        }
    }
}
