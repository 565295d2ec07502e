/*
 * A text field that pops up a list of DataSource titles matching what the user types. Each edit
 * cancels any pending filter and restarts a timer. When the timer elapses, the current text
 * filters DataSource by case-insensitive substring, and the result is posted to the main thread,
 * where it is shown only if the field still has focus. Gaining focus shows the full list after a
 * short delay, and losing focus normalises the input against DataSource. Picking a row copies its
 * title into the field and raises ItemClick. _filterText, _filterTimer and _filteredList carry
 * state between these steps.
 */
using Android.Content;
using Android.Text;
using System;
using System.Linq;
using Android.OS;
using Android.Text.Style;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Util;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    public class AutoCompleteTextField : AndroidTextField
    {
        #region Properties
        /// <summary>
        /// Milliseconds to wait after the field gains focus before listing items with an empty
        /// filter.
        /// </summary>
        private const int FocusDelay = 50;
        /// <summary>
        /// Milliseconds of pause in typing before filtering runs; each edit restarts this wait.
        /// </summary>
        private const int FilterDelay = 1000;

        /// <summary>
        /// Text the next timer run filters by; empty selects the whole DataSource.
        /// </summary>
        private string _filterText;
        private System.Timers.Timer _filterTimer;
        private System.Timers.ElapsedEventHandler _timeElapsed;
        private ImageView _imageView;
        private ListPopupWindow _popupWindow;
        /// <summary>
        /// Items behind the popup's rows, in adapter order, so a clicked row position indexes this
        /// list rather than DataSource.
        /// </summary>
        private System.Collections.Generic.List<IDropDownItem> _filteredList;

        public System.Collections.Generic.List<IDropDownItem> DataSource { get; private set; }

        public bool AllowItemInDataSourceOnly { get; set; }

        /// <summary>
        /// Index of the first DataSource item whose title equals Input ignoring case, or -1 when
        /// none matches or DataSource is null or empty; setting an out-of-range index such as -1
        /// clears Input.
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
                var position = SelectedItemPosition;

                if (position < 0) return null;

                return DataSource?[position];
            }
        }

        public int DefaultItemPosition { get; set; }

        public event EventHandler<DropDownItemClickEventArgs> ItemClick;
        public event EventHandler TextChanged;
        #endregion

        #region  Builder
        protected AutoCompleteTextField(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public AutoCompleteTextField(Context context) : base(context)
        {
        }

        public AutoCompleteTextField(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public AutoCompleteTextField(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Inflates the layout, wires the EditText events that drive filtering, and sets the
        /// defaults: no default item, and only DataSource titles are kept.
        /// </summary>
        protected override void IntializeTextField(Context context)
        {
            global::Android.Views.View.Inflate(context, Resource.Layout.control_autocomplete_text_field_view, this);

            _vLayout = FindViewById(Resource.Id.vg_container);
            _etInput = FindViewById<EditText>(Resource.Id.et_txt_input);
            _etInput.Typeface = FontUtil.LoadFont(context, FontStyle.Regular);
            _etInput.SetSingleLine(true);
            _etInput.TextChanged += OnTextChanged;
            _etInput.AfterTextChanged += OnAfterTextChanged;
            _etInput.FocusChange += OnFocusChange;

            _imageView = FindViewById<ImageView>(Resource.Id.iv_drop_down_icon);
            _imageView.Clickable = true;
            _imageView.BringToFront();
            // Tapping the icon shows the popup at once with the current _filteredList, bypassing
            // the timer; it still shows nothing unless the field is focused.
            _imageView.Touch += (object sender, View.TouchEventArgs e) =>
            {

                _filterText = string.Empty;
                using (var h = new Handler(Looper.MainLooper))
                {
                    h.Post(ShowFilterResults);
                }
            };


            _popupWindow = new ListPopupWindow(context)
            {
                AnchorView = _etInput
            };
            _popupWindow.ItemClick += _popupWindow_ItemClick;

            _filterText = string.Empty;
            _timeElapsed = HandleElapsedEventHandler;

            DefaultItemPosition = -1;

            AllowItemInDataSourceOnly = true;
        }

        public void SetAdapter(System.Collections.Generic.List<IDropDownItem> dataSource)
        {
            // DataSource and _filteredList share one list reference until a filter builds a new
            // list.
            DataSource = dataSource;
            _filteredList = dataSource;

            var list = new System.Collections.Generic.List<string>();
            if (DataSource?.Count > 0)
            {
                foreach (var d in DataSource)
                {
                    list.Add(d.GetDropDownTitle());
                }
            }
            var adapter = new ArrayAdapter<string>(Context, Resource.Layout.simple_dropdown_item_androids, Resource.Id.t_control_dropdown_label, list);
            _popupWindow.SetAdapter(adapter);
        }

        void PerformFilter(string filterString)
        {
            if (!string.IsNullOrEmpty(filterString))
            {
                // Case-insensitive substring match; for example, filter "an" keeps "Sedan" and
                // "Van".
                _filteredList = DataSource?.Where(item => item.GetDropDownTitle().ToLower().Contains(filterString.ToLower())).ToList();
            }
            else
            {
                _filteredList = DataSource;
            }

            // Elapsed fires on a thread-pool thread, so showing the popup is posted to the main
            // looper, which owns the views.
            using (var h = new Handler(Looper.MainLooper))
            {
                h.Post(ShowFilterResults);
            }
        }

        void OnFocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // Drops any pending filter and open popup, so typing done before the focus change
            // cannot show a list afterwards.
            CancelFilter();

            if (e.HasFocus)
            {
                // An empty filter makes the short timer list every DataSource item soon after
                // focus arrives.
                _filterText = string.Empty;
                StartFilterTimer(FocusDelay);
            }
            else
            {
                // Leaving the field normalises Input to a DataSource title or clears it.
                ValidateInput();
            }
        }

        /// <summary>
        /// Runs before OnAfterTextChanged for each edit, so the pending timer is cancelled here and
        /// restarted there. Typing "a" then "b" within 1000 ms filters once, by "ab", 1000 ms after
        /// the "b". TextChanged is raised only for edits made while focused.
        /// </summary>
        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (IsFocused)
                TextChanged?.Invoke(this, new EventArgs());
            CancelFilter();
        }

        void OnAfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            _filterText = e.Editable.ToString();
            StartFilterTimer();
        }

        /// <summary>
        /// Each call creates a new timer and replaces _filterTimer; the previous timer is stopped
        /// and disposed only by CancelFilter, which OnTextChanged and OnFocusChange call first.
        /// </summary>
        void StartFilterTimer(int delay = FilterDelay)
        {
            if (_popupWindow.IsShowing)
            {
                _popupWindow.Dismiss();
            }

            _filterTimer = new System.Timers.Timer()
            {
                Interval = delay
            };
            _filterTimer.Elapsed += _timeElapsed;
            _filterTimer.Start();
        }

        private void HandleElapsedEventHandler(object sender, System.Timers.ElapsedEventArgs e)
        {
            // A System.Timers.Timer repeats by default, so stopping it first limits each start to
            // one filter run.
            _filterTimer.Stop();

            PerformFilter(_filterText);
        }

        void CancelFilter()
        {
            // With no pending timer only the popup is dismissed; nulling the field makes the next
            // call skip the timer.
            if (_filterTimer != null)
            {
                _filterTimer.Stop();
                _filterTimer.Dispose();
                _filterTimer = null;
            }

            if (_popupWindow.IsShowing)
            {
                _popupWindow.Dismiss();
            }
        }

        void _popupWindow_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            _popupWindow.Dismiss();
            // e.Position indexes _filteredList, from which ShowFilterResults built the adapter, so
            // the row and the item match.
            _etInput.Text = _filteredList[e.Position].GetDropDownTitle();
            SoftKeyboardUtil.HideKeyboard(Context, _etInput);
            ItemClick?.Invoke(this, new DropDownItemClickEventArgs()
            {
                Position = e.Position,
                Item = _filteredList[e.Position]
            });
        }

        void ShowFilterResults()
        {
            if (IsFocused)
            {
                // Blank titles are removed from _filteredList itself, not only from the adapter,
                // so adapter rows and list positions stay aligned for ItemClick.
                _filteredList = _filteredList?.Where(d => !string.IsNullOrEmpty(d.GetDropDownTitle())).ToList();
                // With no matches the popup stays hidden, since StartFilterTimer already dismissed
                // it.
                if (_filteredList?.Count > 0)
                {

                    var list = new System.Collections.Generic.List<string>();
                    foreach (var d in _filteredList)
                    {
                        if (!string.IsNullOrEmpty(d.GetDropDownTitle()))
                        {
                            list.Add(d.GetDropDownTitle());
                        }
                    }
                    var adapter = new ArrayAdapter<string>(Context, Resource.Layout.simple_dropdown_item_androids, Resource.Id.t_control_dropdown_label, list);
                    _popupWindow.SetAdapter(adapter);
                    _popupWindow.Show();
                }
            }
        }

        /// <summary>
        /// An exact title match wins, then a valid DefaultItemPosition. Otherwise Input is cleared,
        /// unless AllowItemInDataSourceOnly is false and DataSource is null or empty, the only case
        /// where free text is kept.
        /// </summary>
        void ValidateInput()
        {
            if (SelectedItemPosition >= 0)
            {
                // Rewrites Input in the item's own casing; for example, "sedan" becomes "Sedan".
                Input = DataSource[SelectedItemPosition].GetDropDownTitle();
            }
            else if (DefaultItemPosition >= 0 && DataSource.Count > DefaultItemPosition)
            {
                Input = DataSource[DefaultItemPosition].GetDropDownTitle();
            }
            else if (AllowItemInDataSourceOnly || DataSource?.Count > 0)
            {
                Input = string.Empty;
            }
        }

        public void ClearFocus()
        {
            _etInput.ClearFocus();
        }

        /// <summary>
        /// Reports the focus of the inner EditText rather than this container view.
        /// </summary>
        public bool HasFocus => _etInput.HasFocus;
        #endregion
    }
}
