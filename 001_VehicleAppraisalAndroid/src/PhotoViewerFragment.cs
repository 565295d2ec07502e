using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

using DialogFragment = Android.Support.V4.App.DialogFragment;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Full-screen dialog showing one photo; tapping the photo closes it.
    /// </summary>
    public class PhotoViewerFragment : DialogFragment
    {
        private Bitmap _bitmap;
        private ImageView _ivPhotoViewer;

        /// <summary>
        /// The bitmap is held by the fragment rather than put in the arguments, since a full-size
        /// photo is too large for a Bundle.
        /// </summary>
        public static PhotoViewerFragment newInstance(Bitmap bitmap)
        {
            return new PhotoViewerFragment { _bitmap = bitmap };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // No title bar, so the photo takes the whole dialog; 0 keeps the default theme.
            SetStyle(StyleNoTitle, 0);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var rootView = inflater.Inflate(Resource.Layout.fragment_photo_viewer, container, false);
            _ivPhotoViewer = rootView.FindViewById<ImageView>(Resource.Id.ivPhotoViewer);
            _ivPhotoViewer.SetImageBitmap(_bitmap);
            return rootView;
        }

        public override void OnResume()
        {
            base.OnResume();
            _ivPhotoViewer.Click += PhotoClick;
        }

        public override void OnPause()
        {
            base.OnPause();
            _ivPhotoViewer.Click -= PhotoClick;
        }

        private void PhotoClick(object sender, System.EventArgs e)
        {
            Dismiss();
        }
    }
}
