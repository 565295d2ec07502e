/*
 * Declares one callback that takes a Bitmap to show in a dialog.
 */
using Android.Graphics;
namespace VehicleAppraisal.Android
{
    public interface IAdapterFragment
    {
        void ShowDialog(Bitmap bitmap);
    }
}
