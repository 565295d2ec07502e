/*
 * Two enums that carry numbers: a width per layout and a length per platform, read by casting to
 * int.
 */
namespace VehicleAppraisal.Share.Enumerations
{
    public enum UserNameControlMaxWidth
    {
        Normal = 330,
        TabletTwoColumn = 130,
    }
    public enum UserNameDisplayMaxLength
    {
        IOS = 20,
        Android = 25,
    }
}
