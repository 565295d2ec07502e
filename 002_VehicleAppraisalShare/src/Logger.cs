using System.Threading.Tasks;

namespace VehicleAppraisal.Share
{
    /// <summary>
    /// Debug output goes to the attached debugger's log; WriteLogToServer sends an entry to the
    /// service's log through the screen's client.
    /// </summary>
    public static class Logger
    {
        const string DefaultTag = "VehicleAppraisal";

        public static void Debug(string message)
        {
            Debug(DefaultTag, message);
        }

        public static void Debug(string tag, string message)
        {
            System.Diagnostics.Debug.WriteLine($"[{tag}] {message}");
        }

        public static Task WriteLogToServer(IScreen screen, string level, string message, string additionalInfo = null)
        {
            var logEntry = new
            {
                Level = level,
                Message = message,
                AdditionalInfo = additionalInfo
            };
            return screen.Client.ExecutePost<ErrorResponseObject>(ServiceConstants.LogWriteLogTag, ServiceConstants.LogWriteLogUrl, logEntry);
        }
    }
}
