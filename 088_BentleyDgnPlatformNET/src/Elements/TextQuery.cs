/*
 * Answers whether an element is text by forwarding to native code. It also exposes the element's
 * text parts as a TextPartIdCollection built over this query object.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using Bentley.DgnPlatformNET;

namespace Bentley.DgnPlatformNET.Elements
{
    /// <summary>
    /// Class for examining text element data
    /// </summary>	
    public class TextQuery : DisplayableElement
    {
        unsafe private Bentley.DgnPlatform.ITextQuery* m_handler;

        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool GetIsTextElement (Bentley.DgnPlatform.ITextQuery* handler, Bentley.DgnPlatform.ElementHandle* eh)
        {
            return Bentley.DgnPlatformNET.TextQueryManaged.GetIsTextElement ((IntPtr)handler, (IntPtr)eh);
        }

        /// <summary>
        /// Only constructs the collection from this object and options; this method makes no native
        /// call itself.
        /// </summary>
        public TextPartIdCollection GetTextPartIds (TextQueryOptions options)
        {
            return new TextPartIdCollection (this, options);
        }
    }
}
