/*
 * Hosts the app's launcher activity. On creation it keeps the screen on, registers crash and
 * metrics reporting, and builds the shared HTTP client, preferences and database storage, adding
 * request headers from the stored auth key and dealer id. The same client and stored values feed
 * two image loaders, so image requests carry those credentials. It then puts the menu in the left
 * drawer and a splash fragment in the content area, sets the number-formatting culture and handles
 * push-notification intents. The remaining methods let callers query, open, close, lock and toggle
 * drawers through the DrawerLayout found during creation.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using FFImageLoading;
using HockeyApp.Android.Metrics;
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.Linq;
using VehicleAppraisal.Android.Implementations.Activity;
using VehicleAppraisal.Android.Implementations.Storage;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;
using Com.Nostra13.Universalimageloader.Core.Assist;
using Com.Nostra13.Universalimageloader.Core;
using VehicleAppraisal.Android.Core.Views;
using Plugin.FirebasePushNotification;

namespace VehicleAppraisal.Android
{
	/// <summary>
	/// Listing these configuration changes keeps the activity alive across rotation, locale and
	/// keyboard changes instead of recreating it. Single-instance launch sends later launches to
	/// OnNewIntent rather than to a new activity.
	/// </summary>
	[Activity(Label = "Dealer Appraisal", ConfigurationChanges = (ConfigChanges.Locale | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.ScreenSize), WindowSoftInputMode = SoftInput.AdjustPan, Theme = "@style/AppTheme", MainLauncher = true, LaunchMode = LaunchMode.SingleInstance)]
	public class MainActivity : BaseActivity, View.IOnClickListener
	{
		private const string HockeyAppAppId = "YOUR_HOCKEYAPP_APP_ID";

		/// <summary>
		/// Kept so ReloadMenu can reach the drawer fragment after it has been committed.
		/// </summary>
		MenuFragment _menu;

		#region Initialization

		protected override int ActivityLayoutResource { get { return Resource.Layout.activity_main; } }
		protected override int FragmentContainerId { get { return Resource.Id.fragment_content; } }
		/// <summary>
		/// These services are assigned once in OnCreate and exposed to other classes. They are null
		/// until OnCreate has run.
		/// </summary>
		public AppClient Client { get; private set; }
		public ApplicationPreferences AppStorage { get; private set; }
		public AndroidDatabaseStorage DatabaseStorage { get; private set; }
		public AndroidNavigator Navigator { get; private set; }
		public AndroidToolbar Toolbar { get; private set; }
		protected DrawerLayout DrawerLayout { get; private set; }

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			Window.SetFlags(WindowManagerFlags.KeepScreenOn, WindowManagerFlags.KeepScreenOn);

			HockeyApp.Android.CrashManager.Register(this, HockeyAppAppId, new AndroidCrashManagerListener());
			MetricsManager.Register(Application, HockeyAppAppId);

			//Initialize variables without creating explicit dependecies on external components
			DrawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
			Toolbar = FindViewById<AndroidToolbar>(Resource.Id.toolbar);
			Navigator = new AndroidNavigator(FragmentContainerId, SupportFragmentManager);
			Client = new AppClient();
			Client.SetMetricsManager(new HockeyAppMetricsManager());
			AppStorage = new ApplicationPreferences(this);
			DatabaseStorage = new AndroidDatabaseStorage(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal));

			// Stays empty when no auth key is stored. In that case no OAuth header is added, but
			// the downloader still receives the value.
			string authKeyValue = string.Empty;
			if (AppStorage.Contains("StorageKeyAuthenticationKey"))
			{
				authKeyValue = AppStorage.GetValue("StorageKeyAuthenticationKey", "");
				Client.AddOauthTokenHeader(authKeyValue);
			}
			// The dealer id header is set even when nothing is stored, using an empty default.
			Client.SetDealerIdHeader(AppStorage.GetValue("StorageKeyDealerId", ""));

			//COMPONENT_INITIALIZATION: FFImageLoading - http client custom initialization
			FFImageLoading.ImageService.Instance.Initialize(new FFImageLoading.Config.Configuration
			{
				HttpClient = Client.HttpClient,
				HttpReadTimeout = 90,
				HttpHeadersTimeout = 90,
				ClearMemoryCacheOnOutOfMemory = true
			});

			//COMPONENT_INITIALIZATION: UniversalImageLoader - authenticated downloader and image caching
			DisplayImageOptions options = new DisplayImageOptions.Builder()
					.CacheInMemory(false)
					.CacheOnDisk(false)
					.Build();

			// The authenticated downloader takes the credentials as arguments rather than through
			// Client, so they are read here.
			string dealerId = AppStorage.GetValue("StorageKeyDealerId", string.Empty);

			ImageLoaderConfiguration configuration = new ImageLoaderConfiguration.Builder(this.ApplicationContext)
				.DefaultDisplayImageOptions(options)
				.ImageDownloader(new AuthenticatedDownloader(this, authKeyValue, dealerId))
				.Build();

			// ImageLoader is a process-wide singleton. Destroying an earlier instance lets this
			// configuration, with the current credentials, replace the one from an earlier
			// creation.
			if (ImageLoader.Instance.IsInited)
				ImageLoader.Instance.Destroy();

			ImageLoader.Instance.Init(configuration);

			// The menu goes into the drawer container and the splash into the content container,
			// each in its own fragment transaction.
			_menu = new MenuFragment();
			SetLeftDrawerFragment(_menu);
			SetContentFragment(new SplashFragment());

			// The culture is cloned so the shared current culture is not modified. Pattern 1 puts
			// a leading minus on negatives: with en-US, -5 formats as "-5" and -5 as currency as
			// "-$5.00".
			CultureInfo culture = CultureInfo.CurrentCulture.Clone() as CultureInfo;
			culture.NumberFormat.NumberNegativePattern = 1;
			culture.NumberFormat.CurrencyNegativePattern = 1;
			StringResources.Culture = culture;

			SetUpPushNotification();
		}

		protected void SetLeftDrawerFragment(global::Android.Support.V4.App.Fragment fragment)
		{
			global::Android.Support.V4.App.FragmentTransaction ft = SupportFragmentManager.BeginTransaction();
			// Replace removes any fragment already in the drawer container. The tag is the
			// fragment's simple class name.
			ft.Replace(Resource.Id.fragment_left_drawer, fragment, fragment.Class.SimpleName);
			ft.Commit();
		}

		#endregion Initialization

		private void SetUpPushNotification()
		{
			// Handles a notification intent that started the activity. OnNewIntent does the same
			// for intents that arrive while it is running.
			FirebasePushNotificationManager.ProcessIntent(this, Intent, true);

			CrossFirebasePushNotification.Current.OnNotificationError += delegate (object source, FirebasePushNotificationErrorEventArgs eventArgs)
			{
				Logger.Debug("Notification Error: " + eventArgs.Message);
			};
		}

		protected override void OnNewIntent(Intent intent)
		{
			base.OnNewIntent(intent);
			FirebasePushNotificationManager.ProcessIntent(this, intent, true);
		}

		#region Lifecycle events

		protected override void OnResume()
		{
			base.OnResume();

			// The bars button is wired only while the activity is in the foreground. OnPause
			// clears it again.
			Toolbar.SetButtonClickListener(Resource.Id.button_bars, this);
		}

		protected override void OnPause()
		{
			base.OnPause();

			Toolbar.SetButtonClickListener(Resource.Id.button_bars, null);
		}

		#endregion Lifecycle events

		#region IOnClickListener implementation

		public void OnClick(View v)
		{
			switch (v.Id)
			{
				// The bars button toggles only the left drawer.
				case Resource.Id.button_bars:
					ToggleDrawer(GravityFlags.Left);
					break;

				default:
					break;
			}
		}

		public void ReloadMenu()
		{
			_menu.ReloadMenu();
		}

		#endregion IOnClickListener implementation

		#region Drawer stuff

		public bool IsDrawerOpened(GravityFlags drawerGravity)
		{
			if (DrawerLayout != null)
			{
				// Only left and right gravities are checked. Any other value, or a missing
				// DrawerLayout, reports closed.
				if (drawerGravity == GravityFlags.Left || drawerGravity == GravityFlags.Right)
				{
					return DrawerLayout.IsDrawerOpen((int)drawerGravity);
				}
			}

			return false;
		}

		public bool IsDrawersOpened()
		{
			return IsDrawerOpened(GravityFlags.Left) || IsDrawerOpened(GravityFlags.Right);
		}

		public void CloseDrawer(GravityFlags drawerGravity)
		{
			if (IsDrawerOpened(drawerGravity))
			{
				DrawerLayout.CloseDrawer((int)drawerGravity);
			}
		}

		public void CloseDrawers()
		{
			if (IsDrawersOpened())
			{
				DrawerLayout.CloseDrawers();
			}
		}

		public void OpenDrawer(GravityFlags drawerGravity)
		{
			if (!IsDrawerOpened(drawerGravity))
			{
				DrawerLayout.OpenDrawer((int)drawerGravity);
			}
		}

		public void SetDrawerEnabled(bool enabled, GravityFlags drawerGravity)
		{
			if (DrawerLayout != null)
			{
				// The locked-closed mode keeps the drawer shut and stops it from being swiped
				// open.
				var lockMode = enabled ? DrawerLayout.LockModeUnlocked : DrawerLayout.LockModeLockedClosed;
				DrawerLayout.SetDrawerLockMode(lockMode, (int)drawerGravity);
			}
		}

		public void SetDrawersEnabled(bool enabled)
		{
			if (DrawerLayout != null)
			{
				var lockMode = enabled ? DrawerLayout.LockModeUnlocked : DrawerLayout.LockModeLockedClosed;
				DrawerLayout.SetDrawerLockMode(lockMode);
			}
		}

		public void ToggleDrawer(GravityFlags drawerGravity)
		{
			if (DrawerLayout != null)
			{
				if (!IsDrawerOpened(drawerGravity))
				{
					DrawerLayout.OpenDrawer((int)drawerGravity);
				}
				else if (IsDrawerOpened(drawerGravity))
				{
					// When the given drawer is open, every drawer is closed, not just that one.
					DrawerLayout.CloseDrawers();
				}
			}
		}

		#endregion Drawer stuff
	}
}
