/*
 * Captures a photo, reads its text with Google Cloud Vision and uses that text to search
 * appraisals. The one main button acts according to a mode worked out from the view each time:
 * with no image it opens the camera, with an image but an empty text field it runs OCR, and with
 * both it searches. Once an edited photo arrives it is shown and the button is clicked in code, so
 * a fresh capture leads straight into OCR. Searches and the lookups that follow are service calls
 * whose replies come back tagged to OnResponseSuccess or OnResponseFailed. Those handlers then
 * navigate to a form or the retrieve list, hand off to SearchShareBusiness, or show an error.
 * Button handlers are attached in OnResume and detached in OnPause.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Google.Apis.Auth.OAuth2;
using Google.Cloud.Vision.V1;
using Grpc.Auth;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Attributes;
using VehicleAppraisal.Share.Localization;
using static VehicleAppraisal.Share.ServiceConstants;

namespace VehicleAppraisal.Android
{
    [RootScreen]
    public class QuickGoOcrFragment : BaseFragment, IFragmentBackHandler, ISearchScreen, View.IOnClickListener
	{
		#region Variables.

		/// <summary>
		/// Holds the recognised text; whether its Input is empty decides between OCR and Search
		/// mode.
		/// </summary>
		private AutoCompleteSmallTextField _tvCaptured;
		private Button _btnSearch;
		private Button _btnRecap;

		private PhotoEditor _photoEditor;

		private ImagesShareBusiness _imageSB;

		/// <summary>
		/// Whether this view has a Drawable is the other input to GetScreenMode; clearing it
		/// returns the screen to Capture mode.
		/// </summary>
		private FFImageLoading.Views.ImageViewAsync _ivImage;

		private AppraisalSearchResult _scannedItem;
		private SearchShareBusiness _searchSB;

		/// <summary>
		/// Read only on the first display, to decide whether the camera opens at once.
		/// </summary>
		private bool _isOpenCamera;

		/// <summary>
		/// Set from a single-result appraisal search and passed on when a customer search reply
		/// arrives; GetValueOrDefault turns null into 0 there.
		/// </summary>
		private int? thirdPartyAppraisalId = null;
		#endregion

		#region Properties.

		/// <summary>
		/// Makes the first Recap run once per fragment instance, even if OnDisplayed is raised
		/// again.
		/// </summary>
		private bool _firstLoad = true;

		protected override int FragmentLayoutResId => Resource.Layout.fragment_quick_go_ocr;

		#endregion

		#region Constructor.

		public QuickGoOcrFragment(bool isOpenCamera = false)
		{
            _isOpenCamera = isOpenCamera;
		}
		#endregion

		#region Override methods.
		protected override void BindControls(View rootView)
		{
            _ivImage = rootView.FindViewById<FFImageLoadingView>(Resource.Id.iv_image);
           
            _tvCaptured = rootView.FindViewById<AutoCompleteSmallTextField>(Resource.Id.tv_captured);
            _tvCaptured.IsFilter = false;

            _btnSearch = rootView.FindViewById<Button>(Resource.Id.btn_search);
            _btnRecap = rootView.FindViewById<Button>(Resource.Id.btn_recap);

            _btnRecap.Text = StringResources.ButtonReCap;
            // Matches Capture mode, the mode before any image is shown; SetButtonTitle in OnResume
            // sets the label again from the current state.
            _btnSearch.Text = StringResources.ButtonCapture;
        }

		protected override void InitializeFragment()
		{
			base.InitializeFragment();

			Toolbar.ReloadToolbar(ScreenType.QuickGoOCR);

			_searchSB = new SearchShareBusiness(this);
			_imageSB = new ImagesShareBusiness(this);

			_photoEditor = new PhotoEditor((MainActivity)Context);
		}

		public override void OnResume()
		{
			base.OnResume();

			Toolbar.SetButtonClickListener(Resource.Id.btn_back, this);
            // Paired with the removals in OnPause; without them each resume would add another
            // subscription and a single click would run the handler again for each one.
            _btnSearch.Click += BtnSearch_Click;
            _btnRecap.Click += BtnRecap_Click;

            SetButtonTitle();
        }

		public override void OnPause()
		{
			base.OnPause();

			Toolbar.SetButtonClickListener(Resource.Id.btn_back, null); ;
			_btnSearch.Click -= BtnSearch_Click;
			_btnRecap.Click -= BtnRecap_Click;
		}

        protected override void OnDisplayed()
        {
            base.OnDisplayed();

            if (_firstLoad)
            {
                // Inside this branch _firstLoad is true, so the argument equals _isOpenCamera;
                // with false, Recap only clears the text and the image.
                Recap(_firstLoad && _isOpenCamera);
                _firstLoad = false;

            }
        }

        public override void OnLowMemory()
		{
			ClearMemory();
			base.OnLowMemory();
		}

		public override async void OnActivityResult(int requestCode, int resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			// The photo editor processes the camera result; an edited photo comes back through
			// PhotoEditor_OnPhotoEdited.
			await _photoEditor.HandleOnActivityResult(requestCode, resultCode, data);
		}

		protected override async  void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
			switch (e.Tag)
			{
                case ServiceGetScannedAppraisalsTag:
				case ServiceGetSearchAppraisalsTag:
					DismissProgressDialog();
					// A reply with an appraisal loads it into the shared AppraisalInstance before
					// navigating, so the next form reads it from there; a missing reply or a
					// missing appraisal shows the no-appraisal error.
					AppraisalResponseObject appraisal = e.ResponseObject as AppraisalResponseObject;
					if (appraisal?.Appraisal != null)
					{
						AppraisalInstance.Instance.Init(appraisal.Appraisal);
						Navigator.Navigate(InitScreen(ScreenType.QuickGoFormB), true);
					}
					else
					{
                        ShowErrorDialog(StringResources.ErrorNoAppraisalWithScanRego);
                    }

                    break;

				case ServiceSearchCustomerTag:
                case ServiceDMSCustomerSearchTag:
					CustomerResponseObject customerResponse = e.ResponseObject as CustomerResponseObject;
					if (customerResponse != null)
					{
						_searchSB.HandleSearchCustomerResult(customerResponse.Customer, thirdPartyAppraisalId.GetValueOrDefault());
                    }
					else
					{
						DismissProgressDialog();
					}

                    break;

				case ServiceSearchVehicleTag:
					VehicleResponseObject vehicleResponse = e.ResponseObject as VehicleResponseObject;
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
					CustomerResponseObject customerResponseObject = e.ResponseObject as CustomerResponseObject;
					if (customerResponseObject != null)
					{
						 _searchSB.HandleSearchCustomerResult(customerResponseObject.Customer);
                    }
					else
					{
						DismissProgressDialog();
					}

					break;

				case ServiceDMSVehicleSearchTag:
					VehicleResponseObject dmsVehicle = e.ResponseObject as VehicleResponseObject;
					if (dmsVehicle != null)
					{
						// Kept on the shared instance so that a later DMS appraisal reply can
						// attach this vehicle to its appraisal.
						AppraisalInstance.Instance.Vehicle = dmsVehicle.Vehicle;
						await _searchSB.HandleSearchVehicleResult(dmsVehicle.Vehicle);
					}
					else
					{
						DismissProgressDialog();
					}
					break;

				case ServiceDMSAppraisalSearchTag:

					DismissProgressDialog();
					AppraisalResponseObject dmsAppraisal = e.ResponseObject as AppraisalResponseObject;
					if (dmsAppraisal?.Appraisal != null)
					{
						// A DMS appraisal has its id cleared and takes the owner and vehicle
						// already gathered in AppraisalInstance before it starts the appraisal
						// form.
						dmsAppraisal.Appraisal.AppraisalId = null;
						dmsAppraisal.Appraisal.OwnerCustomer = AppraisalInstance.Instance.AppraisalCustomerObject;
						dmsAppraisal.Appraisal.Vehicle = AppraisalInstance.Instance.Vehicle;

						AppraisalInstance.Instance.Init(dmsAppraisal.Appraisal);
						Navigator.Navigate(InitScreen(ScreenType.AppraisalForm), true);
					}
					break;

				case ServiceGetGoogleVisionConfigTag:
					// Caches the Vision credentials JSON, which the OCR call reads; it becomes
					// null if the reply is not the expected settings object.
					ServiceConstants.GoogleVisionCloudJsonConfig = (e.ResponseObject as GetSettingsResponseObject)?.SettingItem?.SettingValue as string;
					break;

				case ServiceAppraisalSearchTag:
					// Reset first so that an id from an earlier search is not reused when this
					// search does not yield one.
					thirdPartyAppraisalId = null;
					AppraisalSearchResponseObject searchResponse = e.ResponseObject as AppraisalSearchResponseObject;
					// Exactly one result goes straight to item handling; more than one opens
					// Retrieve preloaded with the results and the search text; zero or a null list
					// shows the error (null compares false against both counts).
					if (searchResponse?.AppraisalResultList?.Count == 1)
					{
						_scannedItem = searchResponse.AppraisalResultList[0];
						thirdPartyAppraisalId = searchResponse.AppraisalResultList[0].ThirdPartyAppraisalId;
						await _searchSB.HandleResultItemClick(_scannedItem);
					}
					else if (searchResponse?.AppraisalResultList?.Count > 1)
					{
						RetrieveFragment retrieveFragment = InitScreen(ScreenType.Retrieve) as RetrieveFragment;
						retrieveFragment.SetPreloadSearchData(searchResponse, _tvCaptured.Input);
						Navigator.Navigate(retrieveFragment, true);
					}
					else
					{
						DismissProgressDialog();
						ShowErrorDialog(StringResources.ErrorNoAppraisalWithScanRego);
					}
					break;

				default:
					base.OnResponseSuccess(sender, e);
					break;
			}			
		}

		protected override void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
		{
			switch (e.Tag)
			{
				case ServiceGetScannedAppraisalsTag:
				case ServiceAppraisalSearchTag:
					DismissProgressDialog();
					ShowErrorDialog(StringResources.ErrorNoAppraisalWithScanRego);
					break;

				case ServiceCustomerTag:
				case ServiceSearchVehicleTag:
                    DismissProgressDialog();
                    ShowErrorDialog(StringResources.ErrorNoAppraisalWithScanRego);
                    break;

				default:
					base.OnResponseFailed(sender, e);
					break;
			}
		}

		protected override void OnNetworkConnectionFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
		{
			base.OnNetworkConnectionFailed(sender, e);
            // The same no-appraisal message is shown for network and timeout failures after the
            // base handling.
            ShowErrorDialog(StringResources.ErrorNoAppraisalWithScanRego);
        }

		protected override void OnRequestTimedOut(object sender, ServiceResponseEventArgs<BaseResponseObject> serviceResponseEventArgs)
		{
			base.OnRequestTimedOut(sender, serviceResponseEventArgs);
            ShowErrorDialog(StringResources.ErrorNoAppraisalWithScanRego);
        }

        #endregion

        #region View handlers.
        public void ShowSearchError(string text)
        {
            // The text argument is ignored; the message is always the same.
            ShowErrorDialog(StringResources.ErrorNoAppraisalWithScanRego);
        }
        #endregion

        #region Implement

        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.btn_back:
                    OnBackPressed();
                    break;
            }
        }

		public void OnBackPressed()
		{
			GoToMainPage();
		}

		#endregion

		#region Events.
		private async void BtnSearch_Click(object sender, EventArgs e)
		{
            switch (GetScreenMode())
			{
				
				case ScreenMode.Capture:
					// Subscribes just before the camera opens; the handler removes itself once a
					// photo arrives.
					AddOrRemovePhotoEditorOnPhotoEditedEventHandler(true);
					_photoEditor.OpenCamera();
					break;

				case ScreenMode.GetOcrText:
					try
					{
						ShowProgressDialog();
						// Fetches the Vision config only when it has not been cached.
						if (string.IsNullOrEmpty(ServiceConstants.GoogleVisionCloudJsonConfig))
							await Client.ExecuteGet<GetSettingsResponseObject>(ServiceGetGoogleVisionConfigTag, ServiceGetGoogleVisionConfigUrl);

						string capturedText = await GetTextFromGoogleVisionCloud(_ivImage.Drawable);
                        // Splits on newlines and drops empty entries, for example "ABC123\nXYZ"
                        // gives two entries and a dropdown. One entry fills Input, which moves the
                        // mode to Search. With several, Input stays empty and the mode stays
                        // GetOcrText until one is chosen.
                        List<string> splitText = capturedText.Split("\n", StringSplitOptions.RemoveEmptyEntries).ToList();

                        if (splitText.Count == 0)
                        {
                            _tvCaptured.SetAdapter(new List<IDropDownItem>());
                            _tvCaptured.Input = string.Empty;
                        }
                        else if (splitText.Count == 1)
                        {
                            _tvCaptured.Input = splitText.First();
                        }
                        else if (splitText.Count > 1)
                        {
                            _tvCaptured.SetAdapter(splitText.Select(s => new QuickGoOrc { ContentText = s }).ToList<IDropDownItem>());
                        }

                        SetButtonTitle();
                    }
					catch (Exception ex)
					{
						// OCR and config errors are only logged; the finally block still closes
						// the progress dialog.
						Log(ex.Message, "QuickGoOcrFragment");
					}
					finally
					{
                        DismissProgressDialog();
                    }
					break;

				case ScreenMode.Search:
					Search(_tvCaptured.Input);
					break;
			}

		}

		private void BtnRecap_Click(object sender, System.EventArgs e)
		{
            Recap(true);
        }

		void PhotoEditor_OnPhotoEdited(object sender, PhotoEditor.OnPhotoEditedEventArgs e)
		{
			// Removed first so that later camera openings don't stack handlers.
			AddOrRemovePhotoEditorOnPhotoEditedEventHandler(false);

            _ivImage.SetImageDrawable(null);
            _ivImage.SetImageBitmap(e.PhotoBitmap);

            SetButtonTitle();

            System.GC.Collect();

			// The image is now set, so with an empty text field this click runs OCR.
			_btnSearch.CallOnClick();
		}
		#endregion

		#region Functions.
		private void AddOrRemovePhotoEditorOnPhotoEditedEventHandler(bool isAdd)
		{
			// Removing before adding leaves at most one subscription, however often this is
			// called.
			_photoEditor.OnPhotoEdited -= PhotoEditor_OnPhotoEdited;

			if (isAdd)
			{
				_photoEditor.OnPhotoEdited += PhotoEditor_OnPhotoEdited;
			}
		}

		private async void Search(string searchValue)
		{
			ShowProgressDialog();

			// Searches VIN and rego with a limit of 99; the reply arrives under
			// ServiceAppraisalSearchTag.
			string searchUrl = $"{ServiceConstants.ServiceAppraisalsUrl}?includeVin=true&includeRegoNumber=true&searchString={searchValue}&start=0&limit=99";
            await Client.ExecuteGet<AppraisalSearchResponseObject>(ServiceAppraisalSearchTag, searchUrl);
		}

		private ScreenMode GetScreenMode()
		{
			if (_ivImage.Drawable != null)
			{
				if (!string.IsNullOrEmpty(_tvCaptured.Input))
					return ScreenMode.Search;

				return ScreenMode.GetOcrText;
			}

			return ScreenMode.Capture;
		}

		private void SetButtonTitle()
		{
			// Both OCR and Search modes show the search label; Recap is disabled only when there
			// is no image.
			switch (GetScreenMode())
			{
				case ScreenMode.Capture:
                    _btnSearch.Text = StringResources.ButtonCapture;
                    _btnRecap.Enabled = false;
					break;

				case ScreenMode.GetOcrText:
					_btnSearch.Text = StringResources.ButtonSearch;
					_btnRecap.Enabled = true;
					break;

				case ScreenMode.Search:
					_btnSearch.Text = StringResources.ButtonSearch;
					_btnRecap.Enabled = true;
					break;
			}
		}

		/// <summary>
		/// Clearing the text, dropdown and image puts the screen in Capture mode, so the click
		/// below opens the camera.
		/// </summary>
		private void Recap(bool isOpenCamera = true)
        {
            _tvCaptured.SetAdapter(new List<IDropDownItem>());
            _tvCaptured.Input = string.Empty;
        
            if (_ivImage.Drawable != null)
                _ivImage.SetImageDrawable(null);
            
			if (isOpenCamera)
				_btnSearch.CallOnClick();
        }

		private async Task<string> GetTextFromGoogleVisionCloud(Drawable image)
		{
			// The cast expects the view to hold a BitmapDrawable. A grey-scale copy is what gets
			// encoded and sent.
			BitmapDrawable bitmapDrawable = (BitmapDrawable)image;
			Bitmap greyScaleBitmap = ImageUtil.ConvertBitmapToGreyScale(bitmapDrawable.Bitmap);
			byte[] imageBytes = ImageUtil.ConvertBitmapToByteArray(greyScaleBitmap);
			return await GetTextFromGoogleVisionCloud(imageBytes);
		}

		private async Task<string> GetTextFromGoogleVisionCloud(byte[] imageBytes)
		{
			var image = Google.Cloud.Vision.V1.Image.FromBytes(imageBytes);

			GoogleCredential credential = GoogleCredential.FromJson(ServiceConstants.GoogleVisionCloudJsonConfig);

			// A gRPC channel to the default Vision host, authorised with the credentials built
			// from the cached JSON.
			var channel = new Grpc.Core.Channel(ImageAnnotatorClient.DefaultEndpoint.Host, credential.ToChannelCredentials());
			var client = ImageAnnotatorClient.Create(channel);

			var imageContext = new ImageContext();
			imageContext.LanguageHints.Add(ServiceConstants.GoogleVisionCloudLanguageHints);

			var textAnnotationList = await client.DetectTextAsync(image, imageContext);

			// The first text annotation carries the whole detected text; the result is empty when
			// nothing was detected.
			string output = textAnnotationList.FirstOrDefault()?.Description ?? string.Empty;

			// Trims newlines and spaces, then strips everything except ASCII letters, digits and
			// newlines; for example " AB-12 3\n" becomes "AB123".
			Regex rgx = new Regex("[^a-zA-Z0-9\n]+");
			output = rgx.Replace(output.Trim(new char[] { '\n', ' ' }), "");

			return output;
		}
        #endregion

		/// <summary>
		/// Derived from the view state by GetScreenMode; it is never stored.
		/// </summary>
		private enum ScreenMode
		{
			Capture,
			GetOcrText,
			Search
		}
    }
}
