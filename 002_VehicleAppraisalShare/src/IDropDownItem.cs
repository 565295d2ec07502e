/*
 * Any item listed in a drop-down supplies its own title text.
 */
namespace VehicleAppraisal.Share
{
    public interface IDropDownItem
    {
        string GetDropDownTitle();
    }
}
