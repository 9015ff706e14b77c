/*
 * Scheme kinds are numbered 0 to 5, and SCHEMA_unrecognized is -1, outside that range, for any
 * other scheme.
 */
using System.ComponentModel.DataAnnotations;

namespace Bentley.DgnPlatformNET
{
    internal enum Schema : int
    {
        SCHEMA_unrecognized = -1,
        SCHEMA_http = 0,
        SCHEMA_https = 1,
        SCHEMA_ftp = 2,
        SCHEMA_mailto = 3,
        SCHEMA_MSTN_keyin = 4,
        SCHEMA_file = 5,
    } ;
}
