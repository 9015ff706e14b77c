/*
 * Status codes for DgnEC calls: Success is 0 and Error is nonzero.
 */
namespace Bentley.DgnPlatformNET.DgnEC
    {
    public enum DgnECStatus
        {
        Error = 0x31fff,
        Success = 0,
        }
    }
