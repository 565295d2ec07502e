/*
 * Landing screen that is given the list of options to show.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
    public interface ILandingScreen : IScreen
    {
        void ShowUserOptions(List<ApplicationOption> optionList);
    }
}
