/*
 * Plain damage record holding a type, a description and a cost.
 */
namespace VehicleAppraisal.Share
{
    public class AppraisalDamage
    {
        public string DamageType { get; set; }
        public string Description { get; set; }
        public double Cost { get; set; }
    }
}
