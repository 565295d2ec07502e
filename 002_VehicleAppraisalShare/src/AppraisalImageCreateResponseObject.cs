/*
 * Carries the image record returned after adding an appraisal image, plus the success flag.
 */
namespace VehicleAppraisal.Share
{
    public class AppraisalImageCreateResponseObject : BaseResponseObject
    {
        public AppraisalImage Image { get; set; }
    }
}
