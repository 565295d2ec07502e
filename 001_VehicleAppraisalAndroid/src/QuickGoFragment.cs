/*
 * Scans a code with the camera and opens the matching appraisal. The scanned text is used as a
 * registration-number search. The first hit is handed to SearchShareBusiness, and the response
 * handler below also handles the customer, vehicle and appraisal replies, told apart by tag.
 * BindControls checks camera permission and puts a ZXing scanner fragment into the layout.
 * OnDisplayed starts scanning, and each scan stops the scanner until the lookup resolves. Empty
 * results and most failures restart scanning so the user can try again. The toolbar back button
 * removes the scanner and goes back.
 */
using System;
using ZXing;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Xamarin.Controls;
using ZXing.Mobile;
using VehicleAppraisal.Share;
using static VehicleAppraisal.Share.ServiceConstants;
using Android.Support.V4.App;

namespace VehicleAppraisal.Android
{
    public class QuickGoFragment : BaseFragment, ISearchScreen, View.IOnClickListener
    {
        private PhotoEditor _photoEditor;
        /// <summary>
        /// The embedded scanner. It is started in OnDisplayed and again after failed lookups, and
        /// it is stopped on each scan and on back.
        /// </summary>
        private ZXingScannerFragment scannerFragment;

        private AppraisalSearchResult _scannedItem;
        private SearchShareBusiness _searchSB;

        /// <summary>
        /// ThirdPartyAppraisalId of the first search hit. It is reset on each search result and is
        /// passed, as 0 when null, with customer search results.
        /// </summary>
        private int? thirdPartyAppraisalId;

        protected override int FragmentLayoutResId => Resource.Layout.quick_go_page_layout;

        private bool _cameraPermission;

        protected override void BindControls(View rootView)
        {
            // Without camera permission, OpenCamera is called here. InitializeFragment checks
            // again and navigates back if permission is still missing.
            _cameraPermission = false;
            _photoEditor = new PhotoEditor((MainActivity)Context);
            _cameraPermission = _photoEditor.CheckCameraPermission();
            if (!_cameraPermission)
            {
                _photoEditor.OpenCamera();
            }

            scannerFragment = new ZXingScannerFragment();
            // The scanner is placed into zxingFrame under the tag ZXINGFRAGMENT through
            // FragmentManager. It is removed through the same manager on back and when an
            // appraisal is opened.
            FragmentManager
                .BeginTransaction()
                .Replace(Resource.Id.zxingFrame, scannerFragment, "ZXINGFRAGMENT")
                .Commit();
        }

        protected override void InitializeFragment()
        {
            base.InitializeFragment();
            _searchSB = new SearchShareBusiness(this);

            _cameraPermission = _photoEditor.CheckCameraPermission();
            if (!_cameraPermission)
            {
                Navigator.NavigateBack();
                return;
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            Toolbar.SetButtonClickListener(Resource.Id.btn_back, this);
        }

        public override void OnPause()
        {
            base.OnPause();
            Toolbar.SetButtonClickListener(Resource.Id.btn_back, null);
        }

        protected override void OnDisplayed()
        {
            base.OnDisplayed();
            scannerFragment.StartScanning(ScanCompletedHandler, null);
        }

        private async void ScanCompletedHandler(Result obj)
        {
            // Scanning stops so that no further codes arrive while the search runs.
            scannerFragment.StopScanning();

            ShowProgressDialog();
            // Searches registration numbers only, with VIN and customer name off, among the
            // current user's appraisals, and returns at most 99 results starting at 0.
            var url = string.Format("{0}?includeCustomerName=false&includeVin=false&includeRegoNumber=true&includeWon=false&includeLost=false&searchString={1}&appraisalOnly=false&currentUserOnly=true&start=0&limit=99",
                                    ServiceConstants.ServiceAppraisalsUrl, (obj.Text));
                                    
            // The tag sends the reply to the ServiceAppraisalSearchTag cases in the response
            // handlers below.
            await Client.ExecuteGet<AppraisalSearchResponseObject>(ServiceAppraisalSearchTag, url);
        }

        public void OnClick(View v)
        {
            var id = v.Id;
            if (id == Resource.Id.btn_back)
            {
                // The scanner is stopped and removed before navigating back.
                scannerFragment.StopScanning();
                FragmentManager.BeginTransaction().Remove(scannerFragment).Commit();
                Navigator.NavigateBack();
            }
        }

        protected async override void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            var tag = e.Tag;
            switch (tag)
            {
                case ServiceAppraisalSearchTag:

                    // Cleared before each result is read, so an id from an earlier scan is never
                    // reused.
                    thirdPartyAppraisalId = null;

                    var result = (e.ResponseObject as AppraisalSearchResponseObject);
                    // Only the first match is used. With no matches the error is shown and
                    // scanning resumes.
                    if (result?.AppraisalResultList?.Count > 0)
                    {
                        _scannedItem = result.AppraisalResultList[0];
                        thirdPartyAppraisalId = result.AppraisalResultList[0].ThirdPartyAppraisalId;
                        await _searchSB.HandleResultItemClick(_scannedItem);
                    }
                    else
                    {
                        DismissProgressDialog();
                        ShowErrorDialog(Share.Localization.StringResources.ErrorNoAppraisalWithScanRego);
                        scannerFragment.StartScanning(ScanCompletedHandler, null);
                    }
                    break;

                // Both appraisal-fetch tags load the appraisal into AppraisalInstance, remove the
                // scanner and open UpdateAppraisal. A null appraisal shows the error and resumes
                // scanning.
                case ServiceGetScannedAppraisalsTag:
                case ServiceGetSearchAppraisalsTag:

                    DismissProgressDialog();

                    var appraisalResponse = (e.ResponseObject as AppraisalResponseObject);
                    if (appraisalResponse?.Appraisal != null)
                    {
                        AppraisalInstance.Instance.Init(appraisalResponse.Appraisal);
                        FragmentManager.BeginTransaction().Remove(scannerFragment).Commit();
                        Navigator.Navigate(InitScreen(ScreenType.UpdateAppraisal), true);
                    }
                    else
                    {
                        ShowErrorDialog(Share.Localization.StringResources.ErrorNoAppraisalWithScanRego);
                        scannerFragment.StartScanning(ScanCompletedHandler, null);
                    }

                    break;

                case ServiceSearchCustomerTag:
                case ServiceDMSCustomerSearchTag:

                    var customerResponse = (e.ResponseObject as CustomerResponseObject);
                    if (customerResponse != null)
                    {
                        // A null thirdPartyAppraisalId is passed as 0.
                        _searchSB.HandleSearchCustomerResult(customerResponse.Customer, thirdPartyAppraisalId ?? 0);
                    }
                    else
                    {
                        DismissProgressDialog();
                    }
                    break;

                case ServiceSearchVehicleTag:

                    var vehicleResponse = (e.ResponseObject as VehicleResponseObject);
                    if (vehicleResponse != null)
                    {
                        await _searchSB.HandleSearchVehicleResult(vehicleResponse.Vehicle);
                    }
                    else
                    {
                        DismissProgressDialog();
                    }
                    break;

                case ServiceCustomerTag:

                    var customerByIDResponse = (e.ResponseObject as CustomerResponseObject);
                    if (customerByIDResponse != null)
                    {
                        // A customer fetched by id uses the overload without a third-party id.
                        _searchSB.HandleSearchCustomerResult(customerByIDResponse.Customer);
                    }
                    else
                    {
                        DismissProgressDialog();
                    }
                    break;

                case ServiceDMSVehicleSearchTag:

                    var dmsVehicleResponse = (e.ResponseObject as VehicleResponseObject);
                    if (dmsVehicleResponse != null)
                    {
                        // Unlike the ServiceSearchVehicleTag case, the DMS vehicle is stored on
                        // AppraisalInstance before it is handed on.
                        AppraisalInstance.Instance.Vehicle = dmsVehicleResponse.Vehicle;
                        await _searchSB.HandleSearchVehicleResult(dmsVehicleResponse.Vehicle);
                    }
                    else
                    {
                        DismissProgressDialog();
                    }
                    break;

                case ServiceDMSAppraisalSearchTag:

                    DismissProgressDialog();

                    var dmsSearchResult = (e.ResponseObject as AppraisalResponseObject);
                    if (dmsSearchResult?.Appraisal != null)
                    {
                        // The DMS appraisal becomes a new appraisal. Its id is cleared, and the
                        // customer and vehicle already in AppraisalInstance replace its own before
                        // Init and the move to NewAppraisal. A null appraisal does nothing beyond
                        // closing the progress dialog.
                        dmsSearchResult.Appraisal.AppraisalId = null;
                        dmsSearchResult.Appraisal.OwnerCustomer = AppraisalInstance.Instance.AppraisalCustomerObject;
                        dmsSearchResult.Appraisal.Vehicle = AppraisalInstance.Instance.Vehicle;
                        AppraisalInstance.Instance.Init(dmsSearchResult.Appraisal);
                        Navigator.Navigate(InitScreen(ScreenType.NewAppraisal), true);
                    }
                    break;

                default:
                    base.OnResponseSuccess(sender, e);
                    break;
            }
        }

        protected override void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            var tag = e.Tag;
            // Search failures show the no-appraisal message and restart scanning. Customer-by-id
            // and vehicle-search failures restart scanning with no message. DMS and
            // search-appraisal failures restart scanning and are also passed to the base handler.
            switch (tag)
            {
                case ServiceGetScannedAppraisalsTag:
                case ServiceAppraisalSearchTag:

                    DismissProgressDialog();
                    ShowErrorDialog(Share.Localization.StringResources.ErrorNoAppraisalWithScanRego);
                    scannerFragment.StartScanning(ScanCompletedHandler, null);
                    break;

                case ServiceCustomerTag:
                case ServiceSearchVehicleTag:

                    DismissProgressDialog();
                    scannerFragment.StartScanning(ScanCompletedHandler, null);
                    break;

                case ServiceSearchCustomerTag:
                case ServiceDMSCustomerSearchTag:
                case ServiceDMSVehicleSearchTag:
                case ServiceDMSAppraisalSearchTag:
                case ServiceGetSearchAppraisalsTag:

                    DismissProgressDialog();
                    scannerFragment.StartScanning(ScanCompletedHandler, null);
                    base.OnResponseFailed(sender, e);
                    break;

                default:
                    base.OnResponseFailed(sender, e);
                    break;
            }
        }

        #region ISearchScreen implementation

        public void ShowSearchError(string text)
        {
            // The text argument is ignored; the scan-specific message is always shown.
            ShowErrorDialog(Share.Localization.StringResources.ErrorNoAppraisalWithScanRego);
        }

        #endregion
    }
}
