// Stand-in for the appraisal backend: the vehicle-identification calls of the vehicle step.
// Existing vehicles (shared list Vehicles) by rego/VIN or id, warranty codes, the rego look-ups
// (MotorWeb and RedBook direct, from the seed key MotorWebVehicles, each only while the company's
// external-lookup setting allows it), VIN decoding (VinLinkModels: the VIN prefix names the model),
// service history by VIN or rego, the in-progress VIN check over the shared Appraisals, and the
// car-history (PPSR) report: built as a PDF from PpsrRecords and kept per VIN for the local copy.
using System.Globalization;
using System.Text;
using System.Text.Json.Nodes;

namespace VehicleAppraisal.Server
{
    public static class Identification
    {
        /// <summary>CompanySettingIds of the rego look-up switches (external lookup group).</summary>
        const int RedBookDirectLookup = 15;
        const int MotorWebLookup = 19;
        /// <summary>CompanySettingId of the PPSR integration switch (general settings).</summary>
        const int PpsrIntegration = 8;

        public static void Map(RouteGroupBuilder api)
        {
            api.MapGet("/Vehicles", (HttpContext context, string rego, string vin, string start, string limit, Store store) => Reference.Reply(store, () =>
                Page(All(store).Where(v => (string)v["DealerId"] == Store.SessionOf(context).DealerId
                    && Contains((string)v["RegoNumber"], rego, true) && Contains((string)v["Vin"], vin, false)), start, limit, 99)));
            api.MapGet("/Vehicles/{id:int}", (int id, Store store) =>
            {
                lock (store.Sync)
                {
                    var vehicle = All(store).FirstOrDefault(v => (int?)v["Id"] == id)
                        ?? All(store).FirstOrDefault(v => (int?)v["ThirdPartyVehicleId"] == id);
                    return vehicle == null ? Store.Message(404, $"Vehicle {id} was not found.") : Store.Json(vehicle.DeepClone());
                }
            });
            api.MapGet("/Vehicles/warrantcode", (Store store) => Reference.Reply(store, () => SharedData.List(store, "WarrantyCodes")));

            api.MapGet("/Vehicles/motorweb", (HttpContext context, string rego, string state, Store store) => RegoLookup(context, store, MotorWebLookup, "MotorWeb", rego, state,
                record => record.DeepClone()));
            api.MapGet("/Vehicles/redbook", (HttpContext context, string rego, string state, Store store) => RegoLookup(context, store, RedBookDirectLookup, "RedBook direct", rego, state,
                record => RedBookVehicle(store, record)));

            api.MapGet("/VinLinkModels", (string make, string vin, string rego, string start, string limit, Store store) => Reference.Reply(store, () => Page(VinLink(store, make, vin, rego), start, limit, 25)));

            api.MapGet("/ServiceHistories", (string rego, string vin, string start, string limit, Store store) => Reference.Reply(store, () =>
                Page(SharedData.List(store, "ServiceHistories")
                    .Where(h => !string.IsNullOrWhiteSpace(vin) ? Same((string)h["Vin"], vin) : !string.IsNullOrWhiteSpace(rego) && Same((string)h["RegoNumber"], rego))
                    .OrderByDescending(h => (DateTime)h["Date"]).ThenBy(h => (int)h["JobSequenceNo"])
                    .Select(h => { var copy = h.DeepClone().AsObject(); copy.Remove("Vin"); copy.Remove("RegoNumber"); return copy; }), start, limit, 99)));

            api.MapGet("/Appraisals/ValidateVehicleInProgress", (HttpContext context, string vin, Store store) =>
            {
                lock (store.Sync)
                {
                    var companies = store.DealerCompanyIds(Store.SessionOf(context).DealerId);
                    var inProgress = !string.IsNullOrWhiteSpace(vin) && SharedData.List(store, "Appraisals").Any(a =>
                        Same((string)a["Vehicle"]?["Vin"], vin) && Insights.StatusOf(a) == Insights.StatusOpen && companies.Contains(Insights.CompanyOf(store, a)));
                    return Results.Text(inProgress ? "true" : "false", "application/json");
                }
            });

            api.MapGet("/Vehicles/DealerAutoReport", DealerAutoReport);
            api.MapGet("/Vehicles/LocalDealerAutoReport", (HttpContext context, string vin, Store store) =>
            {
                lock (store.Sync)
                {
                    var companyId = store.UserCompanyId(Store.SessionOf(context).User);
                    var report = SharedData.List(store, "CarHistoryReports").LastOrDefault(r => Same((string)r["Vin"], vin) && (int)r["CompanyId"] == companyId);
                    return Store.Json(new JsonObject { ["FileName"] = (string)report?["FileName"], ["Url"] = null, ["ReportData"] = (string)report?["ReportData"] });
                }
            });
        }

        /// <summary>
        /// Every known vehicle (call under store.Sync): the Vehicles list, then the vehicles of
        /// appraisals that the list does not hold.
        /// </summary>
        public static IEnumerable<JsonNode> All(Store store)
        {
            var listed = SharedData.List(store, "Vehicles");
            var ids = listed.Select(v => (int?)v["Id"]).ToHashSet();
            return listed.Concat(SharedData.List(store, "Appraisals").Select(a => a["Vehicle"])
                .Where(v => v is JsonObject && (int?)v["Id"] > 0 && ids.Add((int?)v["Id"])));
        }

        #region Rego and VIN look-ups

        /// <summary>
        /// The seeded registrations matching rego (spaces and case ignored) and, when given, state,
        /// as the look-up's reply shape; refused while the company has the look-up switched off.
        /// </summary>
        static IResult RegoLookup(HttpContext context, Store store, int settingId, string name, string rego, string state, Func<JsonObject, JsonNode> reply)
        {
            lock (store.Sync)
            {
                var settings = store.CompanySettings[store.UserCompanyId(Store.SessionOf(context).User)];
                if (!Store.Items(settings["ExternalLookup"]).Any(s => (int)s["CompanySettingId"] == settingId && (bool?)s["SettingValue"] == true))
                {
                    return Store.Message(400, $"The {name} look-up is not enabled for this company.");
                }
                if (string.IsNullOrWhiteSpace(rego))
                {
                    return Store.Message(400, "A registration number is required.");
                }

                var records = SharedData.List(store, "MotorWebVehicles").Select(r => r.AsObject())
                    .Where(r => Same((string)r["Rego"], rego) && (string.IsNullOrWhiteSpace(state) || Same((string)r["State"], state)));
                return Store.Json(new JsonArray(records.Select(reply).Where(r => r != null).ToArray()));
            }
        }

        /// <summary>A registration as RedBook direct answers it: the Redbook model its code names.</summary>
        static JsonNode RedBookVehicle(Store store, JsonObject record)
        {
            var model = Guides.FindRedbook(store, (string)record["RedbookCode"]);
            if (model == null)
            {
                return null;
            }
            var make = (string)store.Lists["RedbookMakes"].FirstOrDefault(m => (int)m["MakeId"] == (int)model["MakeId"])?["MakeDescription"];
            return new JsonObject
            {
                ["RedBookCode"] = (string)model["ModelPricingGuideCode"],
                ["MakeId"] = (int)model["MakeId"],
                ["MakeCode"] = make?.ToUpperInvariant(),
                ["Make"] = make,
                ["FamilyCode"] = (string)model["FamilyCode"],
                ["Family"] = (string)model["FamilyDescription"],
                ["Year"] = (int)model["ManufactureStartYear"],
                ["Month"] = (int?)model["ManufactureStartMonth"] ?? 1,
                ["Description"] = (string)model["VehicleDescription"],
                ["IsBestMatch"] = true,
                ["IsSelected"] = false,
                ["Vin"] = (string)record["Vin"],
            };
        }

        /// <summary>
        /// VIN decoding: the VinLink models of that make whose VIN prefix starts the VIN. Without a
        /// VIN the registration's VIN (from the rego records) is decoded.
        /// </summary>
        static IEnumerable<JsonNode> VinLink(Store store, string make, string vin, string rego)
        {
            if (string.IsNullOrWhiteSpace(vin) && !string.IsNullOrWhiteSpace(rego))
            {
                vin = (string)SharedData.List(store, "MotorWebVehicles").FirstOrDefault(r => Same((string)r["Rego"], rego))?["Vin"];
            }
            if (string.IsNullOrWhiteSpace(vin))
            {
                return Enumerable.Empty<JsonNode>();
            }

            vin = vin.Trim().ToUpperInvariant();
            return SharedData.List(store, "VinLinkModels")
                .Where(m => (string.IsNullOrWhiteSpace(make) || m["MakeId"].ToString() == make.Trim()) && vin.StartsWith((string)m["VinPattern"], StringComparison.OrdinalIgnoreCase))
                .Select(m => (JsonNode)new JsonObject
                {
                    ["BodyStyle"] = (int?)m["BodyStyle"],
                    ["DmsMakeDescription"] = (string)m["DmsMakeDescription"],
                    ["RegoNo"] = rego?.Trim(),
                    ["Vin"] = vin,
                    ["ModelTypeID"] = (string)m["ModelTypeID"],
                    ["Description"] = (string)m["Description"],
                    ["Transmission"] = (string)m["Transmission"],
                    ["ReleasedDate"] = m["ReleasedDate"]?.DeepClone(),
                });
        }

        #endregion

        #region Car-history (PPSR) report

        /// <summary>
        /// A fresh car-history report of a VIN for a user allowed PPSR searches, in a company with
        /// PPSR integration on: the registered security interests and stolen/written-off flags of
        /// that VIN, as a PDF. The report is kept so LocalDealerAutoReport can hand it out again.
        /// </summary>
        static IResult DealerAutoReport(HttpContext context, string vin, Store store)
        {
            lock (store.Sync)
            {
                var user = Store.SessionOf(context).User;
                var companyId = store.UserCompanyId(user);
                if ((bool?)user["AllowPpsrSearch"] != true)
                {
                    return Store.Message(403, "You are not allowed to run PPSR searches.");
                }
                if (!Store.Items(store.CompanySettings[companyId]["GeneralSettings"]).Any(s => (int)s["CompanySettingId"] == PpsrIntegration && (bool?)s["SettingValue"] == true))
                {
                    return Store.Message(400, "PPSR integration is not enabled for this company.");
                }
                vin = vin?.Trim().ToUpperInvariant();
                if (vin == null || vin.Length != 17 || !vin.All(char.IsLetterOrDigit))
                {
                    return Store.Message(400, $"'{vin}' is not a valid 17-character VIN.");
                }

                var reports = SharedData.List(store, "CarHistoryReports");
                var record = SharedData.List(store, "PpsrRecords").FirstOrDefault(r => Same((string)r["Vin"], vin));
                var vehicle = SharedData.List(store, "MotorWebVehicles").FirstOrDefault(r => Same((string)r["Vin"], vin));
                var searchNumber = $"PPSR{DateTime.UtcNow:yyyyMMdd}{reports.Count + 1:D4}";
                var lines = new List<string>
                {
                    "Car history report (PPSR search)",
                    $"Search number: {searchNumber}",
                    $"Searched: {DateTime.Now.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture)} by {user["Fullname"]}",
                    $"VIN: {vin}",
                    $"Vehicle: {(string)vehicle?["Description"] ?? "not on record"}",
                    (string)record?["Financier"] != null
                        ? $"Security interest: {record["Financier"]}, registered {(DateTime)record["RegisteredDate"]:dd/MM/yyyy}, amount {((double)record["SecuredAmount"]).ToString("N2", CultureInfo.InvariantCulture)}"
                        : "Security interest: none registered",
                    $"Reported stolen: {((bool?)record?["Stolen"] == true ? "YES" : "no")}",
                    $"Written off: {((bool?)record?["WrittenOff"] == true ? "YES" : "no")}",
                };

                var report = new JsonObject
                {
                    ["Vin"] = vin,
                    ["CompanyId"] = companyId,
                    ["FileName"] = $"CarHistory_{vin}_{searchNumber}.pdf",
                    ["CreationTimestamp"] = DateTime.Now,
                    ["ReportData"] = Convert.ToBase64String(Pdf(lines)),
                };
                reports.Add(report);
                return Store.Json(new JsonObject { ["FileName"] = (string)report["FileName"], ["Url"] = null, ["ReportData"] = (string)report["ReportData"] });
            }
        }

        /// <summary>A one-page PDF holding the lines as text.</summary>
        public static byte[] Pdf(IEnumerable<string> lines)
        {
            var content = new StringBuilder("BT /F1 11 Tf 50 790 Td 16 TL\n");
            foreach (var line in lines)
            {
                content.Append('(').Append(line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") Tj T*\n");
            }
            content.Append("ET");

            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
                $"<< /Length {Encoding.Latin1.GetByteCount(content.ToString())} >>\nstream\n{content}\nendstream",
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (var i = 0; i < objects.Length; i++)
            {
                offsets.Add(Encoding.Latin1.GetByteCount(pdf.ToString()));
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }
            var xref = Encoding.Latin1.GetByteCount(pdf.ToString());
            pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
            foreach (var offset in offsets)
            {
                pdf.Append($"{offset:D10} 00000 n \n");
            }
            pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return Encoding.Latin1.GetBytes(pdf.ToString());
        }

        #endregion

        /// <summary>Equal ignoring case and spaces (rego and VIN comparisons).</summary>
        public static bool Same(string a, string b) =>
            a != null && b != null && string.Equals(a.Replace(" ", ""), b.Replace(" ", ""), StringComparison.OrdinalIgnoreCase);

        /// <summary>Empty text matches everything; otherwise a case-insensitive part of the value (spaces ignored for regos).</summary>
        static bool Contains(string value, string text, bool ignoreSpaces)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return true;
            }
            if (value == null)
            {
                return false;
            }
            return ignoreSpaces
                ? value.Replace(" ", "").Contains(text.Replace(" ", ""), StringComparison.OrdinalIgnoreCase)
                : value.Contains(text.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>One page of a list: start is an offset, limit the page size (the app's default when absent).</summary>
        public static JsonArray Page(IEnumerable<JsonNode> items, string start, string limit, int defaultLimit)
        {
            var skip = int.TryParse(start, out var s) && s > 0 ? s : 0;
            var take = int.TryParse(limit, out var l) && l > 0 ? l : defaultLimit;
            return new JsonArray(items.Skip(skip).Take(take).Select(i => i.DeepClone()).ToArray());
        }
    }
}
