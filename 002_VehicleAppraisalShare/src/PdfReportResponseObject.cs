/*
 * Returns a PDF report as a file name, a URL and raw bytes, plus the success flag.
 */
using System;

namespace VehicleAppraisal.Share
{
    public class PdfReportResponseObject : BaseResponseObject
    {
        public String FileName { get; set; }
        public String Url { get; set; }
        public byte[] ReportData { get; set; } 
    }
}
