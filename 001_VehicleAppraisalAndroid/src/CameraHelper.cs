/*
 * Launches the system camera so that it writes a photo into a new app file exposed through a
 * FileProvider, then turns the result into a bitmap. OpenCamera checks runtime permissions,
 * creates the target URI, records the launch time and starts the capture activity. The host
 * activity must forward its activity result to HandleActivityResult. That method deletes the
 * newest gallery row it judges to be the camera app's copy, reads the photo's orientation, asks
 * the media scanner to index the file, decodes and rotates it, and raises OnPhotoCaptured.
 * _currentPhotoUri and _captureStartMillis carry state from the launch to the result, so
 * OpenCamera must run before a result is handled.
 */
using System;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V7.App;

using Java.IO;

using Uri = Android.Net.Uri;

namespace VehicleAppraisal.Android
{
    public class CameraHelper
    {
        /// <summary>
        /// HandleActivityResult ignores any result whose request code differs from this one.
        /// </summary>
        private const int RequestCameraCapture = 101;

        /// <summary>
        /// In pixels
        /// </summary>
        private int DefaultMaxImageSize { get; set; } = 800;
        /// <summary>
        /// Set to 800 by the constructor and passed to ImageUtil.DecodePhoto as the size limit; set
        /// it before a result arrives for it to apply.
        /// </summary>
        public int MaxSize { get; set; }

        private readonly Activity _activity;

        /// <summary>
        /// Holds only the latest capture, so calling OpenCamera again before the result arrives
        /// replaces it.
        /// </summary>
        private Uri _currentPhotoUri;

        /// <summary>
        /// Compared with each gallery row's DateTaken, so rows dated before the launch are never
        /// chosen for deletion.
        /// </summary>
        private long _captureStartMillis;

        public event EventHandler<OnPhotoCapturedEventArgs> OnPhotoCaptured;

        public class OnPhotoCapturedEventArgs : EventArgs
        {
            public Bitmap PhotoBitmap { get; private set; }
            public Uri PhotoUri { get; private set; }

            public OnPhotoCapturedEventArgs(Bitmap bitmap, Uri uri)
            {
                PhotoBitmap = bitmap;
                PhotoUri = uri;
            }
        }

        public CameraHelper(Activity activity)
        {
            _activity = activity;
            this.MaxSize = this.DefaultMaxImageSize;
        }

        public void OpenCamera()
        {
            // When permissions are missing, the prompt is shown and no camera opens; the caller
            // has to call OpenCamera again after they are granted.
            if (!RequestPermissions())
            {
                return;
            }

            var intent = new Intent(MediaStore.ActionImageCapture);
            // ResolveActivity returns null when no installed app handles image capture, and the
            // method then does nothing.
            var canOpenCamera = (intent.ResolveActivity(_activity.PackageManager)) != null;
            if (canOpenCamera)
            {
                // A GUID in the name gives each capture its own file, so earlier photos are not
                // overwritten.
                var name = $"Photo_{Guid.NewGuid()}.jpg";
                var file = new Java.IO.File(ImageUtil.GetDirectoryForPictures(_activity), name);
                _currentPhotoUri = FileProvider.GetUriForFile(_activity, "com.quamerix.fileprovider", file);

                intent.PutExtra(MediaStore.ExtraOutput, _currentPhotoUri);
                // Grants the receiving camera app read access to the content URI.
                intent.SetFlags(ActivityFlags.GrantReadUriPermission);
                // Taken just before launch. For example, with a start of 1,000,000 ms, a gallery
                // row taken at 999,000 ms makes GetLastImageId return 0.
                _captureStartMillis = Java.Lang.JavaSystem.CurrentTimeMillis();
                _activity.StartActivityForResult(intent, RequestCameraCapture);
            }
        }

        private bool RequestPermissions()
        {
            // Below API level 23, permissions are granted at install time, so no runtime check is
            // needed.
            if ((int) Build.VERSION.SdkInt < 23)
                return true;
            
            var cameraPermission = global::Android.Manifest.Permission.Camera;
            var storagePermission = global::Android.Manifest.Permission.WriteExternalStorage;
            var cameraAccepted = ContextCompat.CheckSelfPermission(_activity, cameraPermission) == Permission.Granted;
            var storageAccepted = ContextCompat.CheckSelfPermission(_activity, storagePermission) == Permission.Granted;
            if (cameraAccepted && storageAccepted)
            {
                return true;
            }

            // Request Permissions
            var permissions = new[] { cameraPermission, storagePermission };
            int requestPermissionId = 0; // tag id
            // The prompt is asynchronous, and its answer goes to the activity's permission
            // callback with request code 0.
            ActivityCompat.RequestPermissions(_activity, permissions, requestPermissionId);

            return false;
        }

        /// <summary>
        /// Performs the same check as RequestPermissions but never prompts, so a caller can test
        /// before calling OpenCamera.
        /// </summary>
        public bool CheckCameraPermission()
        {
            if ((int)Build.VERSION.SdkInt < 23)
                return true;

            var cameraPermission = global::Android.Manifest.Permission.Camera;
            var storagePermission = global::Android.Manifest.Permission.WriteExternalStorage;
            var cameraAccepted = ContextCompat.CheckSelfPermission(_activity, cameraPermission) == Permission.Granted;
            var storageAccepted = ContextCompat.CheckSelfPermission(_activity, storagePermission) == Permission.Granted;
            if (cameraAccepted && storageAccepted)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only IOException is caught; any other exception reaches whoever awaits this task.
        /// </summary>
        public async Task HandleActivityResult(int requestCode, int resultCode, Intent data)
        {
            if (requestCode == RequestCameraCapture
                && resultCode == (int)Result.Ok)
            {
                try
                {
                    // With no subscriber, the whole result is ignored, including the gallery
                    // deletion and the media scan.
                    if (OnPhotoCaptured != null)
                    {
                        // The newest gallery row is taken as the camera app's duplicate. When that
                        // row's path contains the app label, it was taken before the capture
                        // started, or the gallery is empty, the id is 0 and is still passed to
                        // RemoveImage.
                        var imageID = GetLastImageId();
                        RemoveImage(imageID);
                        // Read from the saved file before decoding so that RotateImage can turn
                        // the bitmap upright.
                        var orientation = ImageUtil.GetOrientation(_activity, _currentPhotoUri);
                        //NOTE : broadcast to save the picture - else it will not be stored.
                        Intent mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
                        mediaScanIntent.SetData(_currentPhotoUri);
                        _activity.SendBroadcast(mediaScanIntent);

                        var bitmap = await ImageUtil.DecodePhoto(_activity, _currentPhotoUri, MaxSize);
                        var rotatedBitmap = ImageUtil.RotateImage(bitmap, orientation);
                        var args = new OnPhotoCapturedEventArgs(rotatedBitmap, _currentPhotoUri);
                        OnPhotoCaptured?.Invoke(this, args);
                    }
                }
                catch (IOException e)
                {
                    e.PrintStackTrace();
                }
            }
        }

        private int GetLastImageId()
        {
            string[] projection = new string[]{ MediaStore.Images.ImageColumns.Id,
            MediaStore.Images.ImageColumns.Data,
            MediaStore.Images.ImageColumns.BucketDisplayName,
            MediaStore.Images.ImageColumns.DateTaken,
            MediaStore.Images.ImageColumns.MimeType
            };
            // Newest first, so MoveToFirst lands on the most recently taken image in the external
            // collection.
            string orderBy = MediaStore.Images.ImageColumns.DateTaken + " DESC";
            var imageCursor = _activity.ManagedQuery(MediaStore.Images.Media.ExternalContentUri, projection, null, null, orderBy);
            if (imageCursor.MoveToFirst())
            {
                // The application label serves as the marker for paths that belong to this app.
                var appInfo = _activity.PackageManager.GetApplicationInfo(_activity.PackageName, PackageInfoFlags.Activities);
                string appName = _activity.PackageManager.GetApplicationLabel(appInfo);
                string fullPath = imageCursor.GetString(imageCursor.GetColumnIndex(MediaStore.Images.ImageColumns.Data));
                // if the file belongs to the app, its id isn't returned
                if (fullPath.Contains(appName))
                {
                    return 0;
                }
                // DateTaken is in epoch milliseconds, the same unit as CurrentTimeMillis, so the
                // two can be compared directly.
                long dateTaken = imageCursor.GetLong(imageCursor.GetColumnIndex(MediaStore.Images.ImageColumns.DateTaken));
                if (dateTaken < _captureStartMillis)
                {
                    return 0;
                }
                int id = imageCursor.GetInt(imageCursor.GetColumnIndex(MediaStore.Images.ImageColumns.Id));
                return id;
            }
            // No camera photos!
            return 0;
        }

        private void RemoveImage(int id)
        {
            ContentResolver contentResolver = _activity.ContentResolver;
            // Deletes the external image row whose Id equals the given value, which is passed as a
            // bound selection argument.
            contentResolver.Delete(MediaStore.Images.Media.ExternalContentUri, $"{MediaStore.Images.ImageColumns.Id}=?",
                new string[] { Java.Lang.Long.ToString(id) });
        }

    }
}
