/*
 * Supplier condition shown as an id with name and value text.
 */
namespace VehicleAppraisal.Share
{
    public class SupplierConditionDisplay
    {
        public int ConditionId { get; set; }

        public string ConditionName { get; set; }

        public string ConditionValue { get; set; }
    }
}
