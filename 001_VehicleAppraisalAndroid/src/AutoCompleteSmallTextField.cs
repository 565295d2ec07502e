/*
 * A text field offers a drop-down suggestion popup anchored to its EditText. Each edit cancels any
 * pending filter and starts a one-second timer; when it fires, the data source is filtered by
 * case-insensitive substring and the popup is shown on the main looper if the field still has
 * focus. Gaining focus restarts the timer with a 50 ms delay, and losing focus snaps the text to a
 * matching item, the default item, or empty. Picking a popup row writes its title into the field
 * and raises ItemClick. SetAdapter supplies the items that filtering and selection work on.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using Java.Lang;
using VehicleAppraisal.Share;
using static Android.Views.View;
using static Android.Widget.AdapterView;
using Timer = System.Timers.Timer;

namespace VehicleAppraisal.Android
{
	public class AutoCompleteSmallTextField : AndroidTextField
	{
		/// <summary>
		/// Both delays are in milliseconds.
		/// </summary>
		private const int FocusDelay = 50;
		private const int FilterDelay = 1000;
		private string _filterText;
		private Timer _filterTimer;
		/// <summary>
		/// One delegate instance is reused for every timer created.
		/// </summary>
		private System.Timers.ElapsedEventHandler _timeElapsed;
		private ImageView _imageView;
		private ListPopupWindow _popupWindow;
		/// <summary>
		/// Holds the items currently in the popup; item clicks index into it, so it must stay in
		/// the same order as the popup adapter.
		/// </summary>
		private List<IDropDownItem> _filteredList;

		public event EventHandler<DropDownItemClickEventArgs> ItemClick;

		public event EventHandler TextChanged;

		public List<IDropDownItem> DataSource { get; private set; }

		public bool AllowItemInDataSourceOnly { get; set; }

		public bool IsFilter { get; set; }

		/// <summary>
		/// Derived from the text each time: the first DataSource item whose title equals Input
		/// ignoring case, or -1 with no data or no match. The setter writes that item's title, or
		/// clears the text when out of range; with three items, 3 or -1 clears.
		/// </summary>
		public int SelectedItemPosition
		{
			get
			{
				if (DataSource?.Count > 0)
				{
					return DataSource.FindIndex(item => item.GetDropDownTitle().ToUpper() == Input.ToUpper());
				}

				return -1;
			}
			set
			{
				if (DataSource?.Count > value && value > -1)
				{
					Input = DataSource[value].GetDropDownTitle();
				}
				else
				{
					Input = string.Empty;
				}
			}
		}

		public IDropDownItem SelectedItem
		{
			get
			{
				var selectedPosition = SelectedItemPosition;
				return selectedPosition >= 0 ? DataSource[selectedPosition] : null;
			}
		}

		public int DefaultItemPosition { get; set; }

		/// <summary>
		/// C# runs field initializers before any base constructor, so this value is already set if
		/// a base constructor calls the IntializeTextField override.
		/// </summary>
		protected int ResourceId = Resource.Layout.autocomplete_small_text_field;

		protected AutoCompleteSmallTextField(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference,
			transfer)
		{
		}

		public AutoCompleteSmallTextField(Context context) : base(context)
		{
		}

		public AutoCompleteSmallTextField(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public AutoCompleteSmallTextField(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs,
			defStyle)
		{
		}

		protected override void IntializeTextField(Context context)
		{
			Inflate(context, ResourceId, this);

			_vLayout = FindViewById(Resource.Id.layout);
			_etInput = FindViewById<EditText>(Resource.Id.etInput);
			_etInput.Typeface = FontUtil.LoadFont(context, 1);
			_etInput.TextSize = 14;
			_etInput.SetSingleLine(true);
			// TextChanged fires before AfterTextChanged on each edit, so every keystroke cancels
			// the old timer and then starts a fresh one; filtering waits for a one-second pause in
			// typing.
			_etInput.TextChanged += OnTextChanged;
			_etInput.AfterTextChanged += OnAfterTextChanged;
			_etInput.FocusChange += OnFocusChange;

			_imageView = FindViewById<ImageView>(Resource.Id.ivRightImage);
			_imageView.Clickable = true;

			_imageView.BringToFront();

			// Posts ShowPopupItems to the main looper, showing the current filtered list with no
			// focus check.
			_imageView.Touch += (sender, e) =>
			{
				//Workaround for popup items that ShowPopupItems displays from the currently filtered 
				//item list. the code has been modified to redraw the filtered list
				using (var handler = new Handler(Looper.MainLooper))
					handler.Post(() =>
					{
						ShowPopupItems();
					});
			};


			_popupWindow = new ListPopupWindow(context) { AnchorView = _etInput };
			_popupWindow.ItemClick += _popupWindow_ItemClick;

			_filterText = string.Empty;
			_timeElapsed = new System.Timers.ElapsedEventHandler(HandleElapsedEventHandler);

			//Default parameters
			DefaultItemPosition = -1;
			// With this true, ValidateInput clears text that matches no item.
			AllowItemInDataSourceOnly = true;
			IsFilter = true;
		}

		/// <summary>
		/// Replaces the data and resets the filtered list to the same full list. When IsFilter is
		/// false the timer never filters, so the popup is opened here instead with every title.
		/// </summary>
		public void SetAdapter(List<IDropDownItem> dataSource)
		{
			DataSource = dataSource;
			_filteredList = dataSource;

			List<string> items = new List<string>();

			if (DataSource?.Count > 0)
			{
				foreach (IDropDownItem item in DataSource)
				{
					items.Add(item.GetDropDownTitle());
				}
			}
				

			ArrayAdapter<string> adapter = new ArrayAdapter<string>(Context, Resource.Layout.simple_spinner_dropdown_item, Resource.Id.textview, items);
			_popupWindow.SetAdapter(adapter);

			if (!IsFilter)
			{
				using (var handler = new Handler(Looper.MainLooper))
					handler.Post(() =>
					{
						ShowPopupItems();
					});
			}

		}

		private void PerformFilter(string filterString)
		{
			if (!string.IsNullOrEmpty(filterString))
			{
				// Case-insensitive substring, e.g. "ab" matches "Cab".
				_filteredList = DataSource?.Where(item => item.GetDropDownTitle().ToLower().Contains(filterString.ToLower())).ToList();
			}
			else
			{
				_filteredList = DataSource;
			}

			// System.Timers.Timer raises Elapsed on a thread-pool thread, so popup work is posted
			// to the main looper.
			using (var handler = new Handler(Looper.MainLooper))
				handler.Post(() =>
				{
					ShowFilterResults();
				});

		}

		private void OnFocusChange(object sender, FocusChangeEventArgs e)
		{
			CancelFilter();

			if (e.HasFocus)
			{
				StartFilterTimer(FocusDelay);
			}
			else
			{
				// Losing focus only snaps the text when filtering is on.
				if(IsFilter) ValidateInput();
			}
		}

		private void OnTextChanged(object sender, TextChangedEventArgs e)
		{
			// Raised only while focused, so text set while the field lacks focus does not raise
			// it.
			if (IsFocused) TextChanged?.Invoke(this, new EventArgs());
			CancelFilter();
		}

		private void OnAfterTextChanged(object sender, AfterTextChangedEventArgs e)
		{
			_filterText = e.Editable.ToString();
			StartFilterTimer();
		}

		private void StartFilterTimer(int delay = FilterDelay)
		{
			if (_popupWindow.IsShowing)
				_popupWindow.Dismiss();
			_filterTimer = new Timer { Interval = delay };
			_filterTimer.Elapsed += _timeElapsed;
			_filterTimer.Start();
		}

		private void HandleElapsedEventHandler(object sender, System.Timers.ElapsedEventArgs e)
		{
			// AutoReset defaults to true; stopping here makes each timer fire once.
			_filterTimer.Stop();
			if (IsFilter)
			{
				PerformFilter(_filterText);
			}
		}

		private void CancelFilter()
		{
			if (_filterTimer != null)
			{
				_filterTimer.Stop();
				_filterTimer.Dispose();
				_filterTimer = null;
			}

			if (_popupWindow.IsShowing)
				_popupWindow.Dismiss();
		}

		private void _popupWindow_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			_popupWindow.Dismiss();
			// Setting the text runs the text watchers, so a new filter timer starts with the
			// chosen title. The reported Position is the index in the filtered list, not in
			// DataSource.
			_etInput.Text = _filteredList[e.Position].GetDropDownTitle();
			SoftKeyboardUtil.HideKeyboard(Context, _etInput);

			ItemClick?.Invoke(this, new DropDownItemClickEventArgs
			{
				Position = e.Position,
				Item = _filteredList[e.Position]
			});
		}

		private void ShowFilterResults()
		{
			if (this.IsFocused)
			{
				if (_filteredList?.Count > 0)
				{
					ShowPopupItems();
				}
			}
		}

		private void ShowPopupItems()
		{
			if (_filteredList == null)
				return;

			// Empty titles are removed from _filteredList itself, so popup row positions match its
			// indices.
			_filteredList = _filteredList.Where(item => !string.IsNullOrEmpty(item.GetDropDownTitle())).ToList();

			List<string> items = new List<string>();

			foreach (var item in _filteredList)
			{
				if(!string.IsNullOrEmpty(item.GetDropDownTitle()))
				{
					items.Add(item.GetDropDownTitle());
				}
			}

			ArrayAdapter<string> adapter = new ArrayAdapter<string>(Context, Resource.Layout.simple_spinner_dropdown_item, Resource.Id.textview, items);
			_popupWindow.SetAdapter(adapter);
			_popupWindow.Show();


		}

		/// <summary>
		/// Exact matches ignoring case are rewritten in the item's own casing, e.g. "abc" becomes
		/// "ABC". Otherwise the default item is used if in range, else the text is cleared unless
		/// AllowItemInDataSourceOnly is false and there are no items.
		/// </summary>
		private void ValidateInput()
		{
			if (SelectedItemPosition >= 0)
			{
				Input = DataSource[SelectedItemPosition].GetDropDownTitle(); //select found item
			}
			else if (DefaultItemPosition >= 0 && DataSource.Count > DefaultItemPosition)
			{
				Input = DataSource[DefaultItemPosition].GetDropDownTitle(); //select default item
			}
			else if (AllowItemInDataSourceOnly || DataSource?.Count > 0)
			{
				Input = string.Empty; //clear editext
			}
		}

	}
}
