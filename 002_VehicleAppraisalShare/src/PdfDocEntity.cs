/*
 * Pairs a PDF file name with a URL string.
 */
using System;

namespace VehicleAppraisal.Share
{
    public class PdfDocEntity
    {
        public String FileName { get; set; }
        public String Url { get; set; }
    }
}
