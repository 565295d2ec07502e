/*
 * Keeps the app's local SQLite lookup tables and offers generic read, insert and delete helpers
 * over one shared async connection. A subclass supplies the check for whether the database file
 * already exists. InitializeDatabase must run before the other members are used. On a new database
 * it drops and recreates every table, and it always runs the schema upgrades afterwards. The
 * helpers hide most failures by returning null or 0 instead of throwing, so callers must treat
 * those values as possible errors. Populate is the exception: it blocks, and it lets exceptions
 * through.
 */
using System.Threading.Tasks;
using System.Linq;
using System;
using System.Collections.Generic;
using SQLite;
using VehicleAppraisal.Share.DomainModel;
using System.IO;

using VehicleAppraisal.Share.DomainModel.Settings;

namespace VehicleAppraisal.Share
{
    /// <summary>
    /// Base for platform storage classes. Subclasses only pass the folder path and decide whether
    /// the database already exists.
    /// </summary>
    public abstract class BaseDatabaseStorage
    {
        /// <summary>
        /// Full path to the database file inside the folder given to the constructor.
        /// IsDatabaseCreated receives this path.
        /// </summary>
        private readonly string _dbPath;

        /// <summary>
        /// Returns whether a usable database already sits at dbPath. False sends InitializeDatabase
        /// down the drop-and-create path, which loses all cached rows.
        /// </summary>
        protected abstract bool IsDatabaseCreated(string dbPath);

        /// <summary>
        /// The one connection every helper shares. Subclasses may replace it, and everything here
        /// then uses the new connection.
        /// </summary>
        protected SQLiteAsyncConnection DBConnection { get; set; }

        protected BaseDatabaseStorage(string dbPath)
        {
            this._dbPath = Path.Combine(dbPath, "vehicle_appraisal.db");
            // The last argument turns off storing DateTime as ticks, so dates are stored as
            // text. Without FullMutex the library locks its one connection around each whole
            // operation, so transactions started from different screens do not interleave.
            this.DBConnection = new SQLiteAsyncConnection(this._dbPath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create, false);
        }

        /// <summary>
        /// Call order: create the tables only for a new file, then always upgrade the schema. The
        /// upgrade step also brings older databases up to date, since it only acts when a table or
        /// column is missing.
        /// </summary>
        public async Task InitializeDatabase()
        {
            if (!this.IsDatabaseCreated(this._dbPath))
            {
                await this.CreateTables();
            }

            await this.UpdateDatabaseSchema();
        }

        /// <summary>
        /// Dropping before creating gives fresh tables even if an earlier partial run left some
        /// behind. Each drop and create is a separate await, so a failure partway through leaves
        /// some tables recreated and others not.
        /// </summary>
        private async Task CreateTables()
        {
            await this.DBConnection.DropTableAsync<ApplicationOption>();
            await this.DBConnection.DropTableAsync<Company>();
            await this.DBConnection.DropTableAsync<RedbookMake>();
            await this.DBConnection.DropTableAsync<GlassGuideMake>();
            await this.DBConnection.DropTableAsync<VehicleUpholsteryType>();
            await this.DBConnection.DropTableAsync<VehicleOverallCondition>();
            await this.DBConnection.DropTableAsync<VehicleFloormatCondition>();
            await this.DBConnection.DropTableAsync<VehicleParcelShelfCondition>();
            await this.DBConnection.DropTableAsync<VehicleMake>();
            await this.DBConnection.DropTableAsync<VehicleBodyStyle>();
            await this.DBConnection.DropTableAsync<VehicleType>();
            await this.DBConnection.DropTableAsync<VehicleCondition>();
            await this.DBConnection.DropTableAsync<VehicleExteriorCondition>();
            await this.DBConnection.DropTableAsync<VehicleExteriorBodyStyle>();
            await this.DBConnection.DropTableAsync<VehicleInteriorCondition>();
            await this.DBConnection.DropTableAsync<VehicleShadedOutlineStyle>();
            await this.DBConnection.DropTableAsync<VehicleTyreCategory>();
            await this.DBConnection.DropTableAsync<TyreCondition>();
            await this.DBConnection.DropTableAsync<VehicleInclusion>();
            await this.DBConnection.DropTableAsync<VehicleOptionTypeCategory>();
            await this.DBConnection.DropTableAsync<VehicleOptionType>();
            await this.DBConnection.DropTableAsync<VehicleWeatherCondition>();
            await this.DBConnection.DropTableAsync<Location>();
            await this.DBConnection.DropTableAsync<Country>();
            await this.DBConnection.DropTableAsync<VinLinkMake>();
            await this.DBConnection.DropTableAsync<VehicleWarranty>();
            await this.DBConnection.DropTableAsync<InsightType>();
            await this.DBConnection.DropTableAsync<InsightStatus>();
            await this.DBConnection.DropTableAsync<InsightDateOption>();
            await this.DBConnection.DropTableAsync<OdometerUnit>();
            await this.DBConnection.CreateTableAsync<ApplicationOption>();
            await this.DBConnection.CreateTableAsync<Company>();
            await this.DBConnection.CreateTableAsync<RedbookMake>();
            await this.DBConnection.CreateTableAsync<GlassGuideMake>();
            await this.DBConnection.CreateTableAsync<VehicleUpholsteryType>();
            await this.DBConnection.CreateTableAsync<VehicleOverallCondition>();
            await this.DBConnection.CreateTableAsync<VehicleFloormatCondition>();
            await this.DBConnection.CreateTableAsync<VehicleParcelShelfCondition>();
            await this.DBConnection.CreateTableAsync<VehicleMake>();
            await this.DBConnection.CreateTableAsync<VehicleBodyStyle>();
            await this.DBConnection.CreateTableAsync<VehicleType>();
            await this.DBConnection.CreateTableAsync<VehicleCondition>();
            await this.DBConnection.CreateTableAsync<VehicleExteriorCondition>();
            await this.DBConnection.CreateTableAsync<VehicleExteriorBodyStyle>();
            await this.DBConnection.CreateTableAsync<VehicleInteriorCondition>();
            await this.DBConnection.CreateTableAsync<VehicleInteriorNoOfSeats>();
            await this.DBConnection.CreateTableAsync<VehicleShadedOutlineStyle>();
            await this.DBConnection.CreateTableAsync<VehicleTyreCategory>();
            await this.DBConnection.CreateTableAsync<TyreCondition>();
            await this.DBConnection.CreateTableAsync<VehicleInclusion>();
            await this.DBConnection.CreateTableAsync<VehicleOptionTypeCategory>();
            await this.DBConnection.CreateTableAsync<VehicleOptionType>();
            await this.DBConnection.CreateTableAsync<VehicleWeatherCondition>();
            await this.DBConnection.CreateTableAsync<Location>();
            await this.DBConnection.CreateTableAsync<Country>();
            await this.DBConnection.CreateTableAsync<VinLinkMake>();
            await this.DBConnection.CreateTableAsync<InsightType>();
            await this.DBConnection.CreateTableAsync<InsightStatus>();
            await this.DBConnection.CreateTableAsync<InsightDateOption>();
            await this.DBConnection.CreateTableAsync<OdometerUnit>();
            await this.DBConnection.CreateTableAsync<VehicleWarranty>();
        }

        /// <summary>
        /// Empties every lookup table but keeps its schema. Each delete is awaited separately with
        /// no transaction, so an exception stops the run and leaves the later tables untouched.
        /// </summary>
        public async Task ResetTables()
        {
            await this.DBConnection.DeleteAllAsync<ApplicationOption>();
            await this.DBConnection.DeleteAllAsync<Company>();
            await this.DBConnection.DeleteAllAsync<RedbookMake>();
            await this.DBConnection.DeleteAllAsync<GlassGuideMake>();
            await this.DBConnection.DeleteAllAsync<VehicleUpholsteryType>();
            await this.DBConnection.DeleteAllAsync<VehicleOverallCondition>();
            await this.DBConnection.DeleteAllAsync<VehicleFloormatCondition>();
            await this.DBConnection.DeleteAllAsync<VehicleParcelShelfCondition>();
            await this.DBConnection.DeleteAllAsync<VehicleMake>();
            await this.DBConnection.DeleteAllAsync<VehicleBodyStyle>();
            await this.DBConnection.DeleteAllAsync<VehicleType>();
            await this.DBConnection.DeleteAllAsync<VehicleCondition>();
            await this.DBConnection.DeleteAllAsync<VehicleExteriorCondition>();
            await this.DBConnection.DeleteAllAsync<VehicleExteriorBodyStyle>();
            await this.DBConnection.DeleteAllAsync<VehicleInteriorCondition>();
            await this.DBConnection.DeleteAllAsync<VehicleInteriorNoOfSeats>();
            await this.DBConnection.DeleteAllAsync<VehicleShadedOutlineStyle>();
            await this.DBConnection.DeleteAllAsync<VehicleTyreCategory>();
            await this.DBConnection.DeleteAllAsync<TyreCondition>();
            await this.DBConnection.DeleteAllAsync<VehicleInclusion>();
            await this.DBConnection.DeleteAllAsync<VehicleOptionTypeCategory>();
            await this.DBConnection.DeleteAllAsync<VehicleOptionType>();
            await this.DBConnection.DeleteAllAsync<VehicleWeatherCondition>();
            await this.DBConnection.DeleteAllAsync<Location>();
            await this.DBConnection.DeleteAllAsync<Country>();
            await this.DBConnection.DeleteAllAsync<VinLinkMake>();
            await this.DBConnection.DeleteAllAsync<InsightType>();
            await this.DBConnection.DeleteAllAsync<InsightStatus>();
            await this.DBConnection.DeleteAllAsync<InsightDateOption>();
            await this.DBConnection.DeleteAllAsync<OdometerUnit>();
            await this.DBConnection.DeleteAllAsync<VehicleWarranty>();
        }

        /// <summary>
        /// Returns every row of T's table. It returns null on any error, such as a missing table,
        /// and an empty list when the table has no rows, so callers can tell the two apart.
        /// </summary>
        public async Task<List<T>> GetAll<T>() where T : class, new()
        {
            try
            {
                return await this.DBConnection.Table<T>().ToListAsync();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the first row in table order, or null both when the table is empty and when the
        /// query fails.
        /// </summary>
        public async Task<T> GetFirst<T>() where T : class, new()
        {
            try
            {
                return await this.DBConnection.Table<T>().FirstOrDefaultAsync();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the number of rows deleted. A failure also returns 0, so 0 alone does not mean
        /// the table was already empty.
        /// </summary>
        public async Task<int> DeleteAll<T>() where T : new()
        {
            try
            {
                return await this.DBConnection.DeleteAllAsync<T>();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Deletes by primary key value. A missing id and an error both give 0.
        /// </summary>
        public async Task<int> Delete<T>(int id) where T : new()
        {
            try
            {
                return await this.DBConnection.DeleteAsync<T>(id);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns the row count from InsertAsync, normally 1, and 0 if the insert throws, for
        /// example on a primary key conflict.
        /// </summary>
        public async Task<int> Insert<T>(T record) where T : new()
        {
            try
            {
                return await this.DBConnection.InsertAsync(record);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// The true argument runs the whole batch in one transaction, so a failing row rolls back
        /// the rows before it and the method returns 0.
        /// </summary>
        public async Task<int> InsertAll<T>(IEnumerable<T> record) where T : new()
        {
            try
            {
                return await this.DBConnection.InsertAllAsync(record, true);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Replaces T's table contents synchronously by blocking on the async calls. The lock
        /// object for T keeps two Populate calls for the same type from interleaving their delete
        /// and insert steps. Unlike the other helpers, it catches no errors. The delete and the
        /// insert are separate operations, so a failed insert leaves the table empty.
        /// </summary>
        public int Populate<T>(IEnumerable<T> records) where T : new()
        {
            lock (Locks<T>.Lock)
            {
                int deletedCount = DBConnection.DeleteAllAsync<T>().Result;
                Logger.Debug($"Deleted {deletedCount} records before re-populate data.");
                return DBConnection.InsertAllAsync(records).Result;
            }
        }

        /// <summary>
        /// Each upgrade step is idempotent: it creates a missing table, or rebuilds a table whose
        /// stored CREATE statement lacks the named column. Recreating a table deletes its rows, so
        /// those lookups must be downloaded again afterwards.
        /// </summary>
        public async Task UpdateDatabaseSchema()
        {
            await this.CreateTableIfNotExistsAsync<OdometerUnit>();
            await this.CreateTableIfNotExistsAsync<TyreCondition>();
            await this.RecreateTableIfSchemaIsOld<VehicleExteriorCondition>(vec => nameof(vec.DefaultCost));
            await this.RecreateTableIfSchemaIsOld<VehicleInteriorCondition>(vec => nameof(vec.DefaultCost));
            await this.RecreateTableIfSchemaIsOld<VehicleTyreCategory>(vec => nameof(vec.TyreConditionId));
        }

        /// <summary>
        /// The table name checked is the class name, so this relies on T being stored under its own
        /// type name.
        /// </summary>
        private async Task CreateTableIfNotExistsAsync<T>() where T : class, new()
        {
            if(!await this.CheckTableExists(typeof(T).Name))
            {
                await this.DBConnection.CreateTableAsync<T>();
            }
        }

        /// <summary>
        /// Counts sqlite_master entries of type table with that exact name. If the query fails it
        /// returns false, and the caller then tries to create the table.
        /// </summary>
        private async Task<bool> CheckTableExists(string tableName)
        {
            try
            {
                var rowCount = await this.DBConnection.ExecuteScalarAsync<int>("SELECT COUNT(*) FROM sqlite_master WHERE type='table' AND name = ?", tableName);

                return rowCount > 0;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The lambda only supplies a column name through nameof, which is fixed at compile time.
        /// The new T() instance exists only to satisfy the delegate. For VehicleExteriorCondition
        /// the name passed on is "DefaultCost".
        /// </summary>
        private Task RecreateTableIfSchemaIsOld<T>(Func<T, string> columnNameFunc) where T : class, new()
        {
            return this.RecreateTableIfSchemaIsOld<T>(columnNameFunc(new T()));
        }

        /// <summary>
        /// Drops and recreates the table when the column is missing. Existing rows are discarded
        /// rather than migrated.
        /// </summary>
        private async Task RecreateTableIfSchemaIsOld<T>(string newColumnName) where T : class, new()
        {
            if (!await this.IsColumnExisted($"{typeof(T).Name}", newColumnName))
            {
                await this.DBConnection.DropTableAsync<T>();
                await this.DBConnection.CreateTableAsync<T>();
            }
        }

        /// <summary>
        /// Reads the table's stored CREATE statement and does a plain text search for the column
        /// name, so the name matching anywhere in that SQL counts as a hit. If the table is
        /// missing, the scalar is null and Contains throws. The catch then returns false, and the
        /// caller recreates the table.
        /// </summary>
        private async Task<bool> IsColumnExisted(string tableName, string columnName)
        {
            try
            {
                const string sql = @"select sql from sqlite_master where name = ? ";
                var TableWithColumn = await this.DBConnection.ExecuteScalarAsync<string>(sql, tableName);
                var isExisted = TableWithColumn.Contains(columnName);
                return isExisted;
            }
            catch
            {
                return false;
            }
        }
    }
}
