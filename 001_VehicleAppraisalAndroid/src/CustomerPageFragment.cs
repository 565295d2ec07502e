/*
 * Drives the customer step of an appraisal pager by copying the customer, organisation, phone and
 * address held on AppraisalInstance.Instance into text fields, and by sending every search and
 * save through CustomerSB. Searches start from the images on the right of the name fields (which
 * open form dialogs) or from typing in the phone field. Dialog confirmations come back through
 * OnClick, and service replies come back through OnResponseSuccess and OnResponseFailed, keyed by
 * tag strings. The _showResultPopUp flag ties a form-dialog search to its reply. After a save,
 * LoadCustomer runs again so the fields and their enabled state follow the shared instance.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Text;
using Android.Views;
using Android.Widget;

using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Enumerations;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
	public class CustomerPageFragment: BasePagerFragment, ICustomerVehicleIdentificationScreen
    {
        /// <summary>
        /// Looked up on the host Activity rather than in rootView; BtnNextClick uses it to move to
        /// the next page.
        /// </summary>
        private ViewPager _pager;
		private Button _btnNext;
		private AndroidTextField _txtOrganisationName;
		private AndroidTextField _txtGivenName;
		private AndroidTextField _txtSurname;
		private SearchTextField _txtPhoneNumber;
		private AndroidTextField _txtEmail;
		private AndroidTextField _txtAddress;
		private AndroidTextField _txtCustomerId;
        /// <summary>
        /// The dialog most recently opened by this page, whether the address form, a search form or
        /// the result grid. Country and state replies check it is still showing before they use it.
        /// </summary>
        private AppDialogFragment _dialogFragment;

        private List<Country> _countryList;
        /// <summary>
        /// Set to true just before a search started from a form dialog; the result methods clear it
        /// on the first reply that reads it. While it is false, list replies open no grid and
        /// auto-select nothing.
        /// </summary>
        private bool _showResultPopUp;

        public CustomerVehicleIdentificationShareBusiness CustomerSB { get; set; }

        protected override int FragmentLayoutResId
        {
            get
            {
                return Resource.Layout.fragment_customer;
            }
        }

        protected override void BindControls(View rootView)
        {
            _pager = Activity.FindViewById<ViewPager>(Resource.Id.viewpager);

			_txtCustomerId = rootView.FindViewById<AndroidTextField>(Resource.Id.txtCustomerId);
			_txtOrganisationName = rootView.FindViewById<AndroidTextField>(Resource.Id.txtOrganisationName);
			// SetRightImage attaches the handler to the field's right-hand image; given name and
			// surname both lead to the same person search form.
			_txtOrganisationName.SetRightImage(SearchOrganization);

			_txtGivenName = rootView.FindViewById<AndroidTextField>(Resource.Id.txtGivenName);
			_txtGivenName.SetRightImage(SearchCustomerGivenName);

			_txtSurname = rootView.FindViewById<AndroidTextField>(Resource.Id.txtSurname);
			_txtSurname.SetRightImage(SearchCustomerSurname);

			_txtPhoneNumber = rootView.FindViewById<SearchTextField>(Resource.Id.txtPhoneNumber);
			// The phone field searches as the user types; its PerformSearch and ItemClick events
			// are wired in OnResume only when IsNewInAppAndDms is set.
			_txtPhoneNumber.InputType = InputTypes.ClassPhone;

            _txtEmail = rootView.FindViewById<AndroidTextField>(Resource.Id.txtEmail);
			_txtAddress = rootView.FindViewById<AndroidTextField>(Resource.Id.txtAddress);

			_txtGivenName.InputType =  InputTypes.ClassText | InputTypes.TextVariationPersonName;
			_txtSurname.InputType = InputTypes.ClassText | InputTypes.TextVariationPersonName;
			_txtAddress.InputType = InputTypes.ClassText | InputTypes.TextVariationPersonName;
			_txtOrganisationName.InputType = InputTypes.ClassText | InputTypes.TextVariationPersonName;

			_btnNext = rootView.FindViewById<Button>(Resource.Id.btnNext);
			_btnNext.Text = StringResources.ButtonNext;

			rootView.FindViewById<AndroidTextView>(Resource.Id.lblCustomerId).Text = StringResources.LabelCustomerId;
			rootView.FindViewById<AndroidTextView>(Resource.Id.lblOrganisationName).Text = StringResources.LabelOrganisationName;
            rootView.FindViewById<AndroidTextViewMandatory>(Resource.Id.lblGivenName).SetTextMandatory(StringResources.LabelGivenName);
			rootView.FindViewById<AndroidTextViewMandatory>(Resource.Id.lblSurname).SetTextMandatory(StringResources.LabelSurname);
			rootView.FindViewById<AndroidTextView>(Resource.Id.lblEmail).Text = StringResources.LabelEmail;
			rootView.FindViewById<AndroidTextViewMandatory>(Resource.Id.lblPhoneNumber).SetTextMandatory(StringResources.LabelPhoneNumber);
			rootView.FindViewById<AndroidTextView>(Resource.Id.lblAddress).Text = StringResources.LabelAddress;
        }
        /// <summary>
        /// Runs as async void, so the steps after the await happen once the stored country list has
        /// been read. CustomerSB must exist before LoadCustomer, which calls GetCustomerId, and
        /// _countryList is needed by GetAddressString.
        /// </summary>
        protected override async void InitializeFragment()
        {
            base.InitializeFragment();

            _txtCustomerId.Enabled = false;
			_txtAddress.Clickable = true;

            CustomerSB = new CustomerVehicleIdentificationShareBusiness(this);

            _countryList = await LocalStorageHelper.GetLocalData<Country>(this, "ServiceCountryListTag");

			LoadCustomer();

			LockControlsBasedOnRole();

			// Validation only runs when a customer is already set on the shared instance.
			if(AppraisalInstance.Instance.Customer != null)
            {
                ValidateCustomer();
            }

			// The flag is cleared before the alert is shown, so the permission error appears only
			// once per request.
			if (AppraisalInstance.Instance.DisplayCreateCustomerPermissionError)
			{
				AppraisalInstance.Instance.DisplayCreateCustomerPermissionError = false;

				ShowCreateCustomerPermissionError();
			}

            // Puts focus on the first field the shared instance reports as invalid.
            CheckFieldValidate();
        }

		/// <summary>
		/// Copies the shared customer data into the fields, using an empty string for any missing
		/// source object. It then sets which fields may be edited and clears earlier error marks.
		/// </summary>
		private void LoadCustomer()
		{
			Customer organization = AppraisalInstance.Instance.Organization;
			Customer customer = AppraisalInstance.Instance.Customer;
			CustomerPhone customerPhone = AppraisalInstance.Instance.CustomerPhone;
			CustomerAddress customerAddress = AppraisalInstance.Instance.CustomerAddress;

			_txtOrganisationName.InputView.Text = organization != null ? organization.CustomerName : string.Empty;
            _txtGivenName.InputView.Text = customer != null ? customer.GivenName : string.Empty;
            _txtSurname.InputView.Text = customer != null ? customer.Surname : string.Empty;
            _txtEmail.InputView.Text = customer != null ? customer.Email : string.Empty;
            _txtPhoneNumber.InputView.Text = customerPhone != null ? customerPhone.PhoneNumber : string.Empty;
			_txtAddress.InputView.Text = customerAddress != null ? customerAddress.GetAddressString(_countryList) : string.Empty;
			_txtCustomerId.InputView.Text = CustomerSB.GetCustomerId();

			// The organisation field can only be edited for a new appraisal, and not when a person
			// customer is set without an organisation. For example, with the flag true, a customer
			// set and no organisation, the field is disabled; with neither set, it is enabled.
			if(AppraisalInstance.Instance.IsNewInAppAndDms)
			{
				if(customer != null && organization == null)
				{
					_txtOrganisationName.Enabled = false;
				}
				else
				{
					_txtOrganisationName.Enabled = true;
				}
			}
			else
			{
				_txtOrganisationName.Enabled = false;
			}
			_txtGivenName.Enabled = AppraisalInstance.Instance.IsNewInAppAndDms;
			_txtSurname.Enabled = AppraisalInstance.Instance.IsNewInAppAndDms;

            // Clears earlier error marks, because the reloaded values replace the text those
            // errors referred to.
            _txtGivenName.Error = null;
            _txtSurname.Error = null;
            _txtEmail.Error = null;
            _txtPhoneNumber.Error = null;

			// Must come after the enabling above, because role locking only disables fields and
			// would otherwise be undone.
			LockControlsBasedOnRole();
		}

		private void ValidateCustomer()
		{
            string givenName = _txtGivenName.InputView.Text;
			string surname = _txtSurname.InputView.Text;
			string phoneNumber = _txtPhoneNumber.InputView.Text;

			CustomerSB.ValidateCustomer(givenName, surname, phoneNumber);
		}

		/// <summary>
		/// Disables every input unless the current user has taken part in this appraisal, or is a
		/// valuer who opened it from pending. It never re-enables a field.
		/// </summary>
		private void LockControlsBasedOnRole()
		{
			var isOpenFromPendingValuer = AppInstance.CurrentUser.IsValuer && AppraisalInstance.Instance.IsOpenFromPending;
			if (!AppraisalInstance.Instance.HasTakenPartIn(AppInstance.CurrentUser.Username) && !isOpenFromPendingValuer)
			{
				_txtCustomerId.Enabled = false;
				_txtOrganisationName.Enabled = false;
				_txtGivenName.Enabled = false;
				_txtSurname.Enabled = false;
				_txtPhoneNumber.Enabled = false;
				_txtEmail.Enabled = false;
                _txtAddress.Enabled = false;
			}
		}

		/// <summary>
		/// Reloading on each page selection makes the fields match the shared instance as it stands
		/// when the page is shown.
		/// </summary>
		public override void PageSelected()
		{
			LoadCustomer();
		}

		public override void OnResume()
		{
			base.OnResume();

            // Handlers are added here and removed in OnPause, so each resume and pause pair leaves
            // exactly one subscription.
            _btnNext.Click += BtnNextClick;
			_txtAddress.Click += TxtAddressClick;

			if(AppraisalInstance.Instance.IsNewInAppAndDms)
			{
				_txtPhoneNumber.PerformSearch += PerformCustomerSearch;
				_txtPhoneNumber.ItemClick += DropDownItemClick;
			}
		}

		public override void OnPause()
		{
			base.OnPause();

            _btnNext.Click -= BtnNextClick;
			_txtAddress.Click -= TxtAddressClick;

			if(AppraisalInstance.Instance.IsNewInAppAndDms)
			{
				// Any phone search still running is cancelled before its handlers are removed.
				_txtPhoneNumber.CancelSearch();
				_txtPhoneNumber.PerformSearch -= PerformCustomerSearch;
				_txtPhoneNumber.ItemClick -= DropDownItemClick;
			}
		}

		/// <summary>
		/// Handles service replies by their tag. The progress dialog is dismissed first so that no
		/// branch leaves it open.
		/// </summary>
		protected override void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
		{
			DismissProgressDialog();

			base.OnResponseSuccess(sender, e);

			string tag = e.Tag;

			if (tag == "ServiceCustomerListTag")
			{
				var responseObject = e.ResponseObject as CustomerListResponseObject;
				if (responseObject != null)
				{
					// When the phone field has focus, the reply answers its type-ahead search. The
					// phone list fills its dropdown, and the grid and auto-select logic are
					// skipped.
					if (_txtPhoneNumber.InputView.IsFocused)
					{
						_txtPhoneNumber.SetResult(responseObject.PhoneNumberList);
                        return;
					}
					// Exactly one match is applied straight away. A null list, an empty list or
					// several matches go to the grid instead, which opens only while
					// _showResultPopUp is set.
					if (responseObject.CustomerList?.Count == 1)
					{
						PopulateCustomerSearchResultData(responseObject.CustomerList[0]);

						DismissProgressDialog();
						return;
					}

					ShowCustomerResults(responseObject.CustomerList);
					DismissProgressDialog();
				}
			}
			else if (tag == "ServiceOrganizationListTag")
			{
				var responseObject = e.ResponseObject as CustomerListResponseObject;
				if (responseObject != null)
				{
					if (responseObject.CustomerList?.Count == 1)
					{
						// Passing false makes the single hit be saved as the organisation rather
						// than as the person.
						PopulateCustomerSearchResultData(responseObject.CustomerList[0], false);

						DismissProgressDialog();
						return;
					}

					ShowOrganizationResults(responseObject.CustomerList);
					DismissProgressDialog();
				}
			}
			else if (tag == "ServiceCustomerTag")
			{
				DismissProgressDialog();

				var responseObject = e.ResponseObject as CustomerResponseObject;
				// This reply answers RequestCustomer from DropDownItemClick; the full record is
				// saved and the fields reloaded.
				if (responseObject?.Customer != null)
				{
                    Customer customer = responseObject.Customer;
					SaveCustomer(customer);
				}
			}
            else if(tag == "ServiceCountryTag")
            {
                // Country and state replies are used only while the address dialog is still open;
                // otherwise they are dropped.
                if(_dialogFragment?.Dialog != null && _dialogFragment.Dialog.IsShowing)
                {
                    StreetAddressDialog streetAddressDialog = _dialogFragment.Dialog as StreetAddressDialog;
                    if(streetAddressDialog != null)
                    {
                        var responseObject = e.ResponseObject as CountryResponseObject;
                        if(responseObject != null)
                        {
                            streetAddressDialog.LoadDefaultCountry(responseObject.Country.CountryId);
                        }
                    }
                }
            }
            else if (tag == "ServiceStateListTag")
            {
                // If dialog is still shown then load states for dialog
                if(_dialogFragment?.Dialog != null && _dialogFragment.Dialog.IsShowing)
                {
                    StreetAddressDialog streetAddressDialog = _dialogFragment.Dialog as StreetAddressDialog;
                    if(streetAddressDialog != null)
                    {
                        var responseObject = e.ResponseObject as StateListResponseObject;
                        streetAddressDialog.LoadStateByCountry(responseObject.States);
                    }
                }
            }
		}

		/// <summary>
		/// Every tag closes the progress dialog. List failures still call the result methods with
		/// null, so a pending search clears its flag and opens an empty grid.
		/// </summary>
		protected override void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
		{
			base.OnResponseFailed(sender, e);

			string tag = e.Tag;

			if (tag == "ServiceCustomerListTag")
			{
				DismissProgressDialog();

                if (_txtPhoneNumber.InputView.IsFocused)
                {
					// A failed type-ahead search is cancelled and its dropdown emptied, with no
					// grid shown.
					_txtPhoneNumber.CancelSearch();
					_txtPhoneNumber.SetResult(null);
                    return;
                }

                ShowCustomerResults(null);
			}
			else if (tag == "ServiceOrganizationListTag")
			{
				DismissProgressDialog();

				ShowOrganizationResults(null);
			}
			else if (tag == "ServiceCustomerTag")
			{
				DismissProgressDialog();
			}
            else if (tag == "ServiceCountryTag")
            {
                DismissProgressDialog();
            }
            else if (tag == "ServiceStateListTag")
            {
                DismissProgressDialog();
            }
        }

		private void BtnNextClick(object sender, EventArgs e)
		{
            if (IsPageValidated())
            {
                // Moves to page index 1 only after validation passes and the pager has children.
                if (_pager != null && _pager.ChildCount > 0)
                {
                    _pager.SetCurrentItem(1, true);
                }
            }
		}

		/// <summary>
		/// Hides the keyboard and clears all four error marks, then checks the format of the phone
		/// number and email through CustomerSB. Only when that check passes are the fields saved.
		/// The result of the check is returned as is.
		/// </summary>
		public override bool IsPageValidated()
		{
			SoftKeyboardUtil.HideKeyboard(Context, null);

            string phoneNumber = _txtPhoneNumber.InputView.Text;
			string email = _txtEmail.InputView.Text;

            _txtGivenName.Error = null;
            _txtSurname.Error = null;
            _txtPhoneNumber.Error = null;
            _txtEmail.Error = null;

			bool isSuccessFormatValidate = CustomerSB.ValidateFormatFieldCustomer(phoneNumber, email);
			if(isSuccessFormatValidate)
			{
                string givenName = _txtGivenName.InputView.Text;
                string surname = _txtSurname.InputView.Text;
                string organizationName = _txtOrganisationName.InputView.Text;

				CustomerSB.SaveCustomer(organizationName, givenName, surname, phoneNumber, email);
			}

			return isSuccessFormatValidate;
		}

		/// <summary>
		/// True when any of the six editable fields holds text; the customer ID field is not
		/// counted.
		/// </summary>
		public bool IsPageHasData()
		{
            bool hasData = !string.IsNullOrEmpty(_txtOrganisationName.InputView.Text);
            hasData |= !string.IsNullOrEmpty(_txtGivenName.InputView.Text);
            hasData |= !string.IsNullOrEmpty(_txtSurname.InputView.Text);
            hasData |= !string.IsNullOrEmpty(_txtEmail.InputView.Text);
            hasData |= !string.IsNullOrEmpty(_txtPhoneNumber.InputView.Text);

			hasData |= !string.IsNullOrEmpty(_txtAddress.InputView.Text);
			return hasData;
		}

		/// <summary>
		/// Sets the error mark on the matching field; the next validation or reload clears it.
		/// </summary>
		public void ShowEmptyGivenNameError(string error)
		{
            _txtGivenName.Error = error;
		}

		public void ShowEmptySurnameError(string error)
		{
			_txtSurname.Error = error;
		}

		public void ShowEmptyPhoneNumberError(string error)
		{
			_txtPhoneNumber.Error = error;
		}

		public void ShowEmptyEmailError(string error)
		{
			_txtEmail.Error = error;
		}

		private void ShowCreateCustomerPermissionError()
		{
			var dialogFragment = AppDialogFragment.InitDialogFragment("AlertDialog", StringResources.CreateCustomerPermissionError);
			dialogFragment.SetOnButtonClickListener(this);
			dialogFragment.Show(FragmentManager, "");
		}


		/// <summary>
		/// Opens the address dialog unless one with that tag is already visible. It is kept in
		/// _dialogFragment so that country and state replies can reach it.
		/// </summary>
		private void TxtAddressClick(object sender, EventArgs e)
		{
            if (!CheckVisibleDiaglog(_dialogFragment, nameof(StreetAddressDialog)))
            {
                _dialogFragment = AppDialogFragment.InitDialogFragment(nameof(StreetAddressDialog));
                ShowDialogFragment(_dialogFragment, nameof(StreetAddressDialog));
            }
		}

		/// <summary>
		/// Raised by the phone field while typing. The event's cancellation source goes to the
		/// request so a later keystroke can cancel it. IsOrganization is cleared so a chosen result
		/// is treated as a person.
		/// </summary>
		private async void PerformCustomerSearch(object sender, PerformSearchEventArgs e)
		{
			if(AppraisalInstance.Instance.IsNewInAppAndDms)
			{
				string givenName = string.Empty;
				string surname = string.Empty;
				string phoneNumber = e.SearchText;
				string email = string.Empty;

				AppraisalInstance.Instance.IsOrganization = false;
				
				await CustomerSB.RequestCustomerList(givenName, surname, phoneNumber, email, e.CancellationTokenSource);
			}
		}

        /// <summary>
        /// Shows progress and sets IsOrganization, which OnClick reads when the grid confirms a
        /// selection.
        /// </summary>
        private async Task PerformOrganizationSearch(string organizationName)
        {
            ShowProgressDialog();

			AppraisalInstance.Instance.IsOrganization = true;
			await CustomerSB.RequestOrganizationList(organizationName);
        }

        private async Task PerformCustomerSearch(string givenName, string surname, string phone, string email)
        {
            ShowProgressDialog();

			AppraisalInstance.Instance.IsOrganization = false;
			await CustomerSB.RequestCustomerList(givenName, surname, phone, email);
        }

		/// <summary>
		/// An item with a positive CustomerId is fetched in full, and its reply arrives under
		/// ServiceCustomerTag. An item whose ID is null or zero is saved as it is.
		/// </summary>
		private async void DropDownItemClick(object sender, DropDownItemClickEventArgs e)
		{
			var phoneResult = e.Item as Customer;
			if (phoneResult.CustomerId != null && phoneResult.CustomerId > 0)
			{
				await CustomerSB.RequestCustomer(phoneResult);
			}
			else
			{
				SaveCustomer(phoneResult);
				LoadCustomer();
			}
		}

        /// <summary>
        /// Acts only on the positive button and branches on the type of dialog that raised it.
        /// </summary>
        public override async void OnClick(IDialogInterface dialog, int which)
        {
            base.OnClick(dialog, which);

            if (which == (int)DialogButtonType.Positive)
            {
				if (dialog is StreetAddressDialog)
				{
					// The address is read back from the shared instance, and the customer ID is
					// refreshed with it.
					CustomerAddress item = AppraisalInstance.Instance.CustomerAddress;
					_txtAddress.Input = item != null ? item.GetAddressString(_countryList) : string.Empty;
					_txtCustomerId.Input = CustomerSB.GetCustomerId();
				}
                else if (dialog is SearchOrganisationFormDialog)
                {
                    string organizationName = ((SearchOrganisationFormDialog)dialog).OrganizationName;

                    // The flag is set before the search, so its reply either opens the result grid
                    // or applies a single match.
                    _showResultPopUp = true;
                    await PerformOrganizationSearch(organizationName);
                }
                else if (dialog is SearchCustomerFormDialog)
                {
                    string givenName = ((SearchCustomerFormDialog)dialog).GivenName;
                    string surname = ((SearchCustomerFormDialog)dialog).Surname;
                    string phone = ((SearchCustomerFormDialog)dialog).PhoneNumber;
                    string email = ((SearchCustomerFormDialog)dialog).Email;

                    _showResultPopUp = true;
                    await PerformCustomerSearch(givenName, surname, phone, email);
                }
				else if(dialog is SearchCustomerGridDialog)
				{
					// The chosen row is saved as an organisation or a person according to
					// IsOrganization, which was set when the search began.
					if (AppraisalInstance.Instance.SelectedCustomer != null)
					{
						Customer selectedCustomer = AppraisalInstance.Instance.SelectedCustomer;
						if (AppraisalInstance.Instance.IsOrganization)
						{
							SaveOrganization(selectedCustomer);
						}
                        else
                        {
							SaveCustomer(selectedCustomer);
                        }
					}
				}
            }
        }

        private void SearchOrganization(object sender, System.EventArgs e)
        {
            if (!CheckVisibleDiaglog(_dialogFragment, nameof(SearchOrganisationFormDialog)))
            {
                // Opens the organisation search form, pre-filled with the current text, unless
                // that form is already visible.
                _dialogFragment = AppDialogFragment.InitOrganizationFormFragment(_txtOrganisationName.Input);
                ShowDialogFragment(_dialogFragment, nameof(SearchOrganisationFormDialog));
            }
        }

        private void SearchCustomerGivenName(object sender, System.EventArgs e)
        {
            if (!CheckVisibleDiaglog(_dialogFragment, nameof(SearchCustomerFormDialog)))
            {
                // The person form is pre-filled with all four current person fields.
                _dialogFragment = AppDialogFragment.InitPersonFormFragment(_txtGivenName.Input, _txtSurname.Input, _txtPhoneNumber.Input, _txtEmail.Input);
                ShowDialogFragment(_dialogFragment, nameof(SearchCustomerFormDialog));
            }
        }

        private void SearchCustomerSurname(object sender, System.EventArgs e)
        {
            if (!CheckVisibleDiaglog(_dialogFragment, nameof(SearchCustomerFormDialog)))
            {
                _dialogFragment = AppDialogFragment.InitPersonFormFragment(_txtGivenName.Input, _txtSurname.Input, _txtPhoneNumber.Input, _txtEmail.Input);
                ShowDialogFragment(_dialogFragment, nameof(SearchCustomerFormDialog));
            }
        }

		/// <summary>
		/// If the customer has no Contact, no organisation is stored yet, and the organisation
		/// field holds text, an organisation holding just that name is stored first. A typed
		/// organisation name is therefore kept alongside the person. The method then saves and
		/// reloads.
		/// </summary>
		private void SaveCustomer(Customer customer)
		{
			if(customer.Contact == null && AppraisalInstance.Instance.Organization == null && !string.IsNullOrEmpty(_txtOrganisationName.InputView.Text))
			{
				Customer organization = new Customer()
				{
					CustomerName = _txtOrganisationName.InputView.Text
				};

				AppraisalInstance.Instance.Organization = organization;
			}
			CustomerSB.SaveCustomer(customer);
			LoadCustomer();
		}

		private void SaveOrganization(Customer organization)
		{
			CustomerSB.SaveOrganization(organization);
            LoadCustomer();
		}

		/// <summary>
		/// Runs only for a search started from a form dialog. The shared result list is replaced,
		/// so a null or empty list gives an empty grid. The grid reports back to OnClick through
		/// this fragment as its listener.
		/// </summary>
		private void ShowCustomerResults(List<Customer> customerList)
		{
			if (_showResultPopUp)
			{
				_showResultPopUp = false;

				AppraisalInstance.Instance.CustomerSearchResults.Clear();

				if (customerList != null && customerList.Count > 0)
				{
					AppraisalInstance.Instance.CustomerSearchResults.AddRange(customerList);
				}

				_dialogFragment = AppDialogFragment.InitDialogFragment(nameof(SearchCustomerGridDialog), "");
				_dialogFragment.SetOnButtonClickListener(this);
				_dialogFragment.Show(ChildFragmentManager, nameof(SearchCustomerGridDialog));
			}
		}

		/// <summary>
		/// A single match becomes the only search result and is marked as selected. It is then
		/// saved as a person, or as an organisation when isCustomer is false.
		/// </summary>
		private void PopulateCustomerSearchResultData(Customer customer, bool isCustomer = true)
		{
			if(_showResultPopUp)
			{
				_showResultPopUp = false;

				AppraisalInstance.Instance.CustomerSearchResults.Clear();
				AppraisalInstance.Instance.CustomerSearchResults.Add(customer);
				customer.IsSelected = true;
				if(isCustomer)
				{
					this.SaveCustomer(customer);
				}
				else
				{
					this.SaveOrganization(customer);
				}
			}
		}

		private void ShowOrganizationResults(List<Customer> organizationList)
		{
			if (_showResultPopUp)
			{
				_showResultPopUp = false;

				AppraisalInstance.Instance.CustomerSearchResults.Clear();

				if (organizationList != null && organizationList.Count > 0)
				{
					AppraisalInstance.Instance.CustomerSearchResults.AddRange(organizationList);
				}

				_dialogFragment = AppDialogFragment.InitDialogFragment(nameof(SearchCustomerGridDialog), "");
				_dialogFragment.SetOnButtonClickListener(this);
				_dialogFragment.Show(ChildFragmentManager, nameof(SearchCustomerGridDialog));
			}
		}

		/// <summary>
		/// Only the given name, surname and phone number cases move focus; any other value leaves
		/// focus as it is. InvalidPhoneNumberFormat is reset every time.
		/// </summary>
		private void CheckFieldValidate()
		{
			ValidationFields validationField = AppraisalInstance.Instance.GetFirstCustomerFieldError();
			switch (validationField)
			{
				case ValidationFields.CustomerGivenName:
					_txtGivenName.RequestFocus();
					break;
				case ValidationFields.CustomerSurname:
					_txtSurname.RequestFocus();
					break;
				case ValidationFields.CustomerPhoneNumber:
					_txtPhoneNumber.RequestFocus();
					break;
			}

            AppraisalInstance.Instance.InvalidPhoneNumberFormat = false;
		}
	}
}
