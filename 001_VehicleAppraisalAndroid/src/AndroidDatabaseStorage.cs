/*
 * Reports whether the database already exists by checking for a file at the given path with the
 * Java file API.
 */
using Java.IO;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    public class AndroidDatabaseStorage : BaseDatabaseStorage
    {
        public AndroidDatabaseStorage(string dbPath) : base(dbPath) { }

		protected override bool IsDatabaseCreated(string dbPath)
		{
            var check = new File(dbPath);
            return check.Exists();
		}
    }
}
