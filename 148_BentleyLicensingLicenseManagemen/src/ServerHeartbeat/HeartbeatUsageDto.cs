/*
 * Row shape for HeartbeatUsage: client and usage GUIDs stored as byte arrays.
 */
namespace Bentley.Licensing.LicenseManagement.ServerHeartbeat
{
    public class HeartbeatUsageDto
    {
        public byte[] ClientApiId { get; set; }

        public byte[] UsageId { get; set; }
    }
}
