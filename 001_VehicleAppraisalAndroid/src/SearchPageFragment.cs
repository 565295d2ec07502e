/*
 * The search tab: it sends a text search with radio-button filters to SearchShareBusiness and
 * lists the matches in a paged recycler view. It then reacts to each service response, told apart
 * by its tag string, in OnResponseSuccess and OnResponseFailed. Clicking a result, or a lone
 * first-page match, starts follow-up customer, vehicle or appraisal lookups. Their responses end
 * in one of two ways: a locked-appraisal dialog, or opening the appraisal together with a soft
 * lock. thirdPartyAppraisalId carries the chosen result's id from the click to the later customer
 * response. _appraisalResponse carries a locked appraisal from its response to the dialog's button
 * handler.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    public class SearchPageFragment : BasePagerFragment, ISearchScreen, IOnLoadMoreListener
    {
        private AndroidRecyclerView _rvResultList;
        private AndroidTextField _txtSearch;
        private AndroidTextView _lblEmpty;
        private SearchAdapter _adapter;
        private ImageButton _btnSearch;

        private RadioButton _rbRegistration;
        private RadioButton _rbVin;
        private RadioButton _rbCustomerName;
        private RadioButton _rbIncludeLost;
        private RadioButton _rbIncludeWon;

        /// <summary>
        /// Set by OnCheckChanged and read and reset by the radio buttons' click handler, to tell
        /// whether a click actually changed the checked state.
        /// </summary>
        private bool _isCheckedChangedTriggered;

        /// <summary>
        /// Set when a result is clicked or a lone match is opened. Cleared whenever a search
        /// response arrives. Read, with 0 as the default when null, when a customer lookup returns.
        /// </summary>
        private int? thirdPartyAppraisalId;

        private SearchShareBusiness _searchSB;

        protected override int FragmentLayoutResId => Resource.Layout.SearchPageFragment;

        /// <summary>
        /// The locked appraisal shown in the lock dialog; OnClick reads it again when the dialog is
        /// confirmed.
        /// </summary>
        private Appraisal _appraisalResponse;
        private AppraisalSearchResponseObject _preloadSearchData;
        private string _preloadSearchText;

        protected override void BindControls(View rootView)
        {
            // The list starts empty; every result arrives through LoadMore, whether preloaded,
            // from a new search or from a load-more request.
            _adapter = new SearchAdapter(new List<AppraisalSearchResult>(), Resource.Layout.SearchResultItem);
            _adapter.SetLoadMoreListener(this);

            _rvResultList = rootView.FindViewById<AndroidRecyclerView>(Resource.Id.rvSearchResult);
            // Tablets show results in a two-column grid, phones in a single vertical list.
            if (CompatibilityUtil.IsTablet(Context))
            {
                _rvResultList.LayoutType = RecyclerViewType.Grid;
                _rvResultList.SpanCount = 2;
            }
            else
            {
                _rvResultList.LayoutType = RecyclerViewType.ListVertical;
            }

            _rvResultList.SetAdapter(_adapter);

            _txtSearch = rootView.FindViewById<AndroidTextField>(Resource.Id.txt_searchText);
            _btnSearch = rootView.FindViewById<ImageButton>(Resource.Id.button_search);
            _rbRegistration = rootView.FindViewById<RadioButton>(Resource.Id.RadioButtonRegistration);
            _rbVin = rootView.FindViewById<RadioButton>(Resource.Id.RadioButtonVin);
            _rbCustomerName = rootView.FindViewById<RadioButton>(Resource.Id.RadioButtonCustomerName);
            _rbIncludeLost = rootView.FindViewById<RadioButton>(Resource.Id.RadioButtonIncludeLost);
            _rbIncludeWon = rootView.FindViewById<RadioButton>(Resource.Id.RadioButtonIncludeWon);
            _lblEmpty = rootView.FindViewById<AndroidTextView>(Resource.Id.lbl_errorMsg);
            _lblEmpty.Text = StringResources.LabelEmptySearch;
            // Stays hidden until a search fails or returns nothing while no results are listed.
            _lblEmpty.Visibility = ViewStates.Gone;
            _rbRegistration.Text = StringResources.RadioButtonRegistration;
            _rbVin.Text = StringResources.RadioButtonVin;
            _rbCustomerName.Text = StringResources.RadioButtonCustomerName;
            _rbIncludeLost.Text = StringResources.RadioButtonIncludeLost;
            _rbIncludeWon.Text = StringResources.RadioButtonIncludeWon;

            rootView.FindViewById<AndroidTextViewMandatory>(Resource.Id.lbl_searchText).SetTextMandatory(StringResources.LabelSearchText);
            rootView.FindViewById<AndroidTextView>(Resource.Id.lbl_searchResults).Text = StringResources.LabelResults;
            rootView.FindViewById<AndroidTextView>(Resource.Id.tv_customerName).Text = StringResources.LabelCustomerName;
            rootView.FindViewById<AndroidTextView>(Resource.Id.tv_regoNumber).Text = StringResources.LabelRegistrationNumber;
            rootView.FindViewById<AndroidTextView>(Resource.Id.customer_name).Text = StringResources.LabelCustomerName;
            rootView.FindViewById<AndroidTextView>(Resource.Id.rego_number).Text = StringResources.LabelRegistrationNumber;
        }

        protected override void InitializeFragment()
        {
            base.InitializeFragment();
            // This instance is passed in as the ISearchScreen, which is how ShowSearchError can be
            // called back.
            _searchSB = new SearchShareBusiness(this);
            // Results handed over with their search text are listed as a search of that text lists them.
            if (_preloadSearchData?.AppraisalResultList != null)
            {
                _txtSearch.Input = _preloadSearchText;
                // The second argument is true only when the list holds 99 or more entries. For
                // example, 120 preloaded results pass true, and 40 pass false.
                _adapter.LoadMore(_preloadSearchData.AppraisalResultList, _preloadSearchData.AppraisalResultList.Count >= 99);
            }
        }

        /// <summary>
        /// Only stores the values. They are shown in InitializeFragment, so this has to be called
        /// before it runs.
        /// </summary>
        public void SetPreloadSearchData(AppraisalSearchResponseObject preloadSearchData, string preloadSearchText)
        {
            _preloadSearchData = preloadSearchData;
            _preloadSearchText = preloadSearchText;
        }

        public override void OnResume()
        {
            base.OnResume();
            // All five radio buttons share the same two handlers. Each subscription here is undone
            // in OnPause, so resuming twice does not attach a handler twice.
            _btnSearch.Click += BtnSearchClick;
            _adapter.ItemClicked += SearchResultItemClicked;
            _rbRegistration.CheckedChange += OnCheckChanged;
            _rbRegistration.Click += _rbRegistration_Click;
            _rbVin.CheckedChange += OnCheckChanged;
            _rbVin.Click += _rbRegistration_Click;
            _rbCustomerName.CheckedChange += OnCheckChanged;
            _rbCustomerName.Click += _rbRegistration_Click;
            _rbIncludeLost.CheckedChange += OnCheckChanged;
            _rbIncludeLost.Click += _rbRegistration_Click;
            _rbIncludeWon.CheckedChange += OnCheckChanged;
            _rbIncludeWon.Click += _rbRegistration_Click;
        }

        public override void OnPause()
        {
            base.OnPause();
            _btnSearch.Click -= BtnSearchClick;
            _adapter.ItemClicked -= SearchResultItemClicked;
            _rbRegistration.CheckedChange -= OnCheckChanged;
            _rbRegistration.Click -= _rbRegistration_Click;
            _rbVin.CheckedChange -= OnCheckChanged;
            _rbVin.Click -= _rbRegistration_Click;
            _rbCustomerName.CheckedChange -= OnCheckChanged;
            _rbCustomerName.Click -= _rbRegistration_Click;
            _rbIncludeLost.CheckedChange -= OnCheckChanged;
            _rbIncludeLost.Click -= _rbRegistration_Click;
            _rbIncludeWon.CheckedChange -= OnCheckChanged;
            _rbIncludeWon.Click -= _rbRegistration_Click;
        }

        /// <summary>
        /// Clears the field error, the empty label and the listed results before searching.
        /// Emptying the list is what lets a lone match in the response be opened directly. The
        /// final argument is the number of results already listed: 0 here, and the adapter's
        /// current count in OnLoading.
        /// </summary>
        private async void BtnSearchClick(object sender, EventArgs e)
        {
            // Hide soft keyboard
            SoftKeyboardUtil.HideKeyboard(Context);
            _lblEmpty.Visibility = ViewStates.Gone;
            _txtSearch.Error = null;
            _adapter.DataSource.Clear();
            _adapter.NotifyDataSetChanged();

            await _searchSB.SearchAppraisal(_txtSearch.Input, _rbCustomerName.Checked, _rbVin.Checked, _rbRegistration.Checked, _rbIncludeWon.Checked, _rbIncludeLost.Checked, 0);
        }

        private void OnCheckChanged(object sender, RadioButton.CheckedChangeEventArgs e)
        {
            _isCheckedChangedTriggered = true;
        }

        /// <summary>
        /// Android raises CheckedChange before Click. A click on an unchecked button therefore sets
        /// the flag first, and the button stays checked. A click on a button that is already
        /// checked raises no CheckedChange, so the flag is still false and the button is unchecked.
        /// In effect, each option can be turned off by clicking it again. The flag is reset after
        /// every click.
        /// </summary>
        private void _rbRegistration_Click(object sender, EventArgs e)
        {
            var radioButton = sender as RadioButton;
            if (!_isCheckedChangedTriggered && radioButton != null)
            {
                radioButton.Checked = false;
            }

            _isCheckedChangedTriggered = false;
        }

        private async void SearchResultItemClicked(object sender, ItemClickEventArgs<AppraisalSearchResult> e)
        {
            // Kept so the customer lookup that this click may start can pass the id on later.
            thirdPartyAppraisalId = e.Data.ThirdPartyAppraisalId;
            // The device's Android ID goes along with the clicked result; the single-match path
            // passes null instead.
            string androidId = Settings.Secure.GetString(Context.ContentResolver, Settings.Secure.AndroidId);
            await _searchSB.HandleResultItemClick(e.Data, androidId);
        }

        protected override async void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            switch (e.Tag)
            {
                // Clearing the id here means a customer response that follows a new search does
                // not reuse an id from an earlier click.
                case "ServiceAppraisalSearchTag":
                    thirdPartyAppraisalId = null;
                    AppraisalSearchResponseObject searchResponse = e.ResponseObject as AppraisalSearchResponseObject;
                    if (searchResponse?.AppraisalResultList != null && searchResponse.AppraisalResultList.Count > 0)
                    {
                        // A single match on the first page is opened straight away instead of being
                        // listed; no device id is passed on this path.
                        if (searchResponse.AppraisalResultList.Count == 1 && _adapter.DataSource.Count == 0)
                        {
                            thirdPartyAppraisalId = searchResponse.AppraisalResultList[0].ThirdPartyAppraisalId;
                            await _searchSB.HandleResultItemClick(searchResponse.AppraisalResultList[0], null);
                        }
                        else
                        {
                            DismissProgressDialog();
                            // The same 99 rule as the preload: 99 or more results pass true to
                            // LoadMore, fewer pass false.
                            if (searchResponse.AppraisalResultList.Count >= 99)
                            {
                                _adapter.LoadMore(searchResponse.AppraisalResultList, true);
                            }
                            else
                            {
                                _adapter.LoadMore(searchResponse.AppraisalResultList, false);
                            }
                        }
                    }
                    else
                    {
                        DismissProgressDialog();
                        // If results are already listed, an empty list with false still goes to
                        // LoadMore. The empty label appears only when nothing has been listed at
                        // all.
                        if (_adapter.DataSource.Count > 0)
                        {
                            _adapter.LoadMore(new List<AppraisalSearchResult>(), false);
                        }
                        else
                        {
                            _lblEmpty.Visibility = ViewStates.Visible;
                        }
                    }

                    break;

                case "ServiceGetSearchAppraisalsTag":
                    DismissProgressDialog();
                    AppraisalResponseObject appraisalResponse = e.ResponseObject as AppraisalResponseObject;
                    if (appraisalResponse?.Appraisal != null)
                    {
                        // A locked appraisal clears IsLockingAppraisal and waits for the dialog.
                        // An unlocked one sets the flag, opens, and is given a soft lock.
                        if (appraisalResponse.Appraisal.IsLocked)
                        {
                            // gets appraisal from backend (AppraisalRetrieveTask) on search result
                            AppInstance.CurrentUser.IsLockingAppraisal = false;
                            _appraisalResponse = appraisalResponse.Appraisal;
                            ShowDialogLockedAppraisal();
                        }
                        else
                        {
                            // gets appraisal from backend (AppraisalRetrieveTask) on search result
                            AppInstance.CurrentUser.IsLockingAppraisal = true;
                            _searchSB.OpenAppraisal(appraisalResponse.Appraisal);

                            // adding softlock for AppraisalRetrieveTask results
                            AddSoftLock(appraisalResponse.Appraisal);
                        }
                    }

                    break;

                case "ServiceSearchCustomerTag":
                case "ServiceDMSCustomerSearchTag":
                    CustomerResponseObject customerData = e.ResponseObject as CustomerResponseObject;

                    if (customerData != null)
                    {
                        string androidId = Settings.Secure.GetString(Context.ContentResolver, Settings.Secure.AndroidId);
                        // With no stored id, 0 is passed.
                        _searchSB.HandleSearchCustomerResult(customerData.Customer, thirdPartyAppraisalId.GetValueOrDefault(), androidId);
                    }
                    else
                    {
                        DismissProgressDialog();
                    }

                    break;

                case "ServiceSearchVehicleTag":
                    VehicleResponseObject vehicleData = e.ResponseObject as VehicleResponseObject;
                    if (vehicleData != null)
                    {
                        await _searchSB.HandleSearchVehicleResult(vehicleData.Vehicle);
                    }
                    else
                    {
                        DismissProgressDialog();
                    }

                    break;

                case "ServiceDMSVehicleSearchTag":
                    VehicleResponseObject resultVehicleResponseObject = e.ResponseObject as VehicleResponseObject;
                    if (resultVehicleResponseObject != null)
                    {
                        // The vehicle is stored on AppraisalInstance so the DMS appraisal branch
                        // below can copy it into the appraisal it receives.
                        AppraisalInstance.Instance.Vehicle = resultVehicleResponseObject.Vehicle;
                        await _searchSB.HandleSearchVehicleResult(resultVehicleResponseObject.Vehicle);
                    }
                    else
                    {
                        DismissProgressDialog();
                    }

                    break;

                case "ServiceDMSAppraisalSearchTag":
                    DismissProgressDialog();
                    AppraisalResponseObject rqResponse = e.ResponseObject as AppraisalResponseObject;
                    if (rqResponse?.Appraisal != null)
                    {
                        // The appraisal id is cleared, and the owner and vehicle come from
                        // AppraisalInstance. Because the id is empty, confirming the lock dialog
                        // takes the Init-and-navigate path in OnClick. AddSoftLock then sends a
                        // lock only if ThirdPartyAppraisalId is not zero.
                        rqResponse.Appraisal.AppraisalId = null;
                        rqResponse.Appraisal.OwnerCustomer = AppraisalInstance.Instance.AppraisalCustomerObject;
                        rqResponse.Appraisal.Vehicle = AppraisalInstance.Instance.Vehicle;
                        if (rqResponse.Appraisal.IsLocked)
                        {
                            // bookout doing search from dms result
                            AppInstance.CurrentUser.IsLockingAppraisal = false;
                            _appraisalResponse = rqResponse.Appraisal;
                            ShowDialogLockedAppraisal();
                        }
                        else
                        {
                            // bookout doing search from dms result
                            AppInstance.CurrentUser.IsLockingAppraisal = true;
                            AppraisalInstance.Instance.Init(rqResponse.Appraisal);
                            Navigator.Navigate(InitScreen(ScreenType.AppraisalDetailTab), true);

                            // adding softlock for dms results
                            AddSoftLock(rqResponse.Appraisal);
                        }
                    }

                    break;

                default:
                    base.OnResponseSuccess(sender, e);
                    break;
            }
        }

        /// <summary>
        /// A missing appraisal id becomes Guid.Empty and a missing third-party id becomes 0. The
        /// lock is sent only when at least one of the two is set. For example, a DMS appraisal with
        /// a null id and third-party id 0 sends nothing.
        /// </summary>
        private async void AddSoftLock(Appraisal appraisal)
        {
            var softLock = new AppraisalSoftLock
            {
                VehicleAppraisalId = appraisal.AppraisalId != null ? new Guid(appraisal.AppraisalId) : Guid.Empty,
                ThirdPartyAppraisalId = appraisal.ThirdPartyAppraisalId ?? 0,
                UserName = AppInstance.CurrentUser.Username,
                RegoNumber = appraisal.Vehicle.RegistrationNumber,
                CreationUserName = AppInstance.CurrentUser.Username,
                CreationTimestamp = DateTime.Now,
                DeviceId = Settings.Secure.GetString(Context.ContentResolver, Settings.Secure.AndroidId),
                DeviceType = CompatibilityUtil.IsTablet(Context) ? DeviceOSType.AndroidTablet : DeviceOSType.Android
            };

            var result = softLock;
            if (result.VehicleAppraisalId != Guid.Empty || result.ThirdPartyAppraisalId != 0)
            {
                await _searchSB.AddSoftLock(result);
            }
        }

        private void ShowDialogLockedAppraisal()
        {
            // The message names whoever holds the lock. OnClick recognizes this dialog by
            // comparing the alert's dialogId with the same formatted message.
            AppDialogFragment dialogFragment = AppDialogFragment.InitDialogFragment(
                "ConfirmDialog",
                string.Format(StringResources.DialogMessageLockedAppraisal, _appraisalResponse.LockedByFullName));
            dialogFragment.SetOnButtonClickListener(this);
            dialogFragment.CanceledOnTouchOutside = false;
            dialogFragment.Show(ChildFragmentManager, "ConfirmDialog");
        }

        /// <summary>
        /// Only the positive button of an AppAlertDialog is handled. An appraisal with an id opens
        /// through the share business. One without an id, as on the DMS path, is loaded into
        /// AppraisalInstance, and the screen then moves to the detail tab.
        /// </summary>
        public override void OnClick(IDialogInterface dialog, int which)
        {
            base.OnClick(dialog, which);

            if (which == (int)DialogButtonType.Positive && dialog is AppAlertDialog)
            {
                AppAlertDialog alert = dialog as AppAlertDialog;
                if (alert.dialogId == string.Format(StringResources.DialogMessageLockedAppraisal, _appraisalResponse.LockedByFullName))
                {
                    if (!string.IsNullOrEmpty(_appraisalResponse.AppraisalId))
                    {
                        _searchSB.OpenAppraisal(_appraisalResponse);
                    }
                    else
                    {
                        AppraisalInstance.Instance.Init(_appraisalResponse);
                        Navigator.Navigate(InitScreen(ScreenType.AppraisalDetailTab), true);
                    }
                }
            }
        }

        /// <summary>
        /// A failed search clears the list and shows the empty label. Failures of the follow-up
        /// lookups only close the progress dialog. Any other tag is handled by the base class.
        /// </summary>
        protected override void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            switch (e.Tag)
            {
                case "ServiceAppraisalSearchTag":
                    DismissProgressDialog();
                    _lblEmpty.Visibility = ViewStates.Visible;
                    _adapter.DataSource.Clear();
                    _adapter.NotifyDataSetChanged();
                    break;

                case "ServiceGetSearchAppraisalsTag":
                case "ServiceSearchCustomerTag":
                case "ServiceSearchVehicleTag":
                case "ServiceDMSAppraisalSearchTag":
                case "ServiceDMSVehicleSearchTag":
                case "ServiceDMSCustomerSearchTag":
                    DismissProgressDialog();
                    break;

                default:
                    base.OnResponseFailed(sender, e);
                    break;
            }
        }

        /// <summary>
        /// Called through ISearchScreen; the next search click clears this error.
        /// </summary>
        public void ShowSearchError(string text)
        {
            _txtSearch.Error = text;
        }

        /// <summary>
        /// The `new` keyword hides the inherited member instead of overriding it. The request
        /// repeats the current text and filters, with the listed count as the last argument, so 99
        /// listed results pass 99.
        /// </summary>
        public new async void OnLoading()
        {
            await _searchSB.SearchAppraisal(_txtSearch.Input, _rbCustomerName.Checked, _rbVin.Checked, _rbRegistration.Checked, _rbIncludeWon.Checked, _rbIncludeLost.Checked, _adapter.DataSource.Count);
        }
    }
}
