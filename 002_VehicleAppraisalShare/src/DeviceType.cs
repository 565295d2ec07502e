namespace VehicleAppraisal.Share
{
    public enum DeviceType
    {
        /// <summary>
        /// Implicit values from 0; Other is the default, and inserting members shifts later values.
        /// </summary>
        Other,
        Android,
        Tablet,
        IPhone,
        IPad
    }
}
