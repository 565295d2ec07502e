// Stand-in for the phone: starts the app's main activity on the Android stand-in, takes a person's
// commands (tap, longpress, type, check, item, select, back, photo, scan) and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Android.Core.Views;
using ZXing.Mobile;

namespace VehicleAppraisal.Device
{
	public class Phone
	{
		public const string Help = "commands: screen | tap ID|TEXT | longpress ID|TEXT | type ID TEXT | check ID on|off | item ID N | select ID N | back | photo FILE | scan TEXT | quit";

		public TimeSpan IdleTimeout { get; set; } = TimeSpan.FromSeconds(30);

		readonly HashSet<ActivityRequest> _shownRequests = new HashSet<ActivityRequest>();

		// HTTP requests still in flight keep the phone busy (the HttpClient's active-requests meter).
		static long _activeRequests;
		static readonly System.Diagnostics.Metrics.MeterListener _requestListener = ListenToRequests();

		// Timers the app set (a text field's filter or search pause, a second) keep the phone busy until
		// they fire, as a person waits for the drop-down that follows the pause. Timers still set after
		// a few seconds are those the libraries keep (the HTTP client's connection clean-up): not work.
		static long _lastingTimers;
		const int TimerWaitMillis = 3000;

		static System.Diagnostics.Metrics.MeterListener ListenToRequests()
		{
			var listener = new System.Diagnostics.Metrics.MeterListener
			{
				InstrumentPublished = (instrument, l) =>
				{
					if (instrument.Meter.Name == "System.Net.Http" && instrument.Name == "http.client.active_requests")
						l.EnableMeasurementEvents(instrument);
				}
			};
			listener.SetMeasurementEventCallback<long>((instrument, change, tags, state) => System.Threading.Interlocked.Add(ref _activeRequests, change));
			listener.Start();
			return listener;
		}

		/// <summary>Starts the app as a tap on its icon does, and returns the first screen.</summary>
		public string Start()
		{
			// The phone's locale, an Australian dealer's phone: the app formats amounts and dates with it.
			System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-AU");
			_lastingTimers = System.Threading.Timer.ActiveCount;
			DeviceHost.StartMainActivity(typeof(VehicleAppraisal.Android.MainActivity).Assembly);
			return Settle(null);
		}

		/// <summary>Runs one command line and returns what the screen shows afterwards.</summary>
		public string Run(string line)
		{
			var parts = (line ?? "").Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0)
				return "";
			string error = null;
			try
			{
				error = Execute(parts[0].ToLowerInvariant(), parts.Skip(1).ToArray());
			}
			catch (Exception e) when (!(e is OutOfMemoryException))
			{
				error = "app error: " + e;
			}
			return Settle(error);
		}

		string Settle(string error)
		{
			var output = new StringBuilder();
			if (error != null)
				output.AppendLine("! " + error);
			try
			{
				// A scan waiting for its barcode waits for the person, not for work: that is idle too
				// once no request is in flight.
				var watch = System.Diagnostics.Stopwatch.StartNew();
				bool idle;
				while (!(idle = DeviceHost.RunUntilIdle(TimeSpan.FromMilliseconds(250), () => System.Threading.Volatile.Read(ref _activeRequests) > 0 || TimerPending(watch)))
					&& !(ScanRequests.HasPending && System.Threading.Volatile.Read(ref _activeRequests) == 0) && watch.Elapsed < IdleTimeout)
				{
				}
				if (!idle && !ScanRequests.HasPending)
					output.AppendLine("! still busy after " + IdleTimeout.TotalSeconds + " s");
			}
			catch (Exception e)
			{
				output.AppendLine("! app error: " + e);
			}
			output.Append(Screen());
			return output.ToString();
		}

		static bool TimerPending(System.Diagnostics.Stopwatch watch)
		{
			long timers = System.Threading.Timer.ActiveCount;
			if (timers < _lastingTimers || watch.ElapsedMilliseconds > TimerWaitMillis)
				_lastingTimers = timers;
			return timers > _lastingTimers;
		}

		string Execute(string command, string[] args)
		{
			switch (command)
			{
				case "screen":
					return null;
				case "tap":
					DeviceHost.Tap(Find(Rest(args, 0)));
					return null;
				case "longpress":
					Find(Rest(args, 0)).PerformLongClick();
					return null;
				case "type":
					if (Find(Arg(args, 0)) is DatePicker picker && DateTime.TryParse(args.Length > 1 ? args[1] : "", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var date))
						picker.UpdateDate(date.Year, date.Month - 1, date.Day);
					else
						Input(Find(Arg(args, 0))).Type(args.Length > 1 ? args[1] : "");
					return null;
				case "check":
					var checkable = Checkable(Find(Arg(args, 0)));
					if (checkable.Checked != (Arg(args, 1).ToLowerInvariant() == "on"))
						DeviceHost.Tap(checkable);
					return null;
				case "item":
					return Item(Arg(args, 0), Number(args, 1));
				case "select":
					Select(Find(Arg(args, 0)), Number(args, 1));
					return null;
				case "back":
					if (ScanRequests.HasPending)
						ScanRequests.Cancel();
					else
						DeviceHost.PressBack();
					return null;
				case "photo":
					return Photo(Rest(args, 0));
				case "scan":
					return ScanRequests.Answer(Rest(args, 0)) ? null : "no scan is waiting";
				default:
					return Help;
			}
		}

		static string Arg(string[] args, int index) => args.Length > index ? args[index] : throw new ArgumentException(Help);

		static string Rest(string[] args, int index) => string.Join(" ", args.Skip(index)).Trim() is var text && text.Length > 0 ? text : throw new ArgumentException(Help);

		static int Number(string[] args, int index) => int.TryParse(Arg(args, index), out var n) ? n : throw new ArgumentException(Help);

		#region Finding views

		/// <summary>The window a person is looking at: the top dialog, else the activity.</summary>
		static View TopRoot()
		{
			var dialog = DeviceHost.OpenWindows.OfType<Dialog>().LastOrDefault();
			return dialog?.Window.DecorView ?? DeviceHost.CurrentActivity?.Window.DecorView;
		}

		/// <summary>
		/// A visible view by id name ("a/b" looks for b inside a), else by its text: a button, menu or
		/// list item that says it.
		/// </summary>
		static View Find(string name)
		{
			var root = TopRoot() ?? throw new InvalidOperationException("nothing on screen");
			View found = root;
			foreach (var part in name.Split('/'))
			{
				// A view without an id (a chart the code adds) is named by its class.
				// A number after a list names its item N ("list/2/check" is the check box of item 2).
				if (found is RecyclerView list && int.TryParse(part, out var position))
					found = list.FindViewHolderForAdapterPosition(position)?.ItemView;
				else
				found = DeviceHost.FindVisibleView(found, part) ?? DeviceHost.VisibleTree(found).Select(t => t.View).FirstOrDefault(v => v.Id <= 0 && v.GetType().Name == part);
				if (found == null)
					break;
			}
			if (found != null)
				return found;
			found = DeviceHost.VisibleTree(root).Select(t => t.View).OfType<TextView>()
				.FirstOrDefault(v => string.Equals(v.Text?.Trim(), name, StringComparison.OrdinalIgnoreCase));
			return found ?? throw new ArgumentException("no view '" + name + "' on screen");
		}

		static T Descendant<T>(View view) where T : View =>
			view as T ?? DeviceHost.VisibleTree(view).Select(t => t.View).OfType<T>().FirstOrDefault()
			?? throw new ArgumentException(Describe(view) + " has no " + typeof(T).Name);

		static EditText Input(View view) => Descendant<EditText>(view);

		static CompoundButton Checkable(View view) => Descendant<CompoundButton>(view);

		#endregion

		#region Lists and pickers

		string Item(string name, int position)
		{
			var popup = DeviceHost.OpenWindows.OfType<ListPopupWindow>().LastOrDefault();
			if (name == "popup" || (popup != null && DeviceHost.FindVisibleView(TopRoot(), name) == null))
				return popup != null && popup.PerformItemClick(position) ? null : "no popup item " + position;
			var view = Find(name);
			switch (view)
			{
				case RecyclerView list:
					var holder = list.FindViewHolderForAdapterPosition(position) ?? throw new ArgumentException("no item " + position);
					DeviceHost.Tap(holder.ItemView);
					return null;
				case ListView listView:
					listView.PerformItemClick(listView.GetChildAt(position), position, listView.Adapter.GetItemId(position));
					return null;
				default:
					return Item(Descendant<RecyclerView>(view), position);
			}
		}

		string Item(RecyclerView list, int position)
		{
			var holder = list.FindViewHolderForAdapterPosition(position) ?? throw new ArgumentException("no item " + position);
			DeviceHost.Tap(holder.ItemView);
			return null;
		}

		static void Select(View view, int position)
		{
			switch (view)
			{
				case Spinner spinner:
					spinner.SetSelection(position);
					break;
				case ViewPager pager:
					pager.CurrentItem = position;
					break;
				case TabLayout tabs:
					(tabs.GetTabAt(position) ?? throw new ArgumentException("no tab " + position)).Select();
					break;
				case RadioGroup group:
					var buttons = DeviceHost.VisibleTree(group).Select(t => t.View).OfType<RadioButton>().ToList();
					// A person taps the button: it is checked and its click handlers run.
					DeviceHost.Tap(buttons[position]);
					break;
				default:
					var inner = DeviceHost.VisibleTree(view).Select(t => t.View).FirstOrDefault(v => v is Spinner || v is ViewPager || v is TabLayout || v is RadioGroup);
					Select(inner ?? throw new ArgumentException(Describe(view) + " has nothing to select"), position);
					break;
			}
		}

		#endregion

		/// <summary>Answers the oldest camera or gallery request with a picture file.</summary>
		static string Photo(string file)
		{
			var path = Path.GetFullPath(file);
			if (!File.Exists(path))
				return "no file " + path;
			var request = DeviceHost.PendingRequests.FirstOrDefault();
			if (request == null)
				return "no camera or gallery request is waiting";
			if (request.OutputPath != null)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(request.OutputPath));
				File.Copy(path, request.OutputPath, true);
				DeviceHost.AnswerRequest(request, Result.Ok);
			}
			else
			{
				DeviceHost.AnswerRequest(request, Result.Ok, new Intent().SetData(global::Android.Net.Uri.FromFile(new Java.IO.File(path))));
			}
			return null;
		}

		#region Printing

		/// <summary>The toolbar, the top fragment, any dialog or popup, and the toasts shown.</summary>
		public string Screen()
		{
			var output = new StringBuilder();
			var activity = DeviceHost.CurrentActivity;
			if (activity == null)
				return "(the app is closed)\n";
			output.AppendLine("== " + activity.GetType().Name + " / " + ((activity as BaseActivity)?.ContentFragment?.GetType().Name ?? "-"));
			Print(output, activity.Window.DecorView);
			foreach (var window in DeviceHost.OpenWindows)
			{
				switch (window)
				{
					case Dialog dialog:
						output.AppendLine("== dialog " + dialog.GetType().Name + (string.IsNullOrEmpty(dialog.Title) ? "" : " \"" + dialog.Title + "\""));
						Print(output, dialog.Window.DecorView);
						break;
					case ListPopupWindow popup:
						output.AppendLine("== popup (item popup N)");
						for (int i = 0; i < popup.Adapter?.Count; i++)
							output.AppendLine("  [" + i + "] " + popup.Adapter.GetItem(i));
						break;
				}
			}
			foreach (var toast in DeviceHost.TakeToasts())
				output.AppendLine("== toast \"" + toast.Text + "\"");
			// What the app asked another app for (a viewer, the dialler, ...), once; a chooser shows its target.
			foreach (var request in DeviceHost.PendingRequests.Where(r => _shownRequests.Add(r)))
			{
				var intent = request.Intent.GetParcelableExtra("android.intent.extra.INTENT") as Intent ?? request.Intent;
				output.AppendLine("== asks another app: " + intent.Action + (intent.Type != null ? " " + intent.Type : "") + (intent.Data != null ? " " + intent.Data : ""));
			}
			return output.ToString();
		}

		static void Print(StringBuilder output, View root)
		{
			var shownDepth = new Dictionary<View, int>();
			foreach (var (view, _) in DeviceHost.VisibleTree(root))
			{
				int depth = 0;
				for (var parent = view.Parent as View; parent != null; parent = parent.Parent as View)
				{
					if (shownDepth.TryGetValue(parent, out var d))
					{
						depth = d + 1;
						break;
					}
				}
				var item = ListPosition(view);
				var line = Describe(view);
				if (item == null && DeviceHost.IdName(view.Id) == null && !(view is TextView text && !string.IsNullOrEmpty(text.Text)) && !(view is Com.Telerik.Widget.Chart.Visualization.Common.RadChartViewBase) && !(view is DatePicker))
					continue;
				shownDepth[view] = depth;
				output.Append(new string(' ', 2 * depth)).AppendLine((item != null ? "[" + item + "] " : "") + line);
			}
		}

		static int? ListPosition(View view)
		{
			if (view.Parent is RecyclerView list)
			{
				var position = list.GetChildViewHolder(view)?.AdapterPosition ?? -1;
				return position >= 0 ? position : (int?)null;
			}
			if (view.Parent is ListView listView)
				return listView.IndexOfChild(view);
			return null;
		}

		static string Describe(View view)
		{
			var line = new StringBuilder();
			line.Append(DeviceHost.IdName(view.Id) ?? "-").Append("  ").Append(view.GetType().Name);
			if (view is TextView text)
			{
				line.Append("  \"").Append(text.Text?.Replace("\n", "\\n")).Append('"');
				if (view is EditText && string.IsNullOrEmpty(text.Text) && !string.IsNullOrEmpty(text.Hint))
					line.Append(" (hint \"").Append(text.Hint).Append("\")");
				if (!string.IsNullOrEmpty(text.Error))
					line.Append(" error \"").Append(text.Error).Append('"');
			}
			if (view is Com.Telerik.Widget.Chart.Visualization.Common.RadChartViewBase chart)
				foreach (var series in chart.Series)
					line.Append("  [").Append(string.Join(" / ", series.DataPoints.Select(p => (p as Com.Telerik.Widget.Chart.Engine.DataPoints.SingleValueDataPoint)?.Value))).Append(series.IsSelected ? "] selected" : "]");
			if (view is global::Android.Webkit.WebView web && web.Url != null)
				line.Append("  ").Append(web.Url);
			if (view is DatePicker datePicker)
				line.Append("  ").Append(datePicker.DateTime.ToString("yyyy-MM-dd"));
			// An image view shows its drawable resource (an icon such as @selectedicon) or, for a photo, its size.
			if (view is ImageView image && image.Drawable?.ResourceName != null)
				line.Append("  @").Append(image.Drawable.ResourceName);
			else if (view is ImageView photo && photo.Drawable is global::Android.Graphics.Drawables.BitmapDrawable picture && picture.Bitmap != null)
				line.Append("  (picture ").Append(picture.Bitmap.Width).Append('x').Append(picture.Bitmap.Height).Append(')');
			if (view is CompoundButton checkable)
				line.Append(checkable.Checked ? " [x]" : " [ ]");
			if (!view.Enabled)
				line.Append(" (disabled)");
			return line.ToString();
		}

		#endregion
	}
}
