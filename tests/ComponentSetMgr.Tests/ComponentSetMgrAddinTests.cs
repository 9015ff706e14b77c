using System.IO;
using ComponentSet.Tests;
using Xunit;

namespace ComponentSetMgr.Tests
{
    /// <summary>The manager add-in in the host, beside the component-set add-in whose sets it lists.</summary>
    public class ComponentSetMgrAddinTests
    {
        [Fact]
        public void OpenDialogListsTheSetsAndItsUnknownWordIsRefused()
        {
            string output = ComponentSetHost.RunHost(ComponentSetHost.NewDesignFile(),
                "COMPONENTSETMGR OPENDIALOG\nCOMPONENTSETMGR CLOSEDIALOG\nCOMPONENTSET DELETEALL\nCOMPONENTSETMGR OPENDIALOG\n", "componentset.dll", "ComponentSetMgr.dll");
            Assert.Contains("Component sets: 1\n  Frame: 2 elements (1, 2), display on, colour 0, transparency 0%, hilited\n", output.Replace("\r", ""));
            Assert.Contains("Unknown command: COMPONENTSETMGR CLOSEDIALOG", output);
            Assert.Contains("Component sets: 0", output);
        }
    }
}
