/*
 * Keeps attachment load options as a raw byte array; GetContents hands out the stored array
 * itself.
 */
namespace Bentley.DgnPlatformNET.FileIO
{
	public partial class DgnAttachmentLoadOptions
	{
		private byte[] m_native;

		internal byte[] GetContents()
		{
			return this.m_native;
		}

	}
}
