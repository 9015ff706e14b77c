using System;
using System.Linq;
using System.Reflection;
using Bentley.DgnPlatform.Store;
using Bentley.ECObjects.UI;
using Bentley.MicroStation;
using Bentley.Properties;
using Xunit;

namespace CivilEH.Tests
{
    /// <summary>The civil element-handler add-in as the CAD host loads it, and its class-name filter.</summary>
    public class CivilEHTests
    {
        static readonly Type s_addInType = typeof(Bentley.Civil.AddIn);

        static object Instance()
        {
            try { return s_addInType.GetProperty("Instance", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null, null); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        [Fact]
        public void HostLoadsAddInWhichRegistersItsPresentationFilterOnceAndGoesAwayOnDispose()
        {
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "civil-" + Guid.NewGuid().ToString("N") + ".dgn");
            DesignFileData.Create(path).Save();
            Session.Instance.OpenDesignFile(path);
            Bentley.Civil.AddIn addIn = (Bentley.Civil.AddIn)Session.Instance.LoadAddIn(s_addInType.Assembly.Location);
            Assert.Same(addIn, Instance());

            // The host made the [InstanceOnLoad] enabler; a second one does not register again.
            IECPresentationFilter[] filters = PropertyManager.Instance.PropertyFilters.Where(f => f.GetType().Name == "PropertyEnabler").ToArray();
            Assert.Single(filters);
            Activator.CreateInstance(filters[0].GetType(), true);
            Assert.Single(PropertyManager.Instance.PropertyFilters.Where(f => f.GetType().Name == "PropertyEnabler"));
            Assert.Equal(PresentationFilterReturnValue.NoEffect, filters[0].FilterProperty("r", "propertyGrid", null, "c", null, null, null));

            // A key-in the add-in has no table for is refused by the host.
            Assert.False(Session.Instance.Keyin("CIVILEH EXPORT"));

            addIn.Dispose();
            Assert.Equal("Singleton not exist!", Assert.Throws<Exception>(() => Instance()).Message);
        }

        [Fact]
        public void MissingStringShowsItsKey()
        {
            MethodInfo lookup = s_addInType.GetMethod("GetLocalizedString", BindingFlags.Static | BindingFlags.NonPublic);
            Assert.Equal("XX-Title-XX", lookup.Invoke(null, new object[] { "Title" }));
        }

        [Fact]
        public void ClassNameFilterKeepsTheLastClassOfferedAndReadsNothing()
        {
            Type filterType = s_addInType.Assembly.GetType("GetClassNameFilter", true);
            Bentley.ECObjects.XML.IECDeserializationFilter filter = (Bentley.ECObjects.XML.IECDeserializationFilter)Activator.CreateInstance(filterType, true);
            Assert.Null(filterType.GetProperty("ClassName").GetValue(filter, null));
            Assert.True(filter.AcceptableSchema(null));
            Assert.False(filter.AcceptableClass(null, "Alignment"));
            Assert.False(filter.AcceptableClass(null, "Profile"));
            Assert.False(filter.AcceptableProperty(null, "Name"));
            Assert.Equal("Profile", filterType.GetProperty("ClassName").GetValue(filter, null));
        }
    }
}
