using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Bentley.DgnPlatform.Store;
using Bentley.ECObjects.Lightweight;
using Bentley.ECObjects.Schema;
using Bentley.Internal.MicroStation.Elements;
using Bentley.MicroStation;
using Bentley.Properties;
using Xunit;

namespace MRMeshPropertyEnabler.Tests
{
    /// <summary>The reality-mesh property enabler as the CAD host loads it: created on load, registered with the property manager.</summary>
    public class PropertyEnablerTests
    {
        static readonly string s_assembly = Path.Combine(Path.GetDirectoryName(typeof(PropertyEnablerTests).Assembly.Location), "MRMeshPropertyEnabler.dll");

        static BaseElementPropertyEnabler LoadedEnabler()
        {
            if (!PropertyManager.Instance.ElementPropertyEnablers.Any(e => e.Name == "Bentley.Ustn.MRMeshPropertyEnabler"))
                Assert.Null(Session.Instance.LoadAddIn(s_assembly));
            return PropertyManager.Instance.ElementPropertyEnablers.Single(e => e.Name == "Bentley.Ustn.MRMeshPropertyEnabler");
        }

        [Fact]
        public void HostLoadRegistersTheEnablerWithItsSchema()
        {
            IECClass properties = LoadedEnabler().Schema.GetClass("MRMeshProperties");
            Assert.Equal("MRMeshElementSchema", properties.Schema.Name);
            Assert.Equal(new[] { "Name", "FileName", "URL" }, properties.Properties(false).Select(p => p.Name));
        }

        [Fact]
        public void PropertiesAreReadOnlyOutsideTheActiveModel()
        {
            DesignFileData file = DesignFileData.Create(Path.Combine(Path.GetTempPath(), "mrmesh-" + Guid.NewGuid().ToString("N") + ".dgn"));
            file.Save();
            ModelData other = file.AddModel("Other", true);
            Session.Instance.OpenDesignFile(file.Path);

            LightweightProperty name = (LightweightProperty)LoadedEnabler().Schema.GetClass("MRMeshProperties")["Name"];
            ReadOnlyDelegate isReadOnly = ((IECLightweightType)name.Type).IsReadOnlyDelegate;
            Func<ModelData, object> dataOf = model =>
            {
                Type dataType = Assembly.LoadFrom(s_assembly).GetType("MRMeshPropertyData");
                object data = FormatterServices.GetUninitializedObject(dataType);
                dataType.GetField("m_element", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(data, new Element(model.AddElement(new ElementData())));
                return data;
            };
            try
            {
                Assert.False(isReadOnly(dataOf(file.Models[0]), name.PropertyData, 0, null));
                Assert.True(isReadOnly(dataOf(other), name.PropertyData, 0, null));
            }
            finally
            {
                Session.Instance.CloseDesignFile();
            }
        }
    }
}
