/*
 * A text field with a delayed search and a drop-down list of results. When the text changes while
 * focused, a one-second timer starts. When the timer fires, a loading bar shows and PerformSearch
 * is raised with the text and a cancellation source. The handler later calls SetResult, which
 * shows the result titles in a popup. A new edit, a focus change or arriving results cancel the
 * timer, hide the loader, and cancel and replace the cancellation source. Picking an item can copy
 * its title into the field, hides the keyboard and raises ItemClick.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using AndroidView = Android.Views.View;
using Java.Lang;
using System.Timers;
using System.Threading;
using Android.Support.V4.Widget;

namespace VehicleAppraisal.Android
{
    public class SearchTextField : AndroidTextField
    {
        public event EventHandler<PerformSearchEventArgs> PerformSearch;
        public event EventHandler<DropDownItemClickEventArgs> ItemClick;
        public event System.Action TextChanged;
        public List<IDropDownItem> DataSource { get; private set; }
        public bool SetInputOnItemSelected { get; set; }

        /// <summary>
        /// Milliseconds, because it is used as the Timer Interval.
        /// </summary>
        const int SearchDelay = 1000;

        bool _isSearching;
        string _searchText;
        /// <summary>
        /// Handed out with each PerformSearch. CancelCurrentSearchRequest cancels it and swaps in a
        /// fresh one, so a source that has been handed out is only ever cancelled, never reused.
        /// </summary>
        CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        System.Timers.Timer _searchTimer;
        /// <summary>
        /// One delegate instance is kept so the same handler can be attached to each new timer.
        /// </summary>
        ElapsedEventHandler _timeElapsed;
        ListPopupWindow _popupWindow;
        ContentLoadingProgressBar _pbLoading;

        protected SearchTextField(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {

        }

        public SearchTextField(Context context) : base(context) { }
        public SearchTextField(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public SearchTextField(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

        protected override void IntializeTextField(Context context)
        {
            Inflate(context, Resource.Layout.search_textfield, this);

            _vLayout = FindViewById(Resource.Id.layout_item);
            _etInput = FindViewById<EditText>(Resource.Id.et_input);
            _etInput.Typeface = FontUtil.LoadFont(context, FontType.Regular);
            _etInput.SetSingleLine(true);
            _etInput.AfterTextChanged += _etInput_AfterTextChanged;
            _etInput.FocusChange += _etInput_FocusChange;

            _popupWindow = new ListPopupWindow(context);
            // Anchoring to the input makes the result list drop down under the text.
            _popupWindow.AnchorView = _etInput;
            _popupWindow.ItemClick += _popupWindow_ItemClick;

            _pbLoading = FindViewById<ContentLoadingProgressBar>(Resource.Id.pb_loading);
            _pbLoading.Visibility = ViewStates.Gone;

            SetInputOnItemSelected = true;
            _isSearching = false;
            _searchText = string.Empty;
            _timeElapsed = new ElapsedEventHandler(HandleElapsedEventHandler);
        }

        public void SetResult(List<IDropDownItem> results)
        {
            // This may be called from a background search, so the UI work is posted with
            // RunOnUiThread. The Context must be an Activity, or the cast throws.
            DataSource = results;
            ((Activity)Context).RunOnUiThread(ShowResults);
        }

        void _etInput_FocusChange(object sender, FocusChangeEventArgs e)
        {
            CancelSearch();
        }

        /// <summary>
        /// TextChanged is raised only while focused, so text set from code while the field is
        /// unfocused raises no TextChanged. Any change cancels a pending search.
        /// </summary>
        protected override void InputTextChanged(object sender, global::Android.Text.TextChangedEventArgs e)
        {
            base.InputTextChanged(sender, e);
            if (IsFocused)
                TextChanged?.Invoke();
            CancelSearch();
        }

        void _etInput_AfterTextChanged(object sender, global::Android.Text.AfterTextChangedEventArgs e)
        {
            // The timer restarts on each edit. For example, typing "abc" quickly cancels the timer
            // twice, and the search fires one second after the last key with "abc".
            CancelSearch();
            _searchText = e.Editable.ToString();

            if (IsFocused && !_isSearching && !string.IsNullOrEmpty(_searchText))
                StartSearchTimer();
        }

        public void StartSearchTimer()
        {
            if (_popupWindow.IsShowing)
                _popupWindow.Dismiss();

            // _isSearching stays true from here until CancelSearch runs.
            _isSearching = true;
            _searchTimer = new System.Timers.Timer();
            _searchTimer.Interval = SearchDelay;
            // A System.Timers.Timer raises Elapsed on a worker thread and repeats by default. That
            // is why the handler stops the timer and marshals its UI work.
            _searchTimer.Elapsed += _timeElapsed;
            _searchTimer.Start();
        }

        /// <summary>
        /// Handle Search Delay Timer Elapsed
        /// </summary>
        public void HandleElapsedEventHandler(object sender, ElapsedEventArgs e)
        {
            (sender as System.Timers.Timer)?.Stop();

            // PerformSearch is raised on the timer's worker thread, so subscribers must switch to
            // the UI thread themselves before touching views.
            if (PerformSearch != null)
            {
                ((Activity)Context).RunOnUiThread(ShowLoading);
                // This passes the current source. A later CancelSearch cancels this exact source,
                // letting the handler drop a result that is no longer wanted.
                PerformSearch?.Invoke(this, new PerformSearchEventArgs(_searchText, _cancellationTokenSource));
            }
        }

        public void CancelSearch()
        {
            _isSearching = false;

            // The timer is stopped, disposed and dropped so a waiting timer cannot start a search
            // for text that has since changed.
            if (_searchTimer != null)
            {
                _searchTimer.Stop();
                _searchTimer.Dispose();
                _searchTimer = null;
            }

            ((Activity)Context).RunOnUiThread(HideLoading);
            CancelCurrentSearchRequest();
        }

        void CancelCurrentSearchRequest()
        {
            if (_cancellationTokenSource == null)
                return;

            // Interlocked.Exchange swaps the field in one step, so later searches get the fresh
            // source. The using block disposes the old source after cancelling it.
            using (var currentSource = Interlocked.Exchange(ref _cancellationTokenSource, new CancellationTokenSource()))
            {
                currentSource.Cancel();
            }
        }

        void _popupWindow_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            _popupWindow.Dismiss();

            // SetInputOnItemSelected defaults to true in IntializeTextField.
            if (SetInputOnItemSelected)
                _etInput.Text = DataSource[e.Position].GetDropDownTitle();

            SoftKeyboardUtil.HideKeyboard(Context, _etInput);

            ItemClick?.Invoke(this, new DropDownItemClickEventArgs { Position = e.Position, Item = DataSource[e.Position] });
        }

        void ShowLoading()
        {
            _pbLoading.Visibility = ViewStates.Visible;
        }

        void HideLoading()
        {
            _pbLoading.Visibility = ViewStates.Gone;
        }

        void ShowResults()
        {
            // CancelSearch hides the loading bar and resets the search state. It also cancels the
            // source of the search that just finished.
            CancelSearch();

            // Null or empty results show no popup. Any earlier popup was already dismissed when
            // the timer started.
            if (DataSource?.Count > 0)
            {
                var source = new List<string>();
                foreach (var item in DataSource)
                {
                    // Items with an empty title are left out of the list.
                    if (!string.IsNullOrEmpty(item.GetDropDownTitle()))
                        source.Add(item.GetDropDownTitle());
                }

                var adapter = new ArrayAdapter<string>(Context, Resource.Layout.simple_list_item_single_choice, Resource.Id.text1, source);
                _popupWindow.SetAdapter(adapter);
                _popupWindow.Show();
                // Focus goes back to the input so the user can keep typing while the list is open.
                _etInput.RequestFocus();
            }
        }
        /// <summary>
        /// These three methods are empty. Text changes are handled by the AfterTextChanged event
        /// subscription and InputTextChanged.
        /// </summary>
        public void AfterTextChanged(IEditable s)
        {
        }

        public void BeforeTextChanged(ICharSequence s, int start, int count, int after)
        {
        }

        public void OnTextChanged(ICharSequence s, int start, int before, int count)
        {
        }

        public void Focus()
        {
            _etInput.RequestFocus();
        }

        public void SetSelection(int index)
        {
            _etInput.SetSelection(index);
        }
    }

    /// <summary>
    /// Carries the search text and the cancellation source that CancelSearch cancels when the input
    /// changes or results arrive.
    /// </summary>
    public class PerformSearchEventArgs : EventArgs
    {
        public string SearchText { get; private set; }
        public CancellationTokenSource CancellationTokenSource { get; set; }

        public PerformSearchEventArgs(string searchText, CancellationTokenSource cancellationTokenSource)
        {
            SearchText = searchText;
            CancellationTokenSource = cancellationTokenSource;
        }
    }
}
