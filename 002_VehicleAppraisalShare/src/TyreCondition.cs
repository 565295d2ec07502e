/*
 * Plain tyre condition record holding an id, a description, a colour string and a status id, with
 * no logic.
 */
namespace VehicleAppraisal.Share
{
    public class TyreCondition
    {
        public int Id { get; set; }

        public string Description { get; set; }

        public string ColorRgb { get; set; }

        public int StatusId { get; set; }
    }
}
