/*
 * Creates uniquely named files in the app's external pictures directory, either empty or holding a
 * bitmap saved as JPEG, and checks whether a path exists. When creation fails with a Java
 * exception, the stack trace is printed and null is returned instead of throwing.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Java.IO;

namespace VehicleAppraisal.Android
{
    public class FileUtil
    {
        private readonly Context _context;

        public FileUtil(Context context)
        {
            _context = context;
        }

        public File CreateTempFile(string fileName, string fileExtension)
        {
            var storageDir = _context.GetExternalFilesDir(Environment.DirectoryPictures);

            try
            {
                // File.CreateTempFile puts generated characters between the name and the
                // extension, so repeated calls with the same arguments give different files.
                var createdFiled = File.CreateTempFile(fileName, fileExtension,
                    storageDir);
                return createdFiled;
            }
            catch (Java.Lang.Exception e)
            {
                e.PrintStackTrace();
                return null;
            }
        }

        public File CreateTempFileFromBitmap(Bitmap bitmap, string fileName, string fileExtension)
        {
            var storageDir = _context.GetExternalFilesDir(Environment.DirectoryPictures);

            try
            {
                var createdFile = File.CreateTempFile(fileName, fileExtension,
                    storageDir);

                using (System.IO.FileStream outputStream = new System.IO.FileStream(createdFile.Path, System.IO.FileMode.OpenOrCreate))
                {
                    // The bitmap is written at quality 50 on the 0 to 100 JPEG scale. A failure
                    // raised by FileStream itself is a .NET exception, which the Java exception
                    // catch below does not intercept.
                    bitmap.Compress(Bitmap.CompressFormat.Jpeg, 50, outputStream);
                    outputStream.Flush();
                    outputStream.Close();
                }

                return createdFile;
            }
            catch (Java.Lang.Exception e)
            {
                e.PrintStackTrace();
                return null;
            }
        }

        public bool Exists(string filePath)
        {
            var file = new File(filePath);
            return file.Exists();
        }
    }
}
