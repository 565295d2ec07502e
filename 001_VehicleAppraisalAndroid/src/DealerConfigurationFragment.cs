using Android.Text;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Sets the dealer id the app works for. The id is checked with the service first; only a
    /// verified id is stored, which also resets the cached reference data of the previous dealer.
    /// </summary>
    public class DealerConfigurationFragment : BaseFragment, IDealerConfigurationScreen
    {
        #region Properties
        protected override int FragmentLayoutResId
        {
            get => Resource.Layout.fragment_dealer_configuration;
        }
        #endregion Properties

        #region Private Methods
        protected override void BindControls(View rootView)
        {
            _txtDealerId = rootView.FindViewById<AndroidImageTextField>(Resource.Id.txtDealerId);
            _btnSave = rootView.FindViewById<Button>(Resource.Id.btnSave);
            _btnCancel = rootView.FindViewById<Button>(Resource.Id.btnCancel);

            var tvTitle = rootView.FindViewById<AndroidTextView>(Resource.Id.tvTitle);
            tvTitle.Typeface = FontUtil.LoadFont(Context, FontUtil.FontHeavy);
            tvTitle.Text = StringResources.HintDealerId;
        }

        protected override void InitializeFragment()
        {
            base.InitializeFragment();
            Toolbar.Hide();

            _dealerConfigurationSB = new DealerConfigurationShareBusiness(this);

            _txtDealerId.Hint = StringResources.HintDealerId;
            _txtDealerId.Icon = Resource.Drawable.ic_user_id;
            _txtDealerId.InputType = InputTypes.ClassText;
            // The stored id is shown, so the user sees which dealer the app is set up for.
            _txtDealerId.Input = _dealerConfigurationSB.RetrieveDealerId();

            _btnSave.Text = StringResources.ButtonSave;
            _btnCancel.Text = StringResources.ButtonCancel;
        }

        public override void OnResume()
        {
            base.OnResume();

            _btnSave.Click += BtnSave_Click;
            _btnCancel.Click += BtnCancel_Click;
        }

        public override void OnPause()
        {
            base.OnPause();

            _btnSave.Click -= BtnSave_Click;
            _btnCancel.Click -= BtnCancel_Click;
        }

        private async void BtnSave_Click(object sender, System.EventArgs e)
        {
            SoftKeyboardUtil.HideKeyboard(Context);
            _txtDealerId.Error = null;

            // Kept for the response, since the field can be edited while the check runs.
            _dealerIdToVerify = _txtDealerId.Input?.Trim();
            await _dealerConfigurationSB.Verify(_dealerIdToVerify);
        }

        private void BtnCancel_Click(object sender, System.EventArgs e)
        {
            Navigator.NavigateBack();
        }

        protected override async void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            base.OnResponseSuccess(sender, e);

            switch (e.Tag)
            {
                case ServiceConstants.ServiceDealerConfigurationVerifyTag:
                    if (e.ResponseObject.IsSuccess)
                    {
                        // Verify has set the service domain for this dealer; it is stored with the id.
                        await _dealerConfigurationSB.Store(_dealerIdToVerify, ServiceConstants.ServiceDomain);
                        DismissProgressDialog();
                        Navigator.NavigateBack();
                    }
                    else
                    {
                        DismissProgressDialog();
                        ShowDealerIdError(StringResources.ErrorDealerAccess);
                    }
                    break;

                default:
                    break;
            }
        }

        protected override void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            base.OnResponseFailed(sender, e);
            DismissProgressDialog();

            if (e.Tag == ServiceConstants.ServiceDealerConfigurationVerifyTag)
            {
                // The service's own message is shown when it sent one; otherwise the id is marked as
                // one the app has no access to.
                var errorResponse = e.ResponseObject as ErrorResponseObject;
                if (!ShowErrorResponse(errorResponse))
                {
                    ShowDealerIdError(StringResources.ErrorDealerAccess);
                }
            }
        }

        protected override void OnNetworkConnectionFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            base.OnNetworkConnectionFailed(sender, e);

            DismissProgressDialog();
            ShowErrorDialog(StringResources.ErrorNetwork);
        }
        #endregion Private Methods

        #region IDealerConfigurationScreen implementation
        public void ShowDealerIdError(string error)
        {
            _txtDealerId.Error = error;
        }
        #endregion IDealerConfigurationScreen implementation

        #region Fields
        private AndroidImageTextField _txtDealerId;
        private Button _btnSave;
        private Button _btnCancel;
        private string _dealerIdToVerify;

        private DealerConfigurationShareBusiness _dealerConfigurationSB;
        #endregion Fields
    }
}
