/*
 * Declares two callbacks: one takes status text, one content types.
 */
using System.Collections.Generic;

namespace Bentley.Connect.Advisor.UI
{
    public delegate void StatusbarText(string Info);

    public delegate void UpdateSessionData(List<ContentType> contentList);
}
