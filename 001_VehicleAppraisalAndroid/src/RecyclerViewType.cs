/*
 * Layout choices for a recycler view: horizontal list, vertical list or grid.
 */
namespace VehicleAppraisal.Android
{
    public enum RecyclerViewType {
        ListHorizonal,
        ListVertical,
        Grid
    }
}
