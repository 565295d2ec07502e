/*
 * Requests an appraisal's PDF report and emails either that PDF or a car history report, choosing
 * between them from AppraisalInstance state.
 */
using System;
using System.Threading.Tasks;

namespace VehicleAppraisal.Share
{
    public class ReviewShareBusiness : BaseShareBusiness<IScreen>
    {
        public ReviewShareBusiness(IScreen screen) : base(screen)
        {
        }

        public async Task RequestPdfReport(string appraisalId, bool isCustomer = false)
        {
            // isCustomer is written into the path as True or False.
            string url = $"{ServiceConstants.ServiceAppraisalsUrl}/{appraisalId}/PrintPDF/{isCustomer}";
            await this.Screen.Client.ExecuteGet<PdfReportResponseObject>(ServiceConstants.ServiceAppraisalPrintPdfTag, url);
        }

        public async Task SendPdfToEmail(Guid appraisalId)
        {
            string url = $"{ServiceConstants.ServiceAppraisalsUrl}/{appraisalId}/SendPDF/";
            // Client is cast to BaseServiceClient<BaseResponseObject> to reach a POST with no
            // body; the cast throws if Client is of another type.
            await ((BaseServiceClient<BaseResponseObject>)this.Screen.Client).ExecutePost<SendPdfResponseObject>(ServiceConstants.ServiceAppraisalSendPdfTag, url);
        }

        public async Task SendCarHistoryToEmail(string vin)
        {
            string url = $"{ServiceConstants.ServiceSendCarHistoryReportUrl}/{vin}";
            await ((BaseServiceClient<BaseResponseObject>)this.Screen.Client).ExecutePost<SendPdfResponseObject>(ServiceConstants.ServiceSendCarHistoryReportTag, url);
        }

        public async Task SendEmail()
        {
            // Car history needs a non-empty VIN and the PDF needs an AppraisalId that parses as a
            // Guid; when either is missing nothing is sent and no message appears. Only the PDF
            // branch shows a progress dialog.
            if (AppraisalInstance.Instance.IsCarHistoryReport)
            {
                if (!string.IsNullOrEmpty(AppraisalInstance.Instance.Vehicle?.VIN))
                {
                    await this.SendCarHistoryToEmail(AppraisalInstance.Instance.Vehicle.VIN);
                }
            }
            else
            {
                if (Guid.TryParse(AppraisalInstance.Instance.ExistingAppraisal?.AppraisalId, out Guid appraisalId))
                {
                    this.Screen.ShowProgressDialog();
                    await this.SendPdfToEmail(appraisalId);
                }
            }
        }
    }
}
