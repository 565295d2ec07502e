namespace VehicleAppraisal.Share
{
    /// <summary>
    /// One lock object per type, so work on one table does not wait for another.
    /// </summary>
    public static class Locks<T>
    {
        public static readonly object Lock = new object();
    }
}
