using SQLite;

namespace VehicleAppraisal.Share
{
    /// <summary>
    /// Local SQLite row for a menu option. OptionId holds one of the Option constants below, and
    /// LocalId is only the local row key.
    /// </summary>
    public class ApplicationOption
    {
        // Firstly define all vairous application option identiy int value here
        public const int OptionCreateNewAppraisal = 1;
        public const int OptionRetrieveAppraisal = 2;
        public const int OptionInsights = 3;
        public const int OptionQuickGo = 4;
        public const int OptionSupplierView = 5;
        public const int OptionChangePassword = 6;
        public const int OptionSettings = 7;
        public const int OptionReportSchedule = 8;
        public const int OptionNotificationSetup = 9;

        /// <summary>
        /// Local option Id, used for local SQLite database
        /// </summary>
        [PrimaryKey, AutoIncrement, Column("LocalId")]
        public int LocalId { get; set; }

        /// <summary>
        /// Mapped to Id property from <see cref="CompanyClusterOptionModel"/>
        /// </summary>
        [Column("OptionId")]
        public int OptionId { get; set; }

        /// <summary>
        /// Mapped to Description property from <see cref="CompanyClusterOptionModel"/>
        /// </summary>
        [Column("Description")]
        public string Description { get; set; }
    }
}
