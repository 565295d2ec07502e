/*
 * Hosts the four-page identification pager and gates movement between pages on each page's
 * validation. It checks tab taps, step-bar changes and Save. It also handles the back button by
 * stepping toward the first page, the toolbar's save and PPSR-report actions, and the service
 * responses those actions trigger. InitializeFragment dereferences _pager, so it relies on
 * BindControls having run first. Event handlers are attached in OnResume and detached in OnPause.
 * State shared across calls is the pager's current item, the AppraisalInstance.Instance appraisal
 * and _carHistoryReport. _carHistoryReport is kept from a local report response until its confirm
 * dialog is answered.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V7.App;
using Android.Views;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;
using ServiceClient = VehicleAppraisal.Share.ServiceConstants;
using IosDialogType = VehicleAppraisal.Android.AppDialogFragment;
using View = Android.Views.View;

namespace VehicleAppraisal.Android
{
	public class VehicleIdentificationFragment : BaseFragment, IFragmentBackHandler, View.IOnClickListener, IDialogInterfaceOnClickListener
	{
		/// <summary>
		/// Bundle key for the page index to open on. InitFragment writes it and InitializeFragment
		/// reads it back.
		/// </summary>
		private const string KeyPosition = "KeyPosition";

		private LockableViewPager _pager;
		private TabLayout _tab;
		private IdentificationPagerAdapter _pagerAdapter;
		StepNavigationView _stepView;

		VehicleIdentificationShareBusiness _vehicleIdSB;
		PdfReportResponseObject _carHistoryReport;

		protected override int FragmentLayoutResId
		{
			get { return Resource.Layout.fragment_vehicle_identification; }
		}

		/// <summary>
		/// For example, InitFragment(2) opens the screen on the warranty page.
		/// </summary>
		public static VehicleIdentificationFragment InitFragment(int position)
		{
			var args = new Bundle();
			args.PutInt(KeyPosition, position);

			var fragment = new VehicleIdentificationFragment();            
			fragment.Arguments = args;
            
            return fragment;
        }

		protected override void BindControls(View rootView)
        {
			_pagerAdapter = new IdentificationPagerAdapter(ChildFragmentManager);

			_pager = rootView.FindViewById<LockableViewPager>(Resource.Id.viewpager);
			_pager.Adapter = _pagerAdapter;
			// With four pages, a limit of 4 keeps every page's fragment retained instead of being
			// destroyed when it goes off-screen.
			_pager.OffscreenPageLimit = 4;

			_tab = rootView.FindViewById<TabLayout>(Resource.Id.tabs);
			// Links the tabs to the pager, so both tab taps and swipes raise the events handled
			// below.
			_tab.SetupWithViewPager(_pager);

            _stepView = rootView.FindViewById<StepNavigationView>(Resource.Id.step_view);
            // This screen is always the first step in the step bar.
            _stepView.StepCount = _menuBusiness.GetTotalNumberOfSteps();
            _stepView.SelectedStep = 1;
        }

		protected override void InitializeFragment()
		{
			base.InitializeFragment();
			Toolbar.ReloadToolbar(ScreenType.VehicleIdentification, false);

			_vehicleIdSB = new VehicleIdentificationShareBusiness(this);

			// Defaults to the customer page when no arguments or no position were supplied.
			var position = 0;
			if (Arguments != null && Arguments.ContainsKey(KeyPosition))
			{
				position = Arguments.GetInt(KeyPosition, 0);
			}

			// Jumps straight to the requested page without a scroll animation.
			_pager.SetCurrentItem(position, false);
			_pager.SetPageTransformer(false, null);
        }

        public override void OnResume()
        {
            base.OnResume();
			// Subscribed here and removed in OnPause, so handlers are not attached twice after the
			// fragment resumes again.
			_pager.PageSelected += OnPageSelected;
			_tab.TabSelected += OnTabSelected;
			_stepView.StepChanged += HandleOnStepChanged;
			Toolbar.SetButtonClickListener(Resource.Id.btn_back, this);
        }

        public override void OnPause()
        {
            base.OnPause();
			_pager.PageSelected -= OnPageSelected;
			_tab.TabSelected -= OnTabSelected;
			_stepView.StepChanged -= HandleOnStepChanged;
			Toolbar.SetButtonClickListener(Resource.Id.btn_back, null);
        }

		private void OnPageSelected(object sender, ViewPager.PageSelectedEventArgs e)
		{
			// The keyboard is hidden before the newly shown page is told it was selected.
			SoftKeyboardUtil.HideKeyboard(Context, null);
			var currentPage = _pagerAdapter.GetItem(e.Position) as BasePagerFragment;
			if (currentPage != null) currentPage.PageSelected();
        }

		private void OnTabSelected(object sender, TabLayout.TabSelectedEventArgs e)
		{
			// Backward moves are always allowed, and forward moves need the current page to
			// validate. Entering tab 2 also needs a Vehicle, and when coming from page 0 it needs
			// page 1 to validate too. That check runs on backward moves into tab 2 as well, such
			// as from 3 to 2.
			var oldPos = _pager.CurrentItem;
			if (e.Tab.Position != oldPos)
			{
				var currentPage = _pagerAdapter.GetItem(oldPos) as BasePagerFragment;

				if (e.Tab.Position < oldPos || (currentPage.IsPageValidated()))
				{
					var nextPageValidated = true;
					// Only computed when leaving page 0; from any other page it stays true.
					if (oldPos == 0)
					{
						var followingPage = _pagerAdapter.GetItem(oldPos + 1) as BasePagerFragment;
						if(followingPage != null)
						    nextPageValidated = followingPage.IsPageValidated();
					}

					if (e.Tab.Position == 2) // Entering warranty pager => Do not allow if vehicle info are invalid
					{
						if(AppraisalInstance.Instance.Vehicle == null || !nextPageValidated)
                        {
							_pager.SetCurrentItem(oldPos, false);
							// Reselecting the old tab raises TabSelected again, but its position
							// then equals the current item, so this handler does nothing on that
							// pass.
							_tab.GetTabAt(oldPos).Select();
                            _tab.SetScrollPosition(oldPos, 0.0f, true);
                            return;
						}
					}
					
					// The outgoing and incoming pages are notified before the pager animates to
					// the chosen tab.
					if(currentPage != null) currentPage.PageUnselected();

					var nextPage = _pagerAdapter.GetItem(e.Tab.Position) as BasePagerFragment;
					if (nextPage != null) nextPage.PageSelected();

					_pager.SetCurrentItem(e.Tab.Position, true);
				}
				else // Invalid
				{
					// Rejected move: the pager and the tab highlight are both put back on the old
					// page.
					_pager.SetCurrentItem(oldPos, false);
					_tab.GetTabAt(oldPos).Select();
                    _tab.SetScrollPosition(oldPos, 0.0f, true);
                }
			}
        }

		protected override void HandleOnStepChanged(object sender, ItemClickEventArgs<StepItem> e)
        {
			// A step change is passed to the base only when the current page and every later page
			// validate. For example, on page 1, pages 1, 2 and 3 must all pass. A current item
			// that is not a BasePagerFragment skips the check.
			var currentPage = _pagerAdapter.GetItem(_pager.CurrentItem) as BasePagerFragment;
			if(currentPage != null)
            {
				if(currentPage.IsPageValidated())
                {
					var nextPosition = _pager.CurrentItem + 1;
					// Every page from the next one up to the encumbrance page (3) must also be
					// valid before the step change is allowed.
					for(var idx = nextPosition ; idx < 4 ; idx++)
                    {
						var page = _pagerAdapter.GetItem(idx) as BasePagerFragment;
						if (page == null || !page.IsPageValidated())  
							return;
                    }

					base.HandleOnStepChanged(sender, e);
                }
            }
            else
            {
				base.HandleOnStepChanged(sender, e);
            }

        }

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
			// Back steps through the pages: from 1 it goes to 0, and from 2 or 3 it goes to 1, so
			// the warranty page is skipped when going back from encumbrance. Only on page 0 does
			// it leave the screen.
			switch (_pager.CurrentItem)
			{
				case 0:
					var customerPage = _pagerAdapter.GetItem(_pager.CurrentItem) as CustomerPageFragment;
					if(customerPage != null)
					{
						// Stored on the shared appraisal before HasData() decides between the
						// discard prompt and leaving directly.
						AppraisalInstance.Instance.HasInputInCustomerPage = customerPage.IsPageHasData();
					}

					if(AppraisalInstance.Instance.HasData())
					{
						ShowDiscardConfirmDialog();
					}
					else
					{
						BackToLastRootScreen();
					}
					break;
				case 1:
					_pager.SetCurrentItem(0, true);
					break;
				case 2:
				case 3:
					_pager.SetCurrentItem(1, true);
					break;
			}
        }

		protected override async void ToolbarSubMenuClick(SubMenuItem subMenuItem)
        {
			// The customer-page input flag is refreshed before any menu action runs, as
			// OnBackPressed does.
			var customerPage = _pagerAdapter.GetItem(_pager.CurrentItem) as CustomerPageFragment;
			if (customerPage != null)
			{
				AppraisalInstance.Instance.HasInputInCustomerPage = customerPage.IsPageHasData();
			}

			// Save is matched by the item's title text, while the PPSR report is matched by its
			// id.
			if (subMenuItem.Title == StringResources.MenuSave)
			{
				// Save stops silently if any page fails validation, and no progress dialog is
				// shown in that case.
				for (int i = 0; i < _pagerAdapter.Count; i++)
				{
					var currentPage = _pagerAdapter.GetItem(i) as BasePagerFragment;
					if(currentPage != null && !currentPage.IsPageValidated())
						return; // invalid
				}

				// The progress dialog opened here is dismissed later in OnResponseSuccess or
				// OnResponseFailed.
				ShowProgressDialog();
				AppraisalInstance.Instance.PrepareSaving();
				await _menuBusiness.SaveExistingAppraisal();
			}
			else if(subMenuItem.Id == SubMenu.ViewPPSRReport)
			{
				if(AppraisalInstance.Instance.Vehicle != null 
				    && !string.IsNullOrEmpty(AppraisalInstance.Instance.Vehicle.VIN))
                {
					// A VIN is required, and a missing vehicle or empty VIN shows an alert
					// instead.
					_menuBusiness.GetLocalCarHistoryReport(AppraisalInstance.Instance.Vehicle.VIN);
                }
				else
				{
					var alertDialog = AppDialogFragment.InitDialogFragment(IosDialogType.AlertDialog, StringResources.VehicleVinRequired);
                    alertDialog.Show(FragmentManager, "");   
                }
            }
			else
			{
				base.ToolbarSubMenuClick(subMenuItem);
			}
            
        }

        /// <summary>
        /// Answers the confirm dialog shown for a stored local report. Positive opens
        /// _carHistoryReport in a PdfFragment, with the screen type taken from the current page (0
        /// customer, 1 vehicle, 2 warranty, 3 encumbrance). Any other button requests the report
        /// from the service instead.
        /// </summary>
        public override async void OnClick(IDialogInterface dialog, int which)
        {
			base.OnClick(dialog, which);
            
            if (which == (int)DialogButtonType.Positive)
            {
				if(dialog is AppAlertDialog)
				{
					var alertDialog = dialog as AppAlertDialog;

					if(alertDialog.dialogId == StringResources.ShowLocalPPSRReport)
					{
						// Nothing happens on Positive if no local report has been stored yet.
						if(_carHistoryReport != null)
                        {
							ScreenType screenType = ScreenType.IdentificationCustomer;
							if(_pager.CurrentItem == 0)
                            {
                                screenType = ScreenType.IdentificationCustomer;
							}
							else if (_pager.CurrentItem == 1)
							{
								screenType = ScreenType.IdentificationVehicle;
							}
							else if (_pager.CurrentItem == 2)
							{
								screenType = ScreenType.NewAppraisalWarranty;
							}
							else if (_pager.CurrentItem == 3)
							{
								screenType = ScreenType.Encumbrance;
							}

							AppraisalInstance.Instance.IsCarHistoryReport = true;
							Navigator.Navigate(PdfFragment.InitFragment(null, _carHistoryReport.FileName, _carHistoryReport.ReportData, screenType), true); 
                        }
					}
				}
            }
			else if(dialog is AppAlertDialog)
			{
				var alertDialog = dialog as AppAlertDialog;

				if (alertDialog.dialogId == StringResources.ShowLocalPPSRReport)
				{
					if(AppraisalInstance.Instance.Vehicle != null)
					    _menuBusiness.GetCarHistoryReport(AppraisalInstance.Instance.Vehicle.VIN);  
				}
            }
        }

        public override IScreen InitScreen(ScreenType screenType)
        {
            // Only ChangePassword is built here, with IdentificationCustomer passed to it; every
            // other screen type goes to the base.
            if (screenType == ScreenType.ChangePassword)
                return ChangePasswordFragment.InitFragment(ScreenType.IdentificationCustomer);
			
			return base.InitScreen(screenType);
        }

		protected override async void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
			var tag = e.Tag;

			// Responses are dispatched by their request tag. A successful customer or vehicle
			// update is followed by saving the existing appraisal.
			switch (tag)
			{
				case ServiceClient.ServiceCustomerUpdateTag:
					await _menuBusiness.SaveExistingAppraisal();
					break;
				
				case ServiceClient.ServiceVehicleUpdateTag:
					await _menuBusiness.SaveExistingAppraisal();
                    break;
				
				case ServiceClient.ServiceAppraisalUpdateTag:
					var response = e.ResponseObject as AppraisalUpdateResponseObject;
					// A response without an appraisal only closes the progress dialog.
					if (response?.Appraisal != null)
					{
						// The three update tasks are started together. The shared appraisal is
						// reinitialized and the progress dialog closed only after all three have
						// completed.
						var interiorTask = _menuBusiness.UpdateInteriorCondition(response.Appraisal);
						var exteriorTask = _menuBusiness.UpdateExteriorCondition(response.Appraisal);
						var imageTask = _menuBusiness.UpdateAppraisalImages(response.Appraisal);

                        await Task.WhenAll(new List<Task> { interiorTask, exteriorTask, imageTask });

						AppraisalInstance.Instance.Init(response.Appraisal);
						DismissProgressDialog();

                        DisplayAppraisalUpdateResult(response.Appraisal.WarningMessage);
					}
					else
					{
						DismissProgressDialog();
					}

					break;

				case ServiceClient.ServiceGetUpdatedAppraisalsTag:
					DismissProgressDialog();
					var updatedAppraisalResponse = e.ResponseObject as AppraisalResponseObject;
					if (updatedAppraisalResponse != null && updatedAppraisalResponse.Appraisal != null)
					{
						AppraisalInstance.Instance.Init(updatedAppraisalResponse.Appraisal);
					}
					break;

				case ServiceClient.ServiceGetLocalDealerAutoReportTag:
					var carHistoryResponse = e.ResponseObject as PdfReportResponseObject;
					// A local report with data is kept in _carHistoryReport and offered in a
					// confirm dialog that this fragment answers. CanceledOnTouchOutside is false,
					// so the user has to press a button.
					if(carHistoryResponse != null && carHistoryResponse.ReportData != null)
					{
						DismissProgressDialog();
						_carHistoryReport = carHistoryResponse;

						var confirmationDialog = AppDialogFragment.InitDialogFragment(IosDialogType.ConfirmDialog,
						                                                              StringResources.ShowLocalPPSRReport);
						confirmationDialog.SetOnButtonClickListener(this);
						confirmationDialog.CanceledOnTouchOutside = false;
                        confirmationDialog.Show(ChildFragmentManager, "ConfirmDialog");    
					}
					else
					{
						// With no local report data, the report is requested from the service, and
						// the progress dialog stays open until that response arrives.
						if(AppraisalInstance.Instance.Vehicle != null)
						    _menuBusiness.GetCarHistoryReport(AppraisalInstance.Instance.Vehicle.VIN);	
					}
					break;

				case ServiceClient.ServiceGetDealerAutoReportTag:
					// The service report opens directly in a PdfFragment, with the same
					// page-to-screen mapping as the confirm-dialog path.
					DismissProgressDialog();
					var pdfResponse = e.ResponseObject as PdfReportResponseObject;
					if (pdfResponse != null && pdfResponse.ReportData != null)
					{
						ScreenType screenType = ScreenType.IdentificationCustomer;
						if(_pager.CurrentItem == 0)
						{
							screenType = ScreenType.IdentificationCustomer;
						}
						else if (_pager.CurrentItem == 1)
						{
							screenType = ScreenType.IdentificationVehicle;
						}
						else if (_pager.CurrentItem == 2)
						{
							screenType = ScreenType.NewAppraisalWarranty;
						}
						else if (_pager.CurrentItem == 3)
						{
							screenType = ScreenType.Encumbrance;
						}
						
						AppraisalInstance.Instance.IsCarHistoryReport = true;
						Navigator.Navigate(PdfFragment.InitFragment(null, pdfResponse.FileName, pdfResponse.ReportData, screenType), true);
					}
					break;
				
				case ServiceClient.ServiceAppraisalForValuerTag:
					// Marks the existing appraisal as done by another valuer, then saves it.
					AppraisalInstance.Instance.ExistingAppraisal.IsDoneByAnotherValuer = true;	
					await _menuBusiness.SaveExistingAppraisal();
					break;
					
				default:
					base.OnResponseSuccess(sender, e);
					break;
			}
        }

        protected override void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
			// A 400 response carrying an ErrorResponseObject is handled first and returns early.
			// If the phone-number error list is non-empty, its first message is shown,
			// InvalidPhoneNumberFormat is set, and the screen navigates to the customer page.
			// Otherwise any error description is shown, and the same phone-number handling applies
			// only when that text contains "PhoneNumber".
			var responseError = e.ResponseObject as ErrorResponseObject;
            if (responseError != null && e.ResponseMessage !=null && e.ResponseMessage.StatusCode == System.Net.HttpStatusCode.BadRequest)
            {
				var errorModel = responseError.ErrorModel;
				if (errorModel?.PhoneNumberInvalidError != null && errorModel.PhoneNumberInvalidError.Length > 0)
                {
                    DismissProgressDialog();
					var alertDialog = AppDialogFragment.InitDialogFragment(IosDialogType.AlertDialog, errorModel.PhoneNumberInvalidError[0]);
                    alertDialog.Show(FragmentManager, "");
                    AppraisalInstance.Instance.InvalidPhoneNumberFormat = true;
                    Navigator.Navigate(InitScreen(ScreenType.IdentificationCustomer), true);
					return;
				}
				else if(!string.IsNullOrEmpty(responseError.ErrorDescription))
				{
					DismissProgressDialog();
                    var alertDialog = AppDialogFragment.InitDialogFragment(IosDialogType.AlertDialog, responseError.ErrorDescription);
                    alertDialog.Show(FragmentManager, "");
					if(responseError.ErrorDescription.Contains("PhoneNumber"))
					{
						AppraisalInstance.Instance.InvalidPhoneNumberFormat = true;
						Navigator.Navigate(InitScreen(ScreenType.IdentificationCustomer), true);
					}
					return;
                }
            }
			
			// Reached for every failure not handled above, including 400 responses with no phone
			// error list and an empty description.
			switch (e.Tag)
            {
                case ServiceClient.ServiceAppraisalUpdateTag:
					DismissProgressDialog();
                    ShowErrorDialog(StringResources.ErrorUpdateAppraisalFailed);
                    break;

				case ServiceClient.ServiceGetUpdatedAppraisalsTag:
					DismissProgressDialog();
					ShowErrorDialog(StringResources.ErrorLoadUpdatedAppraisal);
					break;
				
				// A vehicle update failure always closes the progress dialog, but shows a message
				// only when the error carries a description.
				case ServiceClient.ServiceVehicleUpdateTag:
					DismissProgressDialog();
					if (responseError != null && !string.IsNullOrEmpty(responseError.ErrorDescription))
					{
						ShowErrorDialog(responseError.ErrorDescription);
                    }
					break;

				default:
					base.OnResponseFailed(sender, e);
					break;
			}
        }

        /// <summary>
        /// Overrides the base property with the appraisal-specific discard-changes message.
        /// </summary>
        protected override string ChangesDiscardingConfirmationMessage
        {
            get
            {
                return StringResources.DialogMessageDiscardAppraisalChanges;
            }
        }
    }
}
