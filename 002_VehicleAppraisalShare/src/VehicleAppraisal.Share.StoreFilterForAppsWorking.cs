/*
 * Declares a static asynchronous save that takes a file name and a MemoryStream.
 */
using System.IO;
using System.Threading.Tasks;

namespace VehicleAppraisal.Share
{
    public static class FileManager {
        public async static Task SaveFileAsync(string fileName, MemoryStream inputStream) {
        }
    }
}
