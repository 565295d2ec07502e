using System;
using System.IO;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Media;

using Uri = Android.Net.Uri;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Decoding, turning and encoding of photos taken or picked on the device. Photos are read
    /// through the content resolver, so both file and content uris work.
    /// </summary>
    public static class ImageUtil
    {
        /// <summary>
        /// Longest side, in pixels, of a photo sent to the service.
        /// </summary>
        private const int UploadMaxImageSize = 1280;

        /// <summary>
        /// JPEG quality, 0 to 100, of a photo sent to the service.
        /// </summary>
        private const int UploadJpegQuality = 80;

        /// <summary>
        /// The app's own pictures folder on external storage, created when missing. It needs no
        /// storage permission and is removed with the app.
        /// </summary>
        public static Java.IO.File GetDirectoryForPictures(Context context)
        {
            var directory = context.GetExternalFilesDir(global::Android.OS.Environment.DirectoryPictures);
            if (!directory.Exists())
            {
                directory.Mkdirs();
            }
            return directory;
        }

        /// <summary>
        /// Degrees, 0, 90, 180 or 270, that the photo must be turned clockwise to stand upright,
        /// read from its EXIF orientation. A photo without EXIF data gives 0.
        /// </summary>
        public static int GetOrientation(Context context, Uri uri)
        {
            try
            {
                using (var stream = context.ContentResolver.OpenInputStream(uri))
                {
                    var exif = new ExifInterface(stream);
                    var orientation = exif.GetAttributeInt(ExifInterface.TagOrientation, (int)global::Android.Media.Orientation.Normal);
                    switch ((global::Android.Media.Orientation)orientation)
                    {
                        case global::Android.Media.Orientation.Rotate90:
                            return 90;
                        case global::Android.Media.Orientation.Rotate180:
                            return 180;
                        case global::Android.Media.Orientation.Rotate270:
                            return 270;
                        default:
                            return 0;
                    }
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Decodes the photo with its longest side at most maxSize pixels, keeping its proportions.
        /// A maxSize of 0 or less decodes at full size.
        /// </summary>
        public static async Task<Bitmap> DecodePhoto(Context context, Uri uri, int maxSize)
        {
            var options = new BitmapFactory.Options { InJustDecodeBounds = true };
            using (var stream = context.ContentResolver.OpenInputStream(uri))
            {
                await BitmapFactory.DecodeStreamAsync(stream, null, options);
            }

            options.InSampleSize = CalculateInSampleSize(options.OutWidth, options.OutHeight, maxSize);
            options.InJustDecodeBounds = false;

            using (var stream = context.ContentResolver.OpenInputStream(uri))
            {
                var bitmap = await BitmapFactory.DecodeStreamAsync(stream, null, options);
                return ScaleDown(bitmap, maxSize);
            }
        }

        /// <summary>
        /// Returns the bitmap itself when no turn is needed, otherwise a turned copy.
        /// </summary>
        public static Bitmap RotateImage(Bitmap bitmap, int orientation)
        {
            if (bitmap == null || orientation % 360 == 0)
            {
                return bitmap;
            }

            var matrix = new Matrix();
            matrix.PostRotate(orientation);
            return Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, bitmap.Height, matrix, true);
        }

        /// <summary>
        /// Decodes the photo at most maxSize pixels on its longest side and turns it upright.
        /// </summary>
        public static async Task<Bitmap> DecodePhotoAndRotate(Context context, Uri uri, int maxSize)
        {
            var orientation = GetOrientation(context, uri);
            var bitmap = await DecodePhoto(context, uri, maxSize);
            return RotateImage(bitmap, orientation);
        }

        /// <summary>
        /// The photo at imagePath (a uri string) as base64 JPEG, upright and at most
        /// UploadMaxImageSize pixels on its longest side, ready to send to the service. Returns
        /// null when the photo cannot be read.
        /// </summary>
        public static string ConvertUriToBase64(Context context, string imagePath)
        {
            if (string.IsNullOrEmpty(imagePath))
            {
                return null;
            }

            try
            {
                var uri = Uri.Parse(imagePath);
                var options = new BitmapFactory.Options { InJustDecodeBounds = true };
                using (var stream = context.ContentResolver.OpenInputStream(uri))
                {
                    BitmapFactory.DecodeStream(stream, null, options);
                }

                options.InSampleSize = CalculateInSampleSize(options.OutWidth, options.OutHeight, UploadMaxImageSize);
                options.InJustDecodeBounds = false;

                Bitmap bitmap;
                using (var stream = context.ContentResolver.OpenInputStream(uri))
                {
                    bitmap = BitmapFactory.DecodeStream(stream, null, options);
                }

                bitmap = ScaleDown(bitmap, UploadMaxImageSize);
                bitmap = RotateImage(bitmap, GetOrientation(context, uri));
                using (var outputStream = new MemoryStream())
                {
                    bitmap.Compress(Bitmap.CompressFormat.Jpeg, UploadJpegQuality, outputStream);
                    return Convert.ToBase64String(outputStream.ToArray());
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// A grey copy of the bitmap, drawn with the colour saturation taken out; text
        /// recognition reads it more reliably than the colour photo.
        /// </summary>
        public static Bitmap ConvertBitmapToGreyScale(Bitmap bitmap)
        {
            var greyScaleBitmap = Bitmap.CreateBitmap(bitmap.Width, bitmap.Height, Bitmap.Config.Argb8888);
            var canvas = new Canvas(greyScaleBitmap);
            var colorMatrix = new ColorMatrix();
            colorMatrix.SetSaturation(0);
            var paint = new Paint();
            paint.SetColorFilter(new ColorMatrixColorFilter(colorMatrix));
            canvas.DrawBitmap(bitmap, 0, 0, paint);
            return greyScaleBitmap;
        }

        /// <summary>
        /// PNG keeps every pixel, which matters for text recognition.
        /// </summary>
        public static byte[] ConvertBitmapToByteArray(Bitmap bitmap)
        {
            using (var outputStream = new MemoryStream())
            {
                bitmap.Compress(Bitmap.CompressFormat.Png, 100, outputStream);
                return outputStream.ToArray();
            }
        }

        /// <summary>
        /// Sampling only halves, so the decoded bitmap can still be up to twice maxSize; this
        /// scales it the rest of the way.
        /// </summary>
        private static Bitmap ScaleDown(Bitmap bitmap, int maxSize)
        {
            if (bitmap == null || maxSize <= 0)
            {
                return bitmap;
            }

            int longestSide = Math.Max(bitmap.Width, bitmap.Height);
            if (longestSide <= maxSize)
            {
                return bitmap;
            }

            float scale = (float)maxSize / longestSide;
            return Bitmap.CreateScaledBitmap(bitmap, (int)(bitmap.Width * scale), (int)(bitmap.Height * scale), true);
        }

        /// <summary>
        /// Largest power of two that keeps the longest side at or above maxSize. For example a
        /// 4000 by 3000 photo with maxSize 800 gives 4, decoding to 1000 by 750.
        /// </summary>
        private static int CalculateInSampleSize(int width, int height, int maxSize)
        {
            int inSampleSize = 1;
            if (maxSize <= 0)
            {
                return inSampleSize;
            }

            int longestSide = Math.Max(width, height);
            while (longestSide / (inSampleSize * 2) >= maxSize)
            {
                inSampleSize *= 2;
            }
            return inSampleSize;
        }
    }
}
