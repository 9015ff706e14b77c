/*
 * Declares callbacks for cut, copy and paste, each taking a ClipboardEventArgs and returning
 * nothing.
 */
using Bentley.ECObjects.Instance;
using Bentley.Collections;
using Bentley.ECSystem.Session;

namespace Bentley.EC.AbstractUI
    {
    public interface IAUIClipboardExtension
        {
        void OnCut (ClipboardEventArgs args);

        void OnCopy (ClipboardEventArgs args);

        void OnPaste (ClipboardEventArgs args);
        }
    }
