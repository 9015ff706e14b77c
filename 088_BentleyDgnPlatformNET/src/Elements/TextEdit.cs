/*
 * Replaces one part of a text element with a new text block. The part ID and the text block are
 * unwrapped to native pointers and passed with the handler and edit handle to
 * TextEditManaged.ReplaceTextPart, and the native result is cast to TextReplaceStatus.
 */
using System;
using System.Security;
using Bentley.DgnPlatformNET;

namespace Bentley.DgnPlatformNET.Elements
{
    /// <summary>
    /// Class for editing text element data
    /// </summary>	
    public partial class TextEdit : TextQuery
    {
        unsafe private Bentley.DgnPlatform.ITextEdit* m_handler;

        internal unsafe static TextReplaceStatus ReplaceTextPart (Bentley.DgnPlatform.ITextEdit* handler, Bentley.DgnPlatform.EditElementHandle* eeh, TextPartId partId, TextBlock textBlock)
        {
            Bentley.DgnPlatform.TextBlock* pTextBlock;
            Bentley.DgnPlatform.ITextPartId* pPartId = TextPartId.GetNativeITextPartIdP(partId,false);
            pTextBlock = TextBlock.GetNativeTextBlockP (textBlock,false);

            TextReplaceStatus tmpValue = (TextReplaceStatus )TextEditManaged.ReplaceTextPart ((IntPtr)handler, (IntPtr)eeh, (IntPtr)pPartId, (IntPtr)pTextBlock);

            // Both wrappers stay reachable until the replace call returns, because only their raw
            // pointers were passed down.
            System.GC.KeepAlive(partId);
            System.GC.KeepAlive (textBlock);
            return tmpValue;
        }
    }
}
