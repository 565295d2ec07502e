namespace VehicleAppraisal.Share
{
    public enum SubMenu
    {
        /// <summary>
        /// Implicit values from 0; append new items at the end.
        /// </summary>
        Save,
        Discard,
        Reset,
        MainMenu,
        CloseAppraisal,
        ChangePassword,
        Print,
        DetailPrint,
        LogOut,
        DealerId,
        SendPdfToEmail,
        CarReportHistory,
        AppraisalHistory,
        SearchAppraisal
    }
}
