// Stand-in for Mono.Android's Java.Net.HttpURLConnection: keeps the request's address, headers and
// time-outs, and performs the request through System.Net.Http when its response is read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace Java.Net
{
	public class URL : Java.Lang.Object
	{
		public URL(string spec) { Spec = spec; }
		public string Spec { get; }
		public override string ToString() => Spec;
		public URLConnection OpenConnection() => new HttpURLConnection(this);
	}

	public abstract class URLConnection : Java.Lang.Object
	{
		protected URLConnection(URL url) { Url = url; }
		public URL Url { get; }
		public int ConnectTimeout { get; set; }
		public int ReadTimeout { get; set; }
		public abstract Stream InputStream { get; }
		public abstract void SetRequestProperty(string key, string value);
	}

	public class HttpURLConnection : URLConnection
	{
		public const int HttpOk = 200;

		static readonly HttpClient _client = new HttpClient();
		readonly Dictionary<string, List<string>> _headers = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
		HttpResponseMessage _response;

		public HttpURLConnection(URL url) : base(url) { }

		public string RequestMethod { get; set; } = "GET";

		public override void SetRequestProperty(string key, string value) => _headers[key] = new List<string> { value };

		public void Connect()
		{
			if (_response != null)
				return;
			var request = new HttpRequestMessage(new HttpMethod(RequestMethod), Url.Spec);
			foreach (var header in _headers)
				request.Headers.TryAddWithoutValidation(header.Key, header.Value);
			// Both time-outs are summed into one limit for the whole exchange, and 100 seconds is
			// used when both are zero, unlike Java, where a zero time-out means no limit.
			using (var cts = new System.Threading.CancellationTokenSource(ConnectTimeout + ReadTimeout > 0 ? ConnectTimeout + ReadTimeout : 100000))
				_response = _client.SendAsync(request, cts.Token).GetAwaiter().GetResult();
		}

		public int ResponseCode
		{
			get
			{
				Connect();
				return (int)_response.StatusCode;
			}
		}

		public override Stream InputStream
		{
			get
			{
				Connect();
				if (!_response.IsSuccessStatusCode)
					throw new Java.IO.IOException("HTTP " + (int)_response.StatusCode + " for " + Url.Spec);
				return _response.Content.ReadAsStreamAsync().GetAwaiter().GetResult();
			}
		}
	}
}
