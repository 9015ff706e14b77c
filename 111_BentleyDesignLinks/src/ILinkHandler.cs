/*
 * Checks whether it handles a key, derives a leaf's key and creates links for leaves. Its schema
 * comes from IECSchemaProvider.
 */
using System.Runtime.InteropServices;
using System.Security.Permissions;
namespace Bentley.DesignLinks
{
  ///<summary>
  /// Link Handlers can create Links
  /// </summary>
  public interface ILinkHandler : IECSchemaProvider
  {
      [return: MarshalAs(UnmanagedType.U1)]
      bool CanHandleKey(string p0);

      string GetKey(ILinkTreeLeaf tree);
      ILink CreateLink(ILinkTreeLeaf p0);
  };
}
