namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Page positions of the inclusion/option pager; the same positions InclusionOptionFragment.InitFragment
    /// takes (0 inclusions, 1 options).
    /// </summary>
    public enum PageIndex
    {
        IndexInclusionOption = 0,
        IndexInclusionOptionDetail = 1
    }
}
