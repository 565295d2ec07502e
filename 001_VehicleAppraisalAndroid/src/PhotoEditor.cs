using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.Content;

using Uri = Android.Net.Uri;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Gets a photo from the camera or the gallery and raises OnPhotoEdited with the upright,
    /// scaled bitmap and the uri of the saved photo. The camera side is CameraHelper's; the
    /// gallery pick copies the chosen picture into the app's pictures folder, so the uri stays
    /// readable after the gallery's grant has expired.
    /// </summary>
    public class PhotoEditor
    {
        private const int RequestGalleryPick = 102;

        private readonly Activity _activity;
        private readonly CameraHelper _cameraHelper;

        public event EventHandler<OnPhotoEditedEventArgs> OnPhotoEdited;

        public class OnPhotoEditedEventArgs : EventArgs
        {
            public Bitmap PhotoBitmap { get; private set; }
            public Uri PhotoUri { get; private set; }

            public OnPhotoEditedEventArgs(Bitmap bitmap, Uri uri)
            {
                PhotoBitmap = bitmap;
                PhotoUri = uri;
            }
        }

        public PhotoEditor(Activity activity)
        {
            _activity = activity;
            _cameraHelper = new CameraHelper(activity);
            _cameraHelper.OnPhotoCaptured += CameraHelperOnPhotoCaptured;
        }

        /// <summary>
        /// Asks for the camera and storage permissions first when they are missing; the camera
        /// then opens on the next call.
        /// </summary>
        public void OpenCamera()
        {
            _cameraHelper.OpenCamera();
        }

        public bool CheckCameraPermission()
        {
            return _cameraHelper.CheckCameraPermission();
        }

        public void OpenGalley()
        {
            var intent = new Intent(Intent.ActionGetContent);
            intent.SetType("image/*");
            _activity.StartActivityForResult(Intent.CreateChooser(intent, string.Empty), RequestGalleryPick);
        }

        /// <summary>
        /// Takes every activity result of the hosting screen; results of other requests are
        /// ignored.
        /// </summary>
        public async Task HandleOnActivityResult(int requestCode, int resultCode, Intent data)
        {
            if (requestCode == RequestGalleryPick)
            {
                if (resultCode == (int)Result.Ok && data?.Data != null)
                {
                    await HandleGalleryResult(data.Data);
                }
                return;
            }

            await _cameraHelper.HandleActivityResult(requestCode, resultCode, data);
        }

        private async Task HandleGalleryResult(Uri pickedUri)
        {
            // With no subscriber nothing is copied or decoded, as with the camera.
            if (OnPhotoEdited == null)
            {
                return;
            }

            var file = new Java.IO.File(ImageUtil.GetDirectoryForPictures(_activity), $"Photo_{Guid.NewGuid()}.jpg");
            using (var input = _activity.ContentResolver.OpenInputStream(pickedUri))
            using (var output = new System.IO.FileStream(file.Path, System.IO.FileMode.Create))
            {
                await input.CopyToAsync(output);
            }

            // The same authority as the camera photos, so both kinds of photo are read the same way.
            var photoUri = FileProvider.GetUriForFile(_activity, "com.quamerix.fileprovider", file);
            var bitmap = await ImageUtil.DecodePhotoAndRotate(_activity, photoUri, _cameraHelper.MaxSize);
            OnPhotoEdited?.Invoke(this, new OnPhotoEditedEventArgs(bitmap, photoUri));
        }

        private void CameraHelperOnPhotoCaptured(object sender, CameraHelper.OnPhotoCapturedEventArgs e)
        {
            OnPhotoEdited?.Invoke(this, new OnPhotoEditedEventArgs(e.PhotoBitmap, e.PhotoUri));
        }
    }
}
