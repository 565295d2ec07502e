// Stand-in for the appraisal backend REST service. It answers the app's calls under /DealerAppraisal
// on whatever host they name (the app reaches it through http_proxy), from in-memory data seeded
// from seed.json. Each call group maps its routes in its own file (Account.cs, Dealer.cs, ...).
using Microsoft.AspNetCore.Authorization;

namespace VehicleAppraisal.Server
{
    public static class Program
    {
        public const string DefaultUrl = "http://127.0.0.1:5080";
        public const string Prefix = "/DealerAppraisal";

        public static void Main(string[] args)
        {
            var app = Build(args);
            app.Lifetime.ApplicationStarted.Register(() =>
                Console.WriteLine($"[server] stand-in backend listening on {string.Join(", ", app.Urls)}; it answers {Prefix}/... for any host (use it as http_proxy)"));
            app.Run();
        }

        /// <summary>
        /// Builds the server. The address comes from url, else --urls / ASPNETCORE_URLS, else
        /// DefaultUrl ("http://127.0.0.1:0" picks a free port; read it from app.Urls after
        /// StartAsync). The seed is read from seedPath, else seed.json beside the assembly.
        /// </summary>
        public static WebApplication Build(string[] args, string url = null, string seedPath = null)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args ?? Array.Empty<string>(), ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls(url ?? builder.Configuration["urls"] ?? DefaultUrl);
            builder.Services.AddSingleton(new Store(seedPath ?? Path.Combine(AppContext.BaseDirectory, "seed.json")));

            var app = builder.Build();
            var store = app.Services.GetRequiredService<Store>();

            app.Use(async (context, next) =>
            {
                // A phone's network never answers at once: without this a reply on a warm local
                // connection could complete the app's request synchronously, before the screen
                // that sent it has subscribed to its responses (in OnResume).
                await Task.Delay(10);
                await next();
                Console.WriteLine($"[server] {context.Request.Method} {context.Request.Path}{context.Request.QueryString} -> {context.Response.StatusCode}");
            });
            app.UseRouting();

            // Every /api call needs a live bearer token, except the calls marked AllowAnonymous
            // (the ones the app makes before login).
            app.Use(async (context, next) =>
            {
                if (context.Request.Path.StartsWithSegments(Prefix + "/api", StringComparison.OrdinalIgnoreCase)
                    && context.GetEndpoint()?.Metadata.GetMetadata<IAllowAnonymous>() == null)
                {
                    var session = store.FindSession(context.Request.Headers.Authorization.ToString());
                    if (session == null)
                    {
                        await Store.Message(401, "Authorization has been denied for this request.").ExecuteAsync(context);
                        return;
                    }
                    context.Items[typeof(Session)] = session;
                }
                await next();
            });

            var root = app.MapGroup(Prefix);
            var api = root.MapGroup("/api");
            Account.Map(root, api);
            Dealer.Map(api);
            Reference.Map(api);
            Settings.Map(api);
            Guides.Map(api);
            Identification.Map(api);
            Customers.Map(api);
            Users.Map(api);
            Insights.Map(api);
            Appraisals.Map(api);
            Submission.Map(api);
            Pricing.Map(api);
            SoftLocks.Map(api);
            AppraisalImages.Map(root, api);
            Reports.Map(root, api);
            SupplierOffers.Map(api);

            app.MapFallback((HttpContext context) => Store.Message(404, $"No HTTP resource was found that matches the request URI '{context.Request.Path}'."));
            return app;
        }
    }
}
