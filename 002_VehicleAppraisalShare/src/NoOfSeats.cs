namespace VehicleAppraisal.Share
{
    /// <summary>
    /// VehicleInteriorNoOfSeats ids; AppraisalInstance.Init uses the same default.
    /// </summary>
    public enum NoOfSeats
    {
        FiveSeats = 2
    }
}
