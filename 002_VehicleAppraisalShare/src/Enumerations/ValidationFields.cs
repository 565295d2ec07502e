namespace VehicleAppraisal.Share.Enumerations
{
    public enum ValidationFields
    {
        /// <summary>
        /// None is 1, so 0 is not a valid field.
        /// </summary>
        None = 1,
        FirstName = 2,
        LastName = 3,
        PhoneNumber = 4,
        Rego = 5,
        Make = 6,
        Odometer = 7,
        Description = 8,
        VehicleType = 9,
        BodyStyle = 10,

        // The customer fields under the names the customer page uses.
        CustomerGivenName = FirstName,
        CustomerSurname = LastName,
        CustomerPhoneNumber = PhoneNumber,
    }
}
