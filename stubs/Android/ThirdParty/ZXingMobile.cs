// Stand-in for ZXing.Net.Mobile's Android part (ZXing.Mobile), which no registry serves here; the
// barcode result type is ZXing.Result from the real ZXing.Net package. There is no camera: the
// stand-in phone plays it, handing the text of a barcode to whichever scan is waiting (ScanRequests).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace ZXing.Mobile
{
	public class MobileBarcodeScanningOptions
	{
		public static MobileBarcodeScanningOptions Default => new MobileBarcodeScanningOptions();
	}

	/// <summary>
	/// The scans now waiting for a barcode, newest last: the stand-in phone answers the newest with the
	/// text it is given (its "camera"), or cancels it (the back key on the full-screen scanner).
	/// </summary>
	public static class ScanRequests
	{
		sealed class Request
		{
			public Action<Result> OnResult;
			public Action OnCancel;
		}

		static readonly List<Request> _pending = new List<Request>();
		static readonly object _lock = new object();

		public static bool HasPending
		{
			get { lock (_lock) return _pending.Count > 0; }
		}

		internal static object Add(Action<Result> onResult, Action onCancel)
		{
			var request = new Request { OnResult = onResult, OnCancel = onCancel };
			lock (_lock)
				_pending.Add(request);
			return request;
		}

		internal static void Remove(object request)
		{
			lock (_lock)
				_pending.Remove((Request)request);
		}

		/// <summary>Hands the barcode's text to the newest waiting scan; false when none waits.</summary>
		public static bool Answer(string text, BarcodeFormat format = BarcodeFormat.CODE_128)
		{
			Request request;
			lock (_lock)
			{
				if (_pending.Count == 0)
					return false;
				request = _pending[_pending.Count - 1];
				_pending.RemoveAt(_pending.Count - 1);
			}
			var bytes = System.Text.Encoding.UTF8.GetBytes(text ?? string.Empty);
			request.OnResult(new Result(text, bytes, new ResultPoint[0], format));
			return true;
		}

		/// <summary>Drops every waiting scan without its callbacks, as the app's process ends.</summary>
		internal static void Clear()
		{
			lock (_lock)
				_pending.Clear();
		}

		/// <summary>Cancels the newest waiting scan that can be cancelled (the full-screen scanner); false when none.</summary>
		public static bool Cancel()
		{
			Request request = null;
			lock (_lock)
			{
				for (int i = _pending.Count - 1; i >= 0; i--)
				{
					if (_pending[i].OnCancel != null)
					{
						request = _pending[i];
						_pending.RemoveAt(i);
						break;
					}
				}
			}
			if (request == null)
				return false;
			request.OnCancel();
			return true;
		}
	}

	/// <summary>Full-screen scanner: Scan completes with the barcode read, or null when cancelled.</summary>
	public class MobileBarcodeScanner
	{
		TaskCompletionSource<Result> _scan;
		object _request;

		public MobileBarcodeScanner()
		{
		}

		public static global::Android.App.Application Application { get; private set; }

		public static void Initialize(global::Android.App.Application app)
		{
			Application = app;
		}

		public Task<Result> Scan() => Scan(MobileBarcodeScanningOptions.Default);

		public Task<Result> Scan(MobileBarcodeScanningOptions options)
		{
			Cancel();
			var scan = new TaskCompletionSource<Result>();
			_scan = scan;
			_request = ScanRequests.Add(result => scan.TrySetResult(result), () => scan.TrySetResult(null));
			return scan.Task;
		}

		public void Cancel()
		{
			if (_request != null)
				ScanRequests.Remove(_request);
			_request = null;
			_scan?.TrySetResult(null);
			_scan = null;
		}
	}

	/// <summary>Scanner shown inside the app's own layout; each barcode read goes to the handler while scanning.</summary>
	public class ZXingScannerFragment : Android.Support.V4.App.Fragment
	{
		Action<Result> _handler;
		object _request;

		public ZXingScannerFragment()
		{
		}

		public MobileBarcodeScanningOptions ScanningOptions { get; set; } = MobileBarcodeScanningOptions.Default;

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// The camera preview's place.
			return new FrameLayout(Activity);
		}

		public void StartScanning(Action<Result> scanResultHandler, MobileBarcodeScanningOptions options = null)
		{
			StopScanning();
			ScanningOptions = options ?? MobileBarcodeScanningOptions.Default;
			_handler = scanResultHandler;
			ListenForBarcode();
		}

		/// <summary>Every barcode read while scanning reaches the handler, as with a running camera.</summary>
		void ListenForBarcode()
		{
			object request = null;
			request = ScanRequests.Add(result =>
			{
				if (_request != request)
					return;
				ListenForBarcode();
				_handler?.Invoke(result);
			}, null);
			_request = request;
		}

		public void StopScanning()
		{
			if (_request != null)
				ScanRequests.Remove(_request);
			_request = null;
			_handler = null;
		}

		public override void OnDestroyView()
		{
			StopScanning();
			base.OnDestroyView();
		}
	}
}
