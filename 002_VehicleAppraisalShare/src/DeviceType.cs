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
        IPad,

        // An Android phone under the names the screens use.
        Phone = Android,
        Mobile = Android
    }
}
