/*
 * Declares an asynchronous QR scan whose task yields a string result.
 */
using System.Threading.Tasks;

namespace CylaNo.Services
{
    public interface IQrScanningService
    {
        Task<string> ScanAsync();
    }
}
