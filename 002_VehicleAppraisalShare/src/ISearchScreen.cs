/*
 * A search screen that can show a search error text.
 */
namespace VehicleAppraisal.Share
{
    public interface ISearchScreen : IScreen
    {
        void ShowSearchError(string text);
    }
}
