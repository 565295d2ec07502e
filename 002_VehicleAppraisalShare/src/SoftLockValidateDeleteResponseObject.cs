/*
 * Carries one boolean, hasDeleted, on top of BaseResponseObject.
 */
namespace VehicleAppraisal.Share
{
    public class SoftLockValidateDeleteResponseObject : BaseResponseObject
    {
        public bool hasDeleted { get; set; }

        public SoftLockValidateDeleteResponseObject()
        {
        }
    }
}
