using System;
using System.IO;
using System.Linq;
using Bentley.DgnPlatform.Store;
using Bentley.MicroStation;
using Xunit;

namespace ComponentSet.Tests
{
    /// <summary>
    /// The component-set add-ins as the CAD host runs them: ustation.exe opens a design file (-f), starts each add-in
    /// through its native Main and runs the key-ins typed on its standard input.
    /// </summary>
    public class ComponentSetAddinTests
    {
        static DesignFileData Reread(string path)
        {
            DesignFileData file = DesignFileData.Open(path);
            file.Close();
            return file;
        }

        [Fact]
        public void HiliteOffClearsTheSetsHiliteAndKeepsItsMembers()
        {
            string path = ComponentSetHost.NewDesignFile();
            ComponentSetHost.RunHost(path, "COMPONENTSET HILITEOFF\n", "componentset.dll");
            var set = Reread(path).Tables[ComponentSetNativeModule.Table]["Frame"];
            Assert.Equal("0", set["Hilite"]);
            Assert.Equal(new ulong[] { 1, 2 }, ComponentSetNativeModule.Members(set));
        }

        [Fact]
        public void DeleteAllRemovesEverySetAndAnUnknownWordIsRefused()
        {
            string path = ComponentSetHost.NewDesignFile();
            string output = ComponentSetHost.RunHost(path, "COMPONENTSET FRAME\nCOMPONENTSET DELETEALL\n", "componentset.dll");
            Assert.Contains("Unknown command: COMPONENTSET FRAME", output);
            Assert.False(Reread(path).Tables.ContainsKey(ComponentSetNativeModule.Table));
        }
    }
}
