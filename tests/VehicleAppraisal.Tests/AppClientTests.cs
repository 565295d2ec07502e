/*
 * Exercises AppClient over real HTTP against an HttpListener on a free loopback port. Each test
 * queues replies in the order its requests will arrive, makes its calls, then inspects the
 * requests the listener recorded and the events AppClient raised. Serve answers on a background
 * task and pairs requests with replies strictly by order, so a test that makes more requests than
 * it queued fails at Dequeue. _events records which of AppClient's three events fired, with its
 * args, in firing order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using VehicleAppraisal.Share;
using Xunit;

namespace VehicleAppraisal.Tests
{
    /// <summary>
    /// AppClient against a listener on 127.0.0.1 that answers each request with the next queued
    /// reply and keeps the headers it was sent.
    /// </summary>
    public class AppClientTests : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();
        /// <summary>
        /// Serve takes one reply per incoming request, so a test must enqueue its replies before
        /// calling.
        /// </summary>
        readonly Queue<(int Status, string Body)> _replies = new Queue<(int, string)>();
        /// <summary>
        /// DealerIds holds every DealerID header value sent, so a doubled header shows up as two
        /// entries.
        /// </summary>
        readonly List<(string Path, string Authorization, string[] DealerIds, string Body)> _requests = new List<(string, string, string[], string)>();
        readonly string _baseUrl;
        readonly AppClient _client = new AppClient(new HttpClient());
        readonly List<(string Event, ServiceResponseEventArgs<BaseResponseObject> Args)> _events = new List<(string, ServiceResponseEventArgs<BaseResponseObject>)>();

        public AppClientTests()
        {
            // Binding port 0 lets the system choose a free port. The socket is then closed so
            // HttpListener can claim that port for its prefix.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            _baseUrl = $"http://127.0.0.1:{port}";
            _listener.Prefixes.Add(_baseUrl + "/");
            _listener.Start();
            // Serve is not awaited; it keeps answering until Dispose stops the listener.
            Task.Run(Serve);

            _client.OnResponseSuccess += (s, e) => _events.Add(("success", e));
            _client.OnResponseFailed += (s, e) => _events.Add(("failed", e));
            _client.OnParseError += (s, e) => _events.Add(("parse", e));
        }

        async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                // GetContextAsync throws once the listener is stopped, and that ends the loop.
                try { context = await _listener.GetContextAsync(); }
                catch (Exception) { return; }
                var body = new System.IO.StreamReader(context.Request.InputStream).ReadToEnd();
                // The list is locked because the tests read _requests from their own thread while
                // Serve adds to it.
                lock (_requests)
                {
                    _requests.Add((context.Request.Url.AbsolutePath, context.Request.Headers["Authorization"], context.Request.Headers.GetValues("DealerID"), body));
                }
                var reply = _replies.Dequeue();
                var bytes = Encoding.UTF8.GetBytes(reply.Body);
                context.Response.StatusCode = reply.Status;
                context.Response.ContentType = "application/json";
                await context.Response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Stop();
            // These are shared statics that RefusedTokenIsRenewedAndTheCallRepeated changes;
            // resetting them keeps that state from reaching other tests.
            AuthenticationInstance.Instance.RefreshToken = null;
            ServiceConstants.ServiceDomain = "http://appraisal.example/DealerAppraisal";
        }

        [Fact]
        public async Task SuccessReachesHandlersAsTheTypedObjectOfItsTag()
        {
            _replies.Enqueue((200, "{\"UserId\":\"u-7\",\"Email\":\"valuer@dealer.test\",\"Roles\":[\"Valuer\"]}"));

            // The success event carries the call's tag and a ResponseObject of the requested type,
            // and ResponseString holds the raw body.
            await _client.ExecuteGet<GetUserInfoResponseObject>(ServiceConstants.ServiceGetUserInfoTag, _baseUrl + "/api/Account/UserInfo");

            var (kind, args) = Assert.Single(_events);
            Assert.Equal("success", kind);
            Assert.Equal(ServiceConstants.ServiceGetUserInfoTag, args.Tag);
            var user = Assert.IsType<GetUserInfoResponseObject>(args.ResponseObject).User;
            Assert.True(args.ResponseObject.IsSuccess);
            Assert.True(user.IsValuer);
            Assert.Contains("valuer@dealer.test", args.ResponseString);
        }

        [Fact]
        public async Task TagWithoutCaseIsDeserialisedIntoTheRequestedType()
        {
            _replies.Enqueue((200, "{\"access_token\":\"abc\",\"refresh_token\":\"r1\",\".expires\":\"2027-01-01T00:00:00Z\"}"));

            // The form body is sent exactly as given, and the token fields are read into
            // LoginResponseObject.
            await _client.ExecutePost<LoginResponseObject>(ServiceConstants.ServiceLoginTag, _baseUrl + "/token", "grant_type=password&username=a&password=b");

            var login = Assert.IsType<LoginResponseObject>(Assert.Single(_events).Args.ResponseObject);
            Assert.Equal("abc", login.AccessToken);
            Assert.Equal("r1", login.RefreshToken);
            Assert.Equal("grant_type=password&username=a&password=b", _requests.Single().Body);
        }

        [Theory]
        [InlineData(400, "{\"error\":\"invalid_grant\",\"error_description\":\"The user name or password is incorrect.\"}", "The user name or password is incorrect.")]
        public async Task FailureReachesHandlersAsErrorResponseWithStatus(int status, string body, string description)
        {
            _replies.Enqueue((status, body));

            // A non-success status raises OnResponseFailed instead. The body is parsed as
            // ErrorResponseObject even though GetUserInfoResponseObject was requested.
            await _client.ExecuteGet<GetUserInfoResponseObject>(ServiceConstants.ServiceGetUserInfoTag, _baseUrl + "/api/Account/UserInfo");

            var (kind, args) = Assert.Single(_events);
            Assert.Equal("failed", kind);
            Assert.Equal(status, (int)args.ResponseMessage.StatusCode);
            var error = Assert.IsType<ErrorResponseObject>(args.ResponseObject);
            Assert.False(error.IsSuccess);
            Assert.Equal(description, error.ErrorDescription);
        }

        [Fact]
        public async Task HeadersAreReplacedNotDoubled()
        {
            _replies.Enqueue((200, "true"));
            _replies.Enqueue((200, "true"));

            // The headers are set twice with different values. Each request must carry only the
            // latest Authorization with its Bearer prefix and exactly one DealerID, which
            // Assert.Single checks.
            _client.AddOauthTokenHeader("first");
            _client.SetDealerIdHeader("D1");
            await _client.ExecuteGet<VerifyDealerAccessResponseObject>(ServiceConstants.ServiceVerifyDealerAccessTag, _baseUrl + "/api/a");
            _client.AddOauthTokenHeader("second");
            _client.SetDealerIdHeader("D2");
            await _client.ExecuteGet<VerifyDealerAccessResponseObject>(ServiceConstants.ServiceVerifyDealerAccessTag, _baseUrl + "/api/a");

            Assert.Equal(("Bearer first", "D1"), (_requests[0].Authorization, Assert.Single(_requests[0].DealerIds)));
            Assert.Equal(("Bearer second", "D2"), (_requests[1].Authorization, Assert.Single(_requests[1].DealerIds)));
        }

        [Fact]
        public async Task RefusedTokenIsRenewedAndTheCallRepeated()
        {
            // The refresh request goes to ServiceDomain plus /token, so the domain is pointed at
            // the listener.
            ServiceConstants.ServiceDomain = _baseUrl;
            AuthenticationInstance.Instance.RefreshToken = "r1";
            _client.AddOauthTokenHeader("expired");
            // Three replies are queued: the 401 for the first try, the token response, then the
            // success of the repeated call.
            _replies.Enqueue((401, "{\"Message\":\"Authorization has been denied for this request.\"}"));
            _replies.Enqueue((200, "{\"access_token\":\"fresh\",\"refresh_token\":\"r2\"}"));
            _replies.Enqueue((200, "true"));

            await _client.ExecuteGet<VerifyDealerAccessResponseObject>(ServiceConstants.ServiceVerifyDealerAccessTag, _baseUrl + "/api/a");

            Assert.Equal(new[] { "/api/a", "/token", "/api/a" }, _requests.Select(r => r.Path));
            Assert.Equal("grant_type=refresh_token&refresh_token=r1", _requests[1].Body);
            Assert.Equal("Bearer fresh", _requests[2].Authorization);
            // The 401 raises no event of its own; only the refresh and the repeated call are
            // reported, and the new refresh token r2 replaces r1.
            Assert.Equal(new[] { ServiceConstants.ServiceServiceRefreshTokenTag, ServiceConstants.ServiceVerifyDealerAccessTag }, _events.Select(e => e.Args.Tag));
            Assert.Equal("r2", AuthenticationInstance.Instance.RefreshToken);
        }
    }
}
