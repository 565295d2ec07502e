using Android.Content;
using Android.Graphics;
using Android.Support.V4.Content;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Reads colour resources in a way that works on every API level the app supports.
    /// </summary>
    public static class ColorUtil
    {
        /// <summary>
        /// ContextCompat resolves the colour against the context's theme on newer API levels and
        /// falls back to the plain resource lookup on older ones.
        /// </summary>
        public static Color GetColor(Context context, int colorResId)
        {
            return new Color(ContextCompat.GetColor(context, colorResId));
        }
    }
}
