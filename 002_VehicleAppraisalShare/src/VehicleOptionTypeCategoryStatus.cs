namespace VehicleAppraisal.Share
{
    public enum VehicleOptionTypeCategoryStatus
    {
        /// <summary>
        /// The synthetic "All" category made on the device; never sent by the server.
        /// </summary>
        All = 0
    }
}
