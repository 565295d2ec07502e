/*
 * Collects a registration number and a state for a rego search and records which of the two radio
 * options to search with. InitializeDialog binds the views and picks the default source, and it
 * locks the choice when AppraisalInstance settings disable one source. OnStart resets the error
 * and state fields, subscribes the touch and click handlers and requests Australian states through
 * AddressSB; OnStop removes the same handlers. The state dropdown is filled only through
 * LoadStates. On OK, DialogButtonClick checks both fields and stores a RedBookDirectSearchModel in
 * AppraisalInstance before handing off to the base handler.
 */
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
using VehicleAppraisal.Share.ShareBusiness;

namespace VehicleAppraisal.Android
{
    public class RedBookDirectDialog : BaseDialog
    {
        protected override int DialogLayoutResId => Resource.Layout.dialog_red_book;
        private RadioGroup _rgRegoSearchOption;
        private RadioButton _rbRedbook;
        private RadioButton _rbMortoweb;
        private AndroidTextField _txtRego;
        private AndroidTextView _lblError;
        private AutoCompleteTextField _txtState;
        private RelativeLayout _regoSearchRelativeContainer;
        private LinearLayout _regoSearchLinearContainer;
        /// <summary>
        /// Chosen search source, copied into the search model on OK; it is not read back from the
        /// radio group, so every place that checks a button also sets this flag.
        /// </summary>
        private bool _isRedBookSearch;
        public IAddressShareBusiness AddressSB { get; set; }

        public RedBookDirectDialog(Context context, int theme) : base(context, theme)
        {
        }

        protected override void InitializeDialog(View dialogView)
        {
            _btnClose = dialogView.FindViewById<ImageButton>(Resource.Id.btn_close);
            _btnPositive = dialogView.FindViewById<Button>(Resource.Id.btn_positive);
            _btnPositive.Text = StringResources.ButtonOk;
            _txtRego = dialogView.FindViewById<AndroidTextField>(Resource.Id.txt_red_book_rego);
            // The flags are OR-ed together; CapCharacters makes the keyboard default to upper-case
            // entry for the rego.
            _txtRego.InputType = InputTypes.TextFlagCapCharacters | InputTypes.ClassText;
            _lblError = dialogView.FindViewById<AndroidTextView>(Resource.Id.tv_rego_search_error);
            _lblError.Text = StringResources.ErrorRegoNumberRequired;
            _txtState = dialogView.FindViewById<AutoCompleteTextField>(Resource.Id.autocomplete_state);
            _txtState.InputType = InputTypes.ClassText | InputTypes.TextFlagCapWords;
            _regoSearchRelativeContainer = dialogView.FindViewById<RelativeLayout>(Resource.Id.rego_search_relative_container);
            _regoSearchLinearContainer = dialogView.FindViewById<LinearLayout>(Resource.Id.rego_search_linear_container);
            // Set radio btn
            _rgRegoSearchOption = dialogView.FindViewById<RadioGroup>(Resource.Id.rg_rego_search_option);
            _rbRedbook = dialogView.FindViewById<RadioButton>(Resource.Id.rd_btn_redbook);
            _rbRedbook.Text = StringResources.LabelRedbook;
            _rbMortoweb = dialogView.FindViewById<RadioButton>(Resource.Id.rd_btn_mortoweb);
            _rbMortoweb.Text = StringResources.LabelMorto;
            // The Mortoweb option is checked by default, and the flag below is set to match it.
            _rgRegoSearchOption.Check(Resource.Id.rd_btn_mortoweb);
            _isRedBookSearch = false;

            dialogView.FindViewById<AndroidTextView>(Resource.Id.tv_dialog_rego_search).Text = StringResources.DialogTitleRegoSearch;
            dialogView.FindViewById<AndroidTextView>(Resource.Id.tv_red_book_rego).Text = StringResources.LabelRego;
            dialogView.FindViewById<AndroidTextViewMandatory>(Resource.Id.tv_red_book_state).SetTextMandatory(StringResources.LabelState);

            // Set radio btn
            if (!AppraisalInstance.Instance.RegoSearchByMotorWebEnabled)
            {
                // MotorWeb disabled: both buttons are locked and Redbook is forced. Because this
                // test runs first, Redbook also wins when both sources are disabled.
                _rbMortoweb.Enabled = false;
                _rbRedbook.Enabled = false;
                _rgRegoSearchOption.Check(Resource.Id.rd_btn_redbook);
                _isRedBookSearch = true;
            }
            else if (!AppraisalInstance.Instance.RegoSearchByRedBookEnabled)
            {
                // Reached only when MotorWeb is enabled and Redbook is disabled, so the choice is
                // locked to Mortoweb; with both enabled, neither branch runs and the user can
                // switch.
                _rbMortoweb.Enabled = false;
                _rbRedbook.Enabled = false;
                _rgRegoSearchOption.Check(Resource.Id.rd_btn_mortoweb);
                _isRedBookSearch = false;
            }
        }

        protected override async void OnStart()
        {
            base.OnStart();
            
            if (_regoSearchRelativeContainer != null)
            {
                // Each container is subscribed only if the layout has it, and OnStop removes the
                // same handlers, so showing the dialog again does not stack subscriptions.
                _regoSearchRelativeContainer.Touch += VinLinkContainerOnTouch;
            }

            if (_regoSearchLinearContainer != null)
            {
                _regoSearchLinearContainer.Touch += VinLinkContainerOnTouch;
            }
            
            // These resets run on every show. The rego text is not cleared, so a value set through
            // SetData before showing survives.
            _lblError.Visibility = ViewStates.Gone;
            _txtState.Input = "";
            _txtState.Error = null;
            _txtState.AllowItemInDataSourceOnly = false;
            _rbMortoweb.Click += RegoSearchRadioButton_Click;
            _rbRedbook.Click += RegoSearchRadioButton_Click;

            var mainActivity = this.OwnerActivity as MainActivity;
            if (mainActivity != null)
            {
                var state = AppraisalInstance.Instance.CustomerAddress?.State;
                var defaultState = mainActivity.AppStorage.GetValue("StorageKeySettingState", "");
            }

            // AddressSB must be assigned before the dialog starts because it is dereferenced here;
            // this call runs after the handlers are attached.
            await AddressSB.GetStateByCountry((int)CountryEntity.Australia);
        }

        /// <summary>
        /// Touching either container takes focus away from the state field when the user taps
        /// elsewhere in the form.
        /// </summary>
        private void VinLinkContainerOnTouch(object sender, View.TouchEventArgs touchEventArgs)
        {
            if (_txtState.HasFocus)
            {
                _txtState.ClearFocus();
            }
        }

        protected override void OnStop()
        {
            if (_regoSearchRelativeContainer != null)
            {
                _regoSearchRelativeContainer.Touch -= VinLinkContainerOnTouch;
            }

            if (_regoSearchLinearContainer != null)
            {
                _regoSearchLinearContainer.Touch -= VinLinkContainerOnTouch;
            }
            _rbMortoweb.Click -= RegoSearchRadioButton_Click;
            _rbRedbook.Click -= RegoSearchRadioButton_Click;
        }

        /// <summary>
        /// Only OK with a listener is validated; close, or OK without a listener, goes straight to
        /// the base handler. The rego is checked before the state, so when both are empty only the
        /// rego error shows.
        /// </summary>
        protected override void DialogButtonClick(object sender, EventArgs e)
        {
            var clickedView = sender as View;
            if (clickedView.Id == _btnPositive?.Id && _positiveButtonListener != null)
            {
                // Errors from an earlier press are cleared first so only the current problem is
                // shown.
                _lblError.Visibility = ViewStates.Gone;
                _txtState.Error = null;

                if (string.IsNullOrEmpty(_txtRego.Input))
                {
                    _lblError.Visibility = ViewStates.Visible;
                    return;
                }
                if (string.IsNullOrEmpty(_txtState.Input))
                {
                    _txtState.Error = StringResources.ErrorStateRequired;
                    return;
                }

                // A new model replaces the previous one on each valid OK; rego and state are
                // stored as typed, and the state is not matched against the dropdown list.
                AppraisalInstance.Instance.RedbookDirectSearchModel = new RedBookDirectSearchModel()
                {
                    RegoNumber = _txtRego.Input,
                    State = _txtState.Input,
                    IsRedBookSearch = _isRedBookSearch
                };
                // The base handler is reached only after the model has been stored.
                base.DialogButtonClick(sender, e);
            }
            else
            {
                base.DialogButtonClick(sender, e);
            }
        }

        private void RegoSearchRadioButton_Click(object sender, EventArgs e)
        {
            var radioButton = sender as RadioButton;
            if (radioButton == null)
            {
                return;
            }

            // Any button other than Redbook counts as a Mortoweb search.
            _isRedBookSearch = radioButton.Id == Resource.Id.rd_btn_redbook;
        }

        public void LoadStates(List<State> states)
        {
            // Converts the states to dropdown items for the autocomplete; a null list passes null
            // through to SetAdapter.
            _txtState.SetAdapter(states?.ToList<IDropDownItem>());
        }

        public void SetData(string regoNumber)
        {
            // Pre-fills the rego field, which OnStart leaves untouched, so this can be called
            // before the dialog is shown.
            _txtRego.Input = regoNumber;
        }
    }
}
