/*
 * Row shape for LastBeat: a client GUID as bytes and its beat time.
 */
using System;

namespace Bentley.Licensing.LicenseManagement.ServerHeartbeat
{
    class LastBeatDto
    {
        public byte[] ClientApiId { get; set; }

        public DateTime LastBeat { get; set; }
    }
}
