using System.ComponentModel.DataAnnotations;
using Bentley.Exceptions;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// View info result; zero is success, and the failures are 0x01B001 and 0x01B002.
    /// </summary>
    public enum ViewInfoStatus : int
    {
        Success = 0x00,
        BadModelRef = 0x01B001,
        CameraNotInUse = 0x01B002
    }
}
