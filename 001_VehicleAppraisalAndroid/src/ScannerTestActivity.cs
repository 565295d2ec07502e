/*
 * An activity registered with the app theme that only runs the base OnCreate and sets no content
 * view, so it shows an empty screen.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V7.App;
using Android.Runtime;
using System;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Lists locale, keyboard, orientation and screen-size changes as handled by the activity
    /// itself, so those changes do not restart it.
    /// </summary>
    [Activity(Label = "Vehicle Appraisal",
              Theme = "@style/AppTheme",
              ConfigurationChanges = ConfigChanges.Locale | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.ScreenSize,
              WindowSoftInputMode = SoftInput.AdjustResize)]
    public class ScannerTestActivity : AppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        private async void Button_Click(object sender, System.EventArgs e)
        {
        }
    }
}
