using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace VehicleAppraisal.Share
{
    /// <summary>
    /// Sends the requests of a typed client and reports every outcome through its events, keyed by
    /// the request's tag; results are never returned to the caller. Clients made with the
    /// parameterless constructor share one HttpClient, so headers set on one (Authorization,
    /// DealerID) go out with the requests of all of them.
    /// </summary>
    public abstract class BaseServiceClient<TBaseResponse> where TBaseResponse : BaseResponseObject
    {
        const string DealerIdHeader = "DealerID";

        static HttpClient _sharedHttpClient;

        IMetricsManager _metricsManager;

        public event EventHandler<ServiceResponseEventArgs<TBaseResponse>> OnResponseSuccess;
        public event EventHandler<ServiceResponseEventArgs<TBaseResponse>> OnResponseFailed;
        public event EventHandler<ServiceResponseEventArgs<TBaseResponse>> OnRequestTimedOut;
        public event EventHandler<ServiceResponseEventArgs<TBaseResponse>> OnNetworkConnectionFailed;
        public event EventHandler<ServiceResponseEventArgs<TBaseResponse>> OnParseError;

        protected BaseServiceClient()
        {
            if (_sharedHttpClient == null)
            {
                _sharedHttpClient = new HttpClient();
            }
            HttpClient = _sharedHttpClient;
        }

        protected BaseServiceClient(HttpClient httpClient)
        {
            HttpClient = httpClient;
        }

        public HttpClient HttpClient { get; }

        public bool IsDebugLog { get; set; }

        /// <summary>
        /// Replaces any earlier dealer id; an empty id only removes the header.
        /// </summary>
        public void SetDealerIdHeader(string dealerId)
        {
            HttpClient.DefaultRequestHeaders.Remove(DealerIdHeader);
            if (!string.IsNullOrEmpty(dealerId))
            {
                HttpClient.DefaultRequestHeaders.Add(DealerIdHeader, dealerId);
            }
        }

        public void SetMetricsManager(IMetricsManager metricsManager)
        {
            _metricsManager = metricsManager;
        }

        public Task ExecuteGet<TResponse>(string tag, string url, CancellationTokenSource cancellationTokenSource = null) where TResponse : TBaseResponse
        {
            return Execute<TResponse>(tag, HttpMethod.Get, url, null, cancellationTokenSource);
        }

        public Task ExecutePost<TResponse>(string tag, string url, object content = null) where TResponse : TBaseResponse
        {
            return Execute<TResponse>(tag, HttpMethod.Post, url, content, null);
        }

        public Task ExecutePut<TResponse>(string tag, string url, object content) where TResponse : TBaseResponse
        {
            return Execute<TResponse>(tag, HttpMethod.Put, url, content, null);
        }

        /// <summary>
        /// Has no tag and no result; only a failure is reported, with a null tag.
        /// </summary>
        public async Task ExecuteDelete(string url)
        {
            var args = new ServiceResponseEventArgs<TBaseResponse>(null) { Url = url };
            var response = await Send(args, HttpMethod.Delete, url, null, null);
            if (response != null && !response.IsSuccessStatusCode)
            {
                RaiseFailed(args);
            }
        }

        /// <summary>
        /// The result for tags the derived client has no case for: the body deserialised into the
        /// requested type, marked successful.
        /// </summary>
        protected virtual TResponse ParseResponse<TResponse>(string tag, string responseString) where TResponse : TBaseResponse
        {
            var result = JsonConvert.DeserializeObject<TResponse>(responseString);
            if (result != null)
            {
                result.IsSuccess = true;
            }
            return result;
        }

        protected abstract TResponse ParseErrorResponse<TResponse>(string tag, string responseString) where TResponse : TBaseResponse;

        /// <summary>
        /// For replies whose body carries nothing the caller reads.
        /// </summary>
        protected TBaseResponse GetSimpleResponse<T>() where T : TBaseResponse, new()
        {
            return new T { IsSuccess = true };
        }

        async Task Execute<TResponse>(string tag, HttpMethod method, string url, object content, CancellationTokenSource cancellationTokenSource) where TResponse : TBaseResponse
        {
            var args = new ServiceResponseEventArgs<TBaseResponse>(tag) { Url = url };
            var response = await Send(args, method, url, content, cancellationTokenSource);
            if (response == null)
            {
                return;
            }

            if (!response.IsSuccessStatusCode)
            {
                RaiseFailed(args);
                return;
            }

            try
            {
                args.ResponseObject = ParseResponse<TResponse>(tag, args.ResponseString);
            }
            catch (Exception ex)
            {
                Log($"{tag}: parse failed: {ex.Message}");
            }

            if (args.ResponseObject == null)
            {
                OnParseError?.Invoke(this, args);
                return;
            }
            OnResponseSuccess?.Invoke(this, args);
        }

        /// <summary>
        /// Sends one request, renewing the token once when it is refused for an expired one. Fills
        /// the response into args; returns null after a time-out, a cancellation or a network
        /// failure, each already reported.
        /// </summary>
        async Task<HttpResponseMessage> Send(ServiceResponseEventArgs<TBaseResponse> args, HttpMethod method, string url, object content, CancellationTokenSource cancellationTokenSource)
        {
            var cancellationToken = cancellationTokenSource?.Token ?? CancellationToken.None;
            try
            {
                var response = await HttpClient.SendAsync(CreateRequest(method, url, content), cancellationToken);
                if (response.StatusCode == HttpStatusCode.Unauthorized && args.Tag != ServiceConstants.ServiceLoginTag && await RefreshToken())
                {
                    response = await HttpClient.SendAsync(CreateRequest(method, url, content), cancellationToken);
                }

                args.ResponseMessage = response;
                args.ResponseString = await response.Content.ReadAsStringAsync();
                Log($"{method} {url} {(int)response.StatusCode}");
                return response;
            }
            catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
            {
                // Cancelled by the caller, which no longer wants the result.
                return null;
            }
            catch (OperationCanceledException)
            {
                Log($"{method} {url} timed out");
                OnRequestTimedOut?.Invoke(this, args);
                return null;
            }
            catch (HttpRequestException ex)
            {
                Log($"{method} {url} failed: {ex.Message}");
                OnNetworkConnectionFailed?.Invoke(this, args);
                return null;
            }
        }

        /// <summary>
        /// A string is already a form body and goes out unchanged; anything else is sent as JSON.
        /// </summary>
        static HttpRequestMessage CreateRequest(HttpMethod method, string url, object content)
        {
            var request = new HttpRequestMessage(method, url);
            if (content is string form)
            {
                request.Content = new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded");
            }
            else if (content != null)
            {
                request.Content = new StringContent(JsonConvert.SerializeObject(content), Encoding.UTF8, "application/json");
            }
            return request;
        }

        /// <summary>
        /// Asks for a new token with the stored refresh token. On success the shared authentication
        /// instance and the Authorization header hold the new token, and OnResponseSuccess reports
        /// it under ServiceServiceRefreshTokenTag so the screens can store it.
        /// </summary>
        async Task<bool> RefreshToken()
        {
            var refreshToken = AuthenticationInstance.Instance.RefreshToken;
            if (string.IsNullOrEmpty(refreshToken))
            {
                return false;
            }

            var form = $"grant_type=refresh_token&refresh_token={Uri.EscapeDataString(refreshToken)}";
            var response = await HttpClient.SendAsync(CreateRequest(HttpMethod.Post, ServiceConstants.ServiceLoginUrl, form));
            var body = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
            {
                return false;
            }

            var login = JsonConvert.DeserializeObject<LoginResponseObject>(body);
            if (string.IsNullOrEmpty(login?.AccessToken))
            {
                return false;
            }
            login.IsSuccess = true;
            AuthenticationInstance.Instance.Token = login.AccessToken;
            AuthenticationInstance.Instance.ExpiredTime = login.ExpiredTime;
            AuthenticationInstance.Instance.RefreshToken = login.RefreshToken;
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", login.AccessToken);

            OnResponseSuccess?.Invoke(this, new ServiceResponseEventArgs<TBaseResponse>(ServiceConstants.ServiceServiceRefreshTokenTag)
            {
                Url = ServiceConstants.ServiceLoginUrl,
                ResponseString = body,
                ResponseMessage = response,
                ResponseObject = login as TBaseResponse
            });
            return true;
        }

        /// <summary>
        /// The failure result is asked for as the base type, so an ErrorResponseObject always fits.
        /// </summary>
        void RaiseFailed(ServiceResponseEventArgs<TBaseResponse> args)
        {
            args.ResponseObject = ParseErrorResponse<TBaseResponse>(args.Tag, args.ResponseString);
            _metricsManager?.TrackEvent("ServiceRequestFailed", new Dictionary<string, string>
            {
                { "Tag", args.Tag ?? "" },
                { "Url", args.Url },
                { "StatusCode", ((int)args.ResponseMessage.StatusCode).ToString() }
            });
            OnResponseFailed?.Invoke(this, args);
        }

        void Log(string message)
        {
            if (IsDebugLog)
            {
                Logger.Debug(GetType().Name, message);
            }
        }
    }
}
