// Stand-in for the appraisal backend: customers and organisations (shared list Customers).
// Searches filter by the name, phone and e-mail parts the app passes and page by start/limit; one
// customer is found by its id or its DMS (third-party) id, an organisation's contact person by its id;
// creates assign ids (refused while the company does not allow creating customers), updates replace
// the record (a contact person inside its organisation). Phone numbers are checked.
using System.Text.Json.Nodes;

namespace VehicleAppraisal.Server
{
    public static class Customers
    {
        /// <summary>CompanySettingId of the "allow create customer" switch (general settings).</summary>
        const int AllowCreateCustomer = 12;
        const int MinPhoneDigits = 8;

        public static void Map(RouteGroupBuilder api)
        {
            api.MapGet("/Customers", (HttpContext context, string customerName, string givenName, string surname, string phoneNumber, string emailAddress, string start, string limit, Store store) =>
                Reference.Reply(store, () => Identification.Page(All(store).Where(c => (string)c["DealerId"] == Store.SessionOf(context).DealerId).Where(c => !string.IsNullOrWhiteSpace(customerName)
                    ? IsOrganisation(c) && Contains((string)c["CustomerName"], customerName)
                    : !IsOrganisation(c) && Contains((string)c["FirstName"], givenName) && Contains((string)c["Surname"], surname)
                        && Contains((string)c["EmailAddress"], emailAddress) && PhoneMatches(c, phoneNumber))
                    .OrderBy(c => (string)c["CustomerName"]).ThenBy(c => (string)c["Surname"]).ThenBy(c => (string)c["FirstName"]), start, limit, 99)));

            api.MapGet("/Customers/{id:int}", (int id, Store store) =>
            {
                lock (store.Sync)
                {
                    var customer = Find(store, id, true) ?? OrganisationOf(store, id)?["Contact"];
                    return customer == null ? Store.Message(404, $"Customer {id} was not found.") : Store.Json(customer.DeepClone());
                }
            });

            api.MapPost("/Customers", async (HttpContext context, Store store) =>
            {
                var customer = await Store.ReadJson(context.Request);
                lock (store.Sync)
                {
                    var settings = store.CompanySettings[store.UserCompanyId(Store.SessionOf(context).User)];
                    if (Store.Items(settings["GeneralSettings"]).Any(s => (int)s["CompanySettingId"] == AllowCreateCustomer && (bool?)s["SettingValue"] == false))
                    {
                        return Store.Message(400, "Creating customers is not allowed for this company.");
                    }
                    var error = Check(customer);
                    if (error != null)
                    {
                        return error;
                    }

                    var customers = SharedData.List(store, "Customers");
                    var id = NextId(store);
                    customer["Id"] = id;
                    customer["StatusId"] = (int?)customer["StatusId"] ?? 1;
                    customer["DealerId"] = Store.SessionOf(context).DealerId;
                    if (customer["Contact"] is JsonObject contact)
                    {
                        contact["Id"] = (int?)contact["Id"] > 0 ? (int)contact["Id"] : id + 1;
                        Own(contact);
                    }
                    Own(customer);
                    customers.Add(customer);
                    return Store.Json(customer.DeepClone());
                }
            });

            api.MapPut("/Customers/{id:int}", async (int id, HttpContext context, Store store) =>
            {
                var customer = await Store.ReadJson(context.Request);
                lock (store.Sync)
                {
                    var customers = SharedData.List(store, "Customers");
                    var old = Find(store, id, false);
                    var organisation = old == null ? OrganisationOf(store, id) : null;
                    if (old == null && organisation == null)
                    {
                        return Store.Message(404, $"Customer {id} was not found.");
                    }
                    var error = Check(customer);
                    if (error != null)
                    {
                        return error;
                    }

                    customer["Id"] = id;
                    if (organisation != null)
                    {
                        Own(customer);
                        organisation["Contact"] = customer;
                        return Store.Json(customer.DeepClone());
                    }
                    customer["ThirdPartyCustomerId"] ??= old["ThirdPartyCustomerId"]?.DeepClone();
                    customer["StatusId"] = (int?)customer["StatusId"] ?? (int?)old["StatusId"] ?? 1;
                    customer["DealerId"] = (string)old["DealerId"];
                    if (customer["Contact"] is JsonObject contact)
                    {
                        contact["Id"] = (int?)contact["Id"] > 0 ? (int)contact["Id"] : (int?)old["Contact"]?["Id"] ?? NextId(store);
                        Own(contact);
                    }
                    Own(customer);
                    // A customer known only from an appraisal joins the list; a listed one is replaced.
                    var index = customers.IndexOf(old);
                    if (index < 0)
                    {
                        customers.Add(customer);
                    }
                    else
                    {
                        customers[index] = customer;
                    }
                    return Store.Json(customer.DeepClone());
                }
            });
        }

        /// <summary>
        /// Every known customer (call under store.Sync): the Customers list, then the owners of
        /// appraisals that the list does not hold.
        /// </summary>
        public static IEnumerable<JsonNode> All(Store store)
        {
            var listed = SharedData.List(store, "Customers");
            var ids = listed.Select(c => (int?)c["Id"]).ToHashSet();
            return listed.Concat(SharedData.List(store, "Appraisals").Select(a => a["OwnerCustomer"])
                .Where(c => c is JsonObject && (int?)c["Id"] > 0 && ids.Add((int?)c["Id"])));
        }

        /// <summary>A customer by id, else (lookups only) by DMS id (call under store.Sync).</summary>
        static JsonNode Find(Store store, int id, bool orThirdPartyId) =>
            All(store).FirstOrDefault(c => (int?)c["Id"] == id)
            ?? (orThirdPartyId ? All(store).FirstOrDefault(c => (int?)c["ThirdPartyCustomerId"] == id) : null);

        /// <summary>The organisation whose contact person has this id (call under store.Sync).</summary>
        static JsonNode OrganisationOf(Store store, int id) =>
            All(store).FirstOrDefault(c => (int?)c["Contact"]?["Id"] == id);

        /// <summary>The next id no customer or contact person has.</summary>
        static int NextId(Store store) =>
            All(store).SelectMany(c => new[] { (int?)c["Id"] ?? 0, (int?)c["Contact"]?["Id"] ?? 0 }).DefaultIfEmpty(0).Max() + 1;

        static bool IsOrganisation(JsonNode customer) => !string.IsNullOrWhiteSpace((string)customer["CustomerName"]);

        /// <summary>Empty text matches everything; otherwise a case-insensitive part of the value.</summary>
        static bool Contains(string value, string text) =>
            string.IsNullOrWhiteSpace(text) || (value != null && value.Contains(text.Trim(), StringComparison.OrdinalIgnoreCase));

        static string Digits(string phone) => new string((phone ?? "").Where(char.IsDigit).ToArray());

        static bool PhoneMatches(JsonNode customer, string phoneNumber) =>
            string.IsNullOrWhiteSpace(phoneNumber) || Digits(phoneNumber).Length > 0
                && ((customer["CustomerPhones"] as JsonArray) ?? new JsonArray()).Any(p => Digits((string)p?["PhoneNumber"]).Contains(Digits(phoneNumber)));

        /// <summary>
        /// A person needs a given name or surname, an organisation its name and a contact person;
        /// every phone number needs at least 8 digits and only phone characters. Errors use the
        /// ModelState keys the app reads.
        /// </summary>
        static IResult Check(JsonObject customer)
        {
            if (customer == null)
            {
                return Store.Message(400, "The customer is required.");
            }
            var organisation = IsOrganisation(customer);
            var person = organisation ? customer["Contact"] as JsonObject : customer;
            if (person == null || (string.IsNullOrWhiteSpace((string)person["FirstName"]) && string.IsNullOrWhiteSpace((string)person["Surname"])))
            {
                return Store.Message(400, organisation ? "The organisation's contact person needs a name." : "The customer needs a given name or surname.");
            }

            foreach (var (owner, key) in new[] { (customer, "model.PhoneNumber"), (customer["Contact"] as JsonObject, "customerModel.Contact.CustomerPhones[0].PhoneNumber") })
            {
                foreach (var phone in (owner?["CustomerPhones"] as JsonArray ?? new JsonArray()).Select(p => (string)p?["PhoneNumber"]).Where(p => !string.IsNullOrWhiteSpace(p)))
                {
                    if (Digits(phone).Length < MinPhoneDigits || phone.Any(ch => !char.IsDigit(ch) && " +()-".IndexOf(ch) < 0))
                    {
                        return Store.ModelState((key, $"The phone number {phone} is not valid."));
                    }
                }
            }
            return null;
        }

        /// <summary>Points the customer's phones and addresses at it.</summary>
        static void Own(JsonObject customer)
        {
            foreach (var list in new[] { "CustomerPhones", "CustomerAddresses" })
            {
                foreach (var item in (customer[list] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
                {
                    item["CustomerId"] = (int)customer["Id"];
                }
            }
        }
    }
}
