/*
 * Reports whether the screen's size class is large or bigger, by masking the layout size bits and
 * comparing.
 */
using Android.Content;

namespace VehicleAppraisal.Android
{
  public class CompatibilityUtil
  {
    public static bool IsTablet(Context context)
    {
      return ((int)context.Resources.Configuration.ScreenLayout & (int)global::Android.Content.Res.ScreenLayout.SizeMask) >= (int)global::Android.Content.Res.ScreenLayout.SizeLarge;
    }

  }
}
