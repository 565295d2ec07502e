using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// One entry of the toolbar sub-menu: the action it stands for and the text shown for it.
    /// </summary>
    public class SubMenuItem : IDropDownItem
    {
        public SubMenu Id { get; private set; }

        public string Title { get; private set; }

        public SubMenuItem(SubMenu id, string title)
        {
            Id = id;
            Title = title;
        }

        public string GetDropDownTitle()
        {
            return Title;
        }
    }
}
