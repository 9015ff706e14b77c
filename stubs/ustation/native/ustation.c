/* Stands in for the CAD host's native library (ustation.dll): the entry points that the add-ins declare with
   DllImport("ustation.dll"). The stand-in host has no graphics and no DWG sharing mode, and reports host version
   8.11.0.0. Build: cc -shared -fPIC -o libustation.so ustation.c (070's project does it and ships the library). */
#include <stdint.h>
#define EXPORT __attribute__((visibility("default")))

typedef struct { uint16_t release, major, minor, subMinor; } VersionNumber;

EXPORT int mdlSystem_isGraphicsInitialized (void) { return 0; }
EXPORT int mdlSystem_fbOnly (void) { return 0; }
EXPORT void mdlVersion_getVersionNumbers (VersionNumber* version, int* development)
    {
    version->release = 8; version->major = 11; version->minor = 0; version->subMinor = 0;
    *development = 0;
    }
