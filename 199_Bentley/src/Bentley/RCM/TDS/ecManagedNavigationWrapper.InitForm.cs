using Bentley.RCM.UI;

namespace Bentley.RCM.TDS
{
    public unsafe partial class ecManagedNavigationWrapper
    {
        private void _initForm()
        {
            _oNavigationTool = new NavigationTool();
        }
    }
}
