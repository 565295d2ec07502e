/*
 * Opening screen. On each resume it prepares the local database, then either validates a stored
 * user through SplashShareBusiness or reveals the start button. A successful validation hands the
 * reply to the business object and reloads the menu. A failed validation shows the button only if
 * no user can be loaded locally, and a network failure always shows it. The start button makes the
 * login screen the navigation root.
 */
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    public class SplashFragment : BaseFragment
    {
        #region Constructors   

        #endregion Constructors

        #region Properties
        protected override int FragmentLayoutResId
        {
            get => Resource.Layout.fragment_splash;
        }
        #endregion Properties

        #region Public Methods     

        #endregion Public Methods

        #region Private Methods
        protected override void BindControls(View rootView)
        {
            _btnStart = rootView.FindViewById<Button>(Resource.Id.btn_start);
            // Stays hidden until a path decides that the user must start from login.
            _btnStart.Visibility = ViewStates.Gone;

            var title = rootView.FindViewById<AndroidTextView>(Resource.Id.tv_title);
            title.Typeface = FontUtil.LoadFont(Context, 4);
            title.Text = StringResources.TitleSplash;

            var poweredBy = rootView.FindViewById<AndroidTextView>(Resource.Id.tv_powered_by);
            poweredBy.Text = StringResources.LabelPoweredBy;
        }

        protected override void InitializeFragment()
        {
            base.InitializeFragment();
            (Activity as MainActivity).SetDrawersEnabled(false);
            Toolbar.Hide();

            _splashSB = new SplashShareBusiness(this);
        }

        public override async void OnResume()
        {
            base.OnResume();

            _btnStart.Click += BtnStartClicked;

            // The database is initialised on every resume, before any stored-user check.
            await DatabaseStorage.InitializeDatabase();

            // The presence of the stored user JSON alone decides the path; the validation result
            // arrives in the response callbacks.
            if (AppStorage.Contains("StorageKeyUserJson"))
            {
                await _splashSB.ValidateUser();
            }
            else
            {
                _btnStart.Visibility = ViewStates.Visible;
            }
        }

        public override void OnPause()
        {
            base.OnPause();

            _btnStart.Click -= BtnStartClicked;
        }

        private void BtnStartClicked(object sender, System.EventArgs e)
        {
            Navigator.NavigateAsRoot(new LoginFragment(), true);
        }

        /// <summary>
        /// Base is not called here, and tags other than ServiceValidateKeyTag are ignored.
        /// </summary>
        protected override void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            switch (e.Tag)
            {
                case "ServiceValidateKeyTag":
                    var responseObject = e.ResponseObject as ValidateTokenResponseObject;
                    _splashSB.HandleValidateTokenSuccess(responseObject, e.ResponseString);
                    ReloadMenu();
                    break;
            }
        }

        protected override void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            base.OnResponseFailed(sender, e);

            // When a local user can be loaded, the button stays hidden and nothing else is done
            // here.
            var user = _splashSB.LoadUserLocally();
            if(user == null)
            {
                _btnStart.Visibility = ViewStates.Visible;
            }
        }

        protected override void OnNetworkConnectionFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            base.OnNetworkConnectionFailed(sender, e);
            _btnStart.Visibility = ViewStates.Visible;
        }
        #endregion Private Methods

        #region Fields
        private Button _btnStart;
        private SplashShareBusiness _splashSB;
        #endregion Fields
    }
}
