using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Edits the customer's street address held in AppraisalInstance.Instance.CustomerAddress.
    /// Countries come from local storage; the default country and the state list are requested
    /// through AddressSB and handed back by the host through LoadDefaultCountry and
    /// LoadStateByCountry.
    /// </summary>
    public class StreetAddressDialog : BaseDialog
    {
        /// <summary>
        /// Stored for a blank required part, the same placeholder the customer save uses; address
        /// strings skip it and the fields show it as empty.
        /// </summary>
        private const string BlankAddressPart = ".";

        private AndroidTextField _txtStreetNumber;
        private AndroidTextField _txtStreetLine1;
        private AndroidTextField _txtStreetLine2;
        private AndroidTextField _txtCity;
        private AndroidTextField _txtZip;
        private AutoCompleteTextField _txtCountry;
        private AutoCompleteTextField _txtState;

        protected override int DialogLayoutResId => Resource.Layout.dialog_street_address;

        public CustomerVehicleIdentificationShareBusiness AddressSB { get; set; }

        protected StreetAddressDialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public StreetAddressDialog(Context context) : base(context)
        {
        }

        public StreetAddressDialog(Context context, int theme) : base(context, theme)
        {
        }

        protected override void InitializeDialog(View dialogView)
        {
            dialogView.FindViewById<AndroidTextView>(Resource.Id.tv_title).Text = StringResources.LabelAddress;
            dialogView.FindViewById<AndroidTextViewMandatory>(Resource.Id.lblCountry).SetTextMandatory(StringResources.LabelCountry);
            dialogView.FindViewById<AndroidTextView>(Resource.Id.lblState).Text = StringResources.LabelState;

            _txtStreetNumber = dialogView.FindViewById<AndroidTextField>(Resource.Id.txtStreetNumber);
            _txtStreetLine1 = dialogView.FindViewById<AndroidTextField>(Resource.Id.txtStreetLine1);
            _txtStreetLine2 = dialogView.FindViewById<AndroidTextField>(Resource.Id.txtStreetLine2);
            _txtCity = dialogView.FindViewById<AndroidTextField>(Resource.Id.txtCity);
            _txtZip = dialogView.FindViewById<AndroidTextField>(Resource.Id.txtZIP);
            _txtCountry = dialogView.FindViewById<AutoCompleteTextField>(Resource.Id.txtCountry);
            _txtState = dialogView.FindViewById<AutoCompleteTextField>(Resource.Id.txtState);

            _txtStreetNumber.InputType = InputTypes.ClassText | InputTypes.TextFlagCapCharacters;
            _txtStreetLine1.InputType = InputTypes.ClassText | InputTypes.TextFlagCapWords;
            _txtStreetLine2.InputType = InputTypes.ClassText | InputTypes.TextFlagCapWords;
            _txtCity.InputType = InputTypes.ClassText | InputTypes.TextFlagCapWords;
            _txtZip.InputType = InputTypes.ClassNumber;
            _txtCountry.InputType = InputTypes.ClassText | InputTypes.TextFlagCapSentences;
            _txtState.InputType = InputTypes.ClassText | InputTypes.TextFlagCapCharacters;
            // The state may be typed when the country has no state list.
            _txtState.AllowItemInDataSourceOnly = false;

            _btnPositive = dialogView.FindViewById<Button>(Resource.Id.btn_positive);
            _btnClose = dialogView.FindViewById<ImageButton>(Resource.Id.btn_close);
        }

        /// <summary>
        /// async void as a lifecycle override. The fields are refilled from the stored address on
        /// every start, then the countries are loaded and the states asked for.
        /// </summary>
        protected override async void OnStart()
        {
            base.OnStart();

            _txtCountry.ItemClick += TxtCountryOnItemClick;

            CustomerAddress address = AppraisalInstance.Instance.CustomerAddress;
            _txtStreetNumber.Input = ToFieldText(address?.StreetNumber);
            _txtStreetLine1.Input = ToFieldText(address?.StreetLine1);
            _txtStreetLine2.Input = ToFieldText(address?.StreetLine2);
            _txtCity.Input = ToFieldText(address?.Suburb);
            _txtZip.Input = ToFieldText(address?.Postcode);
            _txtCountry.Input = string.Empty;
            _txtCountry.Error = null;
            _txtState.Input = ToFieldText(address?.State);

            List<Country> countries = await AddressSB.GetCountryList();
            _txtCountry.SetAdapter(countries?.ToList<IDropDownItem>());

            if (address?.CountryId != null)
            {
                // The stored country is shown and its states requested; the typed state stays.
                SelectCountry(address.CountryId.Value);
                await AddressSB.GetStateByCountry(address.CountryId.Value);
            }
            else
            {
                // The reply comes back through LoadDefaultCountry.
                await AddressSB.GetDefaultCountry();
            }
        }

        protected override void OnStop()
        {
            base.OnStop();
            _txtCountry.ItemClick -= TxtCountryOnItemClick;
        }

        /// <summary>
        /// Picking another country drops the state, which belonged to the old one, and asks for the
        /// new country's states.
        /// </summary>
        private async void TxtCountryOnItemClick(object sender, DropDownItemClickEventArgs e)
        {
            _txtCountry.Error = null;
            _txtState.Input = string.Empty;
            _txtState.SetAdapter(null);

            if (e.Item is Country country)
            {
                await AddressSB.GetStateByCountry(country.CountryId);
            }
        }

        /// <summary>
        /// Shows the default country unless one was chosen meanwhile, and asks for its states.
        /// </summary>
        public async void LoadDefaultCountry(int countryId)
        {
            if (_txtCountry.SelectedItemPosition >= 0)
            {
                return;
            }

            SelectCountry(countryId);
            await AddressSB.GetStateByCountry(countryId);
        }

        /// <summary>
        /// Offers the states of the current country. A null list leaves the state free text only.
        /// </summary>
        public void LoadStateByCountry(List<State> states)
        {
            _txtState.SetAdapter(states?.ToList<IDropDownItem>());
        }

        private void SelectCountry(int countryId)
        {
            int position = _txtCountry.DataSource?.FindIndex(item => ((Country)item).CountryId == countryId) ?? -1;
            // An id missing from the stored list leaves the country empty.
            _txtCountry.SelectedItemPosition = position;
        }

        private static string ToFieldText(string value)
        {
            return value == null || value == BlankAddressPart ? string.Empty : value;
        }

        private static string ToAddressPart(string input, bool isRequired)
        {
            var value = input?.Trim();
            if (string.IsNullOrEmpty(value))
            {
                return isRequired ? BlankAddressPart : string.Empty;
            }

            return value;
        }

        /// <summary>
        /// The positive button needs a country from the list. The address then replaces the stored
        /// one, keeping its customer and type, before the host's listener runs.
        /// </summary>
        protected override void DialogButtonClick(object sender, EventArgs e)
        {
            SoftKeyboardUtil.HideKeyboard(Context, null);

            var view = sender as View;
            if (view != null && _btnPositive != null && view.Id == _btnPositive.Id && _positiveButtonListener != null)
            {
                var country = _txtCountry.SelectedItem as Country;
                if (country == null)
                {
                    _txtCountry.Error = StringResources.ErrorCountryRequired;
                    return;
                }

                CustomerAddress oldAddress = AppraisalInstance.Instance.CustomerAddress;
                AppraisalInstance.Instance.CustomerAddress = new CustomerAddress
                {
                    CustomerId = oldAddress?.CustomerId,
                    AddressType = oldAddress?.AddressType,
                    CountryId = country.CountryId,
                    CountryName = country.Description,
                    StreetNumber = ToAddressPart(_txtStreetNumber.Input, false),
                    StreetLine1 = ToAddressPart(_txtStreetLine1.Input, true),
                    StreetLine2 = ToAddressPart(_txtStreetLine2.Input, false),
                    Suburb = ToAddressPart(_txtCity.Input, true),
                    State = ToAddressPart(_txtState.Input, true),
                    Postcode = ToAddressPart(_txtZip.Input, true)
                };
            }

            base.DialogButtonClick(sender, e);
        }
    }
}
