/*
 * An odometer unit as a drop-down item; its title is Description, null until set.
 */
namespace VehicleAppraisal.Share.DomainModel.Settings
{
    public class OdometerUnit : IDropDownItem
    {
        public int Id { get; set; }
        public string Description { get; set; }

        public string GetDropDownTitle()
        {
            return Description;
        }
    }
}
