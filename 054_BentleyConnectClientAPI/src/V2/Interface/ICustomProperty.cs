/*
 * Read-only name and value pair with a deletion flag, exposed to COM as a dual interface.
 */
using System.Runtime.InteropServices;

namespace Bentley.Connect.Client.API.V2.Interface
{
    [ComVisible(true)]
    [Guid("a2c017d6-6378-4481-8734-540522ed6050")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICustomProperty
    {
        string Name { get; }
        string Value { get; }
        bool Deleted { get; }
    }
}
