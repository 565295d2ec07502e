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
        SearchAppraisal,
        BackToPrevious,

        // Other names the screens use for the items above; each shares the value of the item
        // whose handler it reaches.
        Logout = LogOut,
        BackToMain = MainMenu,
        GoToMainPage = MainMenu,
        GoToChangePasswordPage = ChangePassword,
        Close = BackToPrevious,
        Dealerid = DealerId,
        PrintDetail = DetailPrint,
        SendEmail = SendPdfToEmail,
        Search = SearchAppraisal,
        ViewPPSRReport = CarReportHistory
    }
}
