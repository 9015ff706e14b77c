/*
 * Contract for drawing a ContentGroup into a Panel. DisplayTypes names the display types a
 * renderer handles, and DisplayContentGroup receives the session, navigation node, group, main
 * control, target panel and extended parameters.
 */
using Bentley.ECSystem.Session;
using Bentley.EC.Presentation.Navigation;
using System.Windows.Forms;
using Bentley.EC.Presentation.View;
using Bentley.Collections;
using Bentley.EC.AbstractUI;
namespace Bentley.EC.Controls
{
    /// <summary></summary>
    public interface IContentGroupRenderer
    {
        /// <summary></summary>
        string[] DisplayTypes
        {
            get;
        }

        /// <summary></summary>
        void DisplayContentGroup(ECSession session, NavNode navNode, ContentGroup group, ContentControl mainControl, Panel contentPanel, IExtendedParameters extendedParameters);
    }
}
