using Bentley.ECSystem.Session;
using Bentley.EC.Presentation.Navigation;
using System.Windows.Forms;
using Bentley.Collections;
using Bentley.EC.Presentation.View;
using Bentley.EC.AbstractUI;
namespace Bentley.EC.Controls
{
    /// <summary></summary>
	public interface IContentGroupRefresh
    {
        /// <summary></summary>
        void RefreshContentGroup(ECSession session, NavNode navNode, ContentGroup group, ContentControl mainControl, Panel contentPanel, IExtendedParameters extendedParameters);
    }
}
