/*
 * Declares a parameterless back-press callback for fragments to implement.
 */
namespace VehicleAppraisal.Android
{
    public interface IFragmentBackHandler
    {
        void OnBackPressed();
    }
}
