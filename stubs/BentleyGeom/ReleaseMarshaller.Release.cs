// Stands in for the native marshaller's releases that Bentley.DgnPlatformNET (088) asks of it: the native objects
// 088 releases through it are blocks of the DgnPlatform stand-in, which its NativeStore owns, so nothing is freed here.
namespace Bentley
    {
    public partial struct ReleaseMarshaller
        {
        public unsafe void Release (void* native) { }
        public unsafe void SupressErrorsRelease (void* native) { }
        }
    }
