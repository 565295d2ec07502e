/*
 * Redbook transmission drop-down item whose title is the Transmission text.
 */
namespace VehicleAppraisal.Share
{
    public class RedbookTransmission : IDropDownItem
    {
        public string Transmission { get; set; }

        public string GetDropDownTitle()
        {
            return this.Transmission;
        }
    }
}
