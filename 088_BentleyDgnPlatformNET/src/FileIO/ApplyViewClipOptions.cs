/*
 * Holds options as a raw three-byte buffer, zero-filled at construction and handed unchanged to
 * internal callers.
 */
using Bentley.DgnPlatformNET;

namespace Bentley.DgnPlatformNET.FileIO
{
	public class ApplyViewClipOptions
	    {
	    private byte[]  m_native;

	    internal byte[] GetNative ()
	        {
	        return m_native;
	        }
	        
	    public ApplyViewClipOptions()
	        {
	        this.m_native = new byte[3];
	        }
	    }
}
