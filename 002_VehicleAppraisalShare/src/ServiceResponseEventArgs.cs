/*
 * Carries the result of one tagged service call: tag, URL, raw response text, HTTP message and
 * parsed object, with URL and text starting empty.
 */
using System.Net.Http;

namespace VehicleAppraisal.Share
{
	public class ServiceResponseEventArgs<TResponseObject> : System.EventArgs
		where TResponseObject : BaseResponseObject
	{
		public string Tag { get; set; }

		public string Url { get; set; }

		public string ResponseString { get; set; }

		public HttpResponseMessage ResponseMessage { get; set; }

		public TResponseObject ResponseObject { get; set; }

		public ServiceResponseEventArgs(string tag)
		{
			Tag = tag;
			Url = "";
			ResponseString = "";
		}
	}
}
