// Stand-in for the appraisal backend: appraisal photos and damage photos. A photo is posted as
// base64 (create, or update by its Id: a hero-flag-only post carries no image), kept in memory and
// handed out at /DealerAppraisal/Images/{appraisalId}/{imageId}.jpg, the Uri the app then loads.
// Damage photos belong to one exterior or interior condition of the appraisal.
using System.Text.Json.Nodes;

namespace VehicleAppraisal.Server
{
    public static class AppraisalImages
    {
        public static void Map(RouteGroupBuilder root, RouteGroupBuilder api)
        {
            root.MapGet("/Images/{appraisalId}/{file}", (HttpContext context, Store store) => SharedData.Serve(context, store));
            // The seeded photo slots' watermarks and the condition pages' body-style and seat
            // pictures (ImagePath): a plain grey picture for each.
            foreach (var folder in new[] { "Watermarks", "ExteriorBodyStyles", "InteriorSeats" })
            {
                root.MapGet($"/Content/{folder}/{{file}}", (string file) => Results.Bytes(Watermark, "image/png"));
            }

            api.MapPost("/Appraisals/{id}/Images", async (HttpContext context, string id, Store store) =>
            {
                var body = await Store.ReadJson(context.Request);
                lock (store.Sync)
                {
                    var appraisal = Appraisals.Find(store, Store.SessionOf(context), id);
                    if (appraisal == null)
                    {
                        return Appraisals.NotFound(id);
                    }
                    var images = appraisal["VehicleAppraisalImages"] as JsonArray ?? new JsonArray();
                    appraisal["VehicleAppraisalImages"] = images;
                    var image = images.FirstOrDefault(i => (string)i["Id"] == (string)body?["Id"] && body["Id"] != null)?.AsObject();
                    var data = Decode((string)body?["Image"]);
                    if (image == null && data == null)
                    {
                        return Store.ModelState(("model.Image", "The Image field is required."));
                    }
                    if (image == null)
                    {
                        image = new JsonObject { ["Id"] = Guid.NewGuid().ToString(), ["VehicleAppraisalId"] = (string)appraisal["Id"] };
                        images.Add(image);
                    }
                    image["CustomVehicleShadedOutlineStyleId"] = (string)body["CustomVehicleShadedOutlineStyleId"] ?? (string)image["CustomVehicleShadedOutlineStyleId"];
                    image["Description"] = (string)body["Description"] ?? (string)image["Description"];
                    image["IsHeroImage"] = (bool?)body["IsHeroImage"] ?? false;
                    if ((bool)image["IsHeroImage"])
                    {
                        foreach (var other in images.Where(i => i != image))
                        {
                            other["IsHeroImage"] = false;
                        }
                    }
                    if (data != null)
                    {
                        image["Uri"] = Keep(store, (string)appraisal["Id"], (string)image["Id"], data);
                    }
                    return Store.Json(Answer(context, image));
                }
            });

            api.MapDelete("/Appraisals/{id}/Images/{imageId}", (HttpContext context, string id, string imageId, Store store) =>
            {
                lock (store.Sync)
                {
                    var appraisal = Appraisals.Find(store, Store.SessionOf(context), id);
                    var images = appraisal?["VehicleAppraisalImages"] as JsonArray;
                    var image = images?.FirstOrDefault(i => (string)i["Id"] == imageId);
                    if (image == null)
                    {
                        return Store.Message(404, $"Image {imageId} of appraisal {id} was not found.");
                    }
                    images.Remove(image);
                    SharedData.Files(store).Remove((string)image["Uri"] ?? "");
                    return Results.Ok();
                }
            });

            foreach (var side in new[] { "Exterior", "Interior" })
            {
                var conditions = $"VehicleAppraisal{side}Conditions";
                var imagesKey = $"VehicleAppraisal{side}ConditionImages";

                api.MapPost($"/Appraisals/{{id}}/{side}Conditions/{{conditionId:int}}/Images", async (HttpContext context, string id, int conditionId, Store store) =>
                {
                    var body = await Store.ReadJson(context.Request);
                    lock (store.Sync)
                    {
                        var (appraisal, condition, error) = Condition(store, context, id, conditions, conditionId);
                        if (error != null)
                        {
                            return error;
                        }
                        var data = Decode((string)body?["Image"]) ?? Decode((string)body?["ImageObject"]);
                        if (data == null)
                        {
                            // Nothing to keep (the completion step posts conditions without a photo too).
                            return Store.Json(new JsonObject { ["VehicleAppraisalId"] = (string)appraisal["Id"] });
                        }
                        var images = condition[imagesKey] as JsonArray ?? new JsonArray();
                        condition[imagesKey] = images;
                        var image = new JsonObject { ["Id"] = Guid.NewGuid().ToString(), ["VehicleAppraisalConditionId"] = conditionId, ["StatusId"] = 1 };
                        image["Uri"] = Keep(store, (string)appraisal["Id"], (string)image["Id"], data);
                        images.Add(image);
                        return Store.Json(ConditionAnswer(context, appraisal, image));
                    }
                });

                api.MapPut($"/Appraisals/{{id}}/{side}Conditions/{{conditionId:int}}/Images/{{imageId}}", async (HttpContext context, string id, int conditionId, string imageId, Store store) =>
                {
                    var body = await Store.ReadJson(context.Request);
                    lock (store.Sync)
                    {
                        var (appraisal, condition, error) = Condition(store, context, id, conditions, conditionId);
                        var image = (condition?[imagesKey] as JsonArray)?.FirstOrDefault(i => (string)i["Id"] == imageId);
                        if (error != null || image == null)
                        {
                            return error ?? Store.Message(404, $"Image {imageId} of condition {conditionId} was not found.");
                        }
                        var data = Decode((string)body?["Image"]) ?? Decode((string)body?["ImageObject"]);
                        if (data == null)
                        {
                            return Store.ModelState(("model.Image", "The Image field is required."));
                        }
                        SharedData.Files(store).Remove((string)image["Uri"] ?? "");
                        image["Uri"] = Keep(store, (string)appraisal["Id"], Guid.NewGuid().ToString(), data);
                        return Store.Json(ConditionAnswer(context, appraisal, image.AsObject()));
                    }
                });

                api.MapDelete($"/Appraisals/{{id}}/{side}Conditions/{{conditionId:int}}/Images/{{imageId}}", (HttpContext context, string id, int conditionId, string imageId, Store store) =>
                {
                    lock (store.Sync)
                    {
                        var (_, condition, error) = Condition(store, context, id, conditions, conditionId);
                        var images = condition?[imagesKey] as JsonArray;
                        var image = images?.FirstOrDefault(i => (string)i["Id"] == imageId);
                        if (error != null || image == null)
                        {
                            return error ?? Store.Message(404, $"Image {imageId} of condition {conditionId} was not found.");
                        }
                        images.Remove(image);
                        SharedData.Files(store).Remove((string)image["Uri"] ?? "");
                        return Results.Ok();
                    }
                });
            }
        }

        static (JsonObject, JsonObject, IResult) Condition(Store store, HttpContext context, string id, string conditions, int conditionId)
        {
            var appraisal = Appraisals.Find(store, Store.SessionOf(context), id);
            if (appraisal == null)
            {
                return (null, null, Appraisals.NotFound(id));
            }
            var condition = (appraisal[conditions] as JsonArray)?.FirstOrDefault(c => (int?)c["Id"] == conditionId)?.AsObject();
            return condition == null
                ? (appraisal, null, Store.Message(404, $"Condition {conditionId} of appraisal {id} was not found."))
                : (appraisal, condition, null);
        }

        /// <summary>A 4x4 grey PNG.</summary>
        static readonly byte[] Watermark = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAQAAAAECAIAAAAmkwkpAAAAD0lEQVR4nGNYgAQYiOMAAAxhHgHKQL3NAAAAAElFTkSuQmCC");

        /// <summary>The bytes of a base64 image, or null when there are none.</summary>
        static byte[] Decode(string base64)
        {
            if (string.IsNullOrWhiteSpace(base64))
            {
                return null;
            }
            try
            {
                var data = Convert.FromBase64String(base64.Trim());
                return data.Length > 0 ? data : null;
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>Keeps the bytes and returns the path they are served at.</summary>
        static string Keep(Store store, string appraisalId, string imageId, byte[] data)
        {
            var path = $"{Program.Prefix}/Images/{appraisalId}/{imageId}.jpg";
            SharedData.Files(store)[path] = data;
            return path;
        }

        static string Url(HttpContext context, string path) =>
            path == null ? null : $"{context.Request.Scheme}://{context.Request.Host}{path}";

        static JsonObject Answer(HttpContext context, JsonObject image)
        {
            var reply = image.DeepClone().AsObject();
            reply["Uri"] = Url(context, (string)image["Uri"]);
            return reply;
        }

        /// <summary>A condition photo answered in the AppraisalImage shape the app parses.</summary>
        static JsonObject ConditionAnswer(HttpContext context, JsonObject appraisal, JsonObject image) => new JsonObject
        {
            ["Id"] = (string)image["Id"],
            ["VehicleAppraisalId"] = (string)appraisal["Id"],
            ["IsHeroImage"] = false,
            ["Uri"] = Url(context, (string)image["Uri"]),
        };
    }
}
