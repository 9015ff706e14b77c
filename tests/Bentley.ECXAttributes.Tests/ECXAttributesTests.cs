using System;
using System.Collections.Generic;
using System.IO;
using Bentley;
using Bentley.DgnPlatform.Store;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECXAttributes;
using Bentley.Internal.MicroStation;
using Bentley.Internal.MicroStation.Elements;
using Bentley.Ustn;
using Xunit;

namespace Bentley.ECXAttributes.Tests
    {
    /// <summary>EC schemas and instances stored as XAttributes in a stand-in design file, saved and opened again.</summary>
    public unsafe class ECXAttributesTests : IDisposable
        {
        readonly string m_path = Path.Combine (Path.GetTempPath (), "ecxa-" + Guid.NewGuid ().ToString ("N") + ".dgn");
        DesignFileData m_file;

        public ECXAttributesTests ()
            {
            Bentley.ECXAttributes.ECXAttributes.Initialize ();
            Bentley.ECXAttributes.ECXAttributes.ClearECSchemaCaches ();
            m_file = DesignFileData.Create (m_path);
            }

        public void Dispose ()
            {
            m_file.Close ();
            File.Delete (m_path);
            }

        /// <summary>Saves the file, forgets it and every cached schema (as the host does when a file is closed), and opens it again.</summary>
        void SaveAndReopen ()
            {
            m_file.Save ();
            m_file.Close ();
            Bentley.ECXAttributes.ECXAttributes.ClearECSchemaCaches ();
            m_file = DesignFileData.Open (m_path);
            }

        ModelReference Model { get { return new ModelReference ((IntPtr)DgnModelRef.FromModel (m_file.Models[0])); } }
        IntPtr Cache { get { return (IntPtr)UstnNativeModule.mdlModelRef_getCache (DgnModelRef.FromModel (m_file.Models[0])); } }

        Element ElementOf (ElementData e) { return new Element ((IntPtr)NativeObjects.Ptr<IElementRef> (e), Model.DgnModelRefPtr); }

        static ECSchema WidgetSchema (int minor, out ECClass widget)
            {
            ECSchema schema = new ECSchema ("ECXTest", 1, minor, "ecxt");
            widget = new ECClass ("Widget");
            widget.Add (new ECProperty ("Name", Bentley.ECObjects.ECObjects.StringType));
            widget.Add (new ECProperty ("Size", Bentley.ECObjects.ECObjects.IntegerType));
            if (minor > 0)
                widget.Add (new ECProperty ("Colour", Bentley.ECObjects.ECObjects.StringType));
            schema.AddClass (widget);
            return schema;
            }

        static IECInstance Widget (IECClass widget, string name, int size)
            {
            IECInstance instance = widget.CreateInstance ();
            instance["Name"].StringValue = name;
            instance["Size"].IntValue = size;
            return instance;
            }

        List<IECInstance> InstancesOn (ElementData e)
            {
            List<IECInstance> found = new List<IECInstance> ();
            Bentley.ECXAttributes.ECXAttributes.Traverse ((instance, xAttr, userObj) => { found.Add (instance); return false; },
                NativeObjects.Ptr<IElementRef> (e), Model, uint.MaxValue, null, null);
            return found;
            }

        [Fact]
        public void StoredSchemaIsReadBackFromTheSavedFile ()
            {
            ECClass widget;
            Bentley.ECXAttributes.ECXAttributes.ImportSchema (Model, WidgetSchema (0, out widget), false);
            SaveAndReopen ();

            IECSchema stored = Bentley.ECXAttributes.ECXAttributes.FindStoredSchema (Cache, "ECXTest", 1, 0);
            Assert.NotNull (stored);
            Assert.Equal ("ECXTest.01.00", stored.FullName);
            Assert.Equal (2, ECClassHelper.CountECProperties (stored.GetClass ("Widget")));
            IList<string> warnings;
            Assert.Single (Bentley.ECXAttributes.ECXAttributes.DiscoverStoredSchemas (Model.DgnModelRefPtr, 7, -1, out warnings));
            }

        [Fact]
        public void ImportingAStoredSchemaAgainNeedsReplace ()
            {
            ECClass widget;
            Bentley.ECXAttributes.ECXAttributes.ImportSchema (Model, WidgetSchema (0, out widget), false);
            Assert.Throws<ECXAttributesException.SchemaAlreadyPresent> (() => Bentley.ECXAttributes.ECXAttributes.ImportSchema (Model, WidgetSchema (1, out widget), false));

            Bentley.ECXAttributes.ECXAttributes.ImportSchema (Model, WidgetSchema (1, out widget), true);
            SaveAndReopen ();
            Assert.Null (Bentley.ECXAttributes.ECXAttributes.FindStoredSchema (Cache, "ECXTest", 1, 0));
            Assert.Equal (3, ECClassHelper.CountECProperties (Bentley.ECXAttributes.ECXAttributes.FindStoredSchema (Cache, "ECXTest", 1, 1).GetClass ("Widget")));
            }

        [Fact]
        public void ImportIntoAReadOnlyFileFails ()
            {
            ECClass widget;
            m_file.ReadOnly = true;
            ECXAttributesException.FailedToImportSchema e = Assert.Throws<ECXAttributesException.FailedToImportSchema> (
                () => Bentley.ECXAttributes.ECXAttributes.ImportSchema (Model, WidgetSchema (0, out widget), false));
            Assert.Contains ("read-only", e.Message);
            Assert.Null (Bentley.ECXAttributes.ECXAttributes.FindStoredSchema (Cache, "ECXTest", 1, 0));
            }

        [Fact]
        public void DeletedSchemaIsGoneAndDeletingAMissingSchemaThrows ()
            {
            ECClass widget;
            Bentley.ECXAttributes.ECXAttributes.ImportSchema (Model, WidgetSchema (0, out widget), false);
            Bentley.ECXAttributes.ECXAttributes.DeleteSchema (Cache, "ECXTest", 1, 0);
            SaveAndReopen ();

            Assert.Null (Bentley.ECXAttributes.ECXAttributes.FindStoredSchema (Cache, "ECXTest", 1, 0));
            Assert.Throws<Bentley.ECObjects.ECObjectsException.SchemaNotFound> (() => Bentley.ECXAttributes.ECXAttributes.DeleteSchema (Cache, "ECXTest", 1, 0));
            }

        [Fact]
        public void InstanceAttachedToAnElementIsReadBackAndRemoved ()
            {
            ECClass widget;
            Bentley.ECXAttributes.ECXAttributes.ImportSchema (Model, WidgetSchema (0, out widget), false);
            ElementData line = m_file.Models[0].AddElement (new ElementData { Type = 3 });
            Bentley.ECXAttributes.ECXAttributes.AppendInstance (ElementOf (line), Widget (widget, "pump", 7));
            SaveAndReopen ();

            line = m_file.Models[0].FindElement (line.Id);
            IECInstance read = Assert.Single (InstancesOn (line));
            Assert.Equal ("pump", read["Name"].StringValue);
            Assert.Equal (7, read["Size"].IntValue);

            Assert.Equal (1, Bentley.ECXAttributes.ECXAttributes.RemoveInstance (ElementOf (line), read.ClassDefinition, 0));
            SaveAndReopen ();
            Assert.Empty (InstancesOn (m_file.Models[0].FindElement (line.Id)));
            }

        [Fact]
        public void FullySpecifiedUpdateAppendsWhereNoInstanceIsStored ()
            {
            ECClass widget;
            Bentley.ECXAttributes.ECXAttributes.ImportSchema (Model, WidgetSchema (0, out widget), false);
            ElementData line = m_file.Models[0].AddElement (new ElementData { Type = 3 });
            Bentley.ECXAttributes.ECXAttributes.UpdateInstanceByXAttributeId (NativeObjects.Ptr<IElementRef> (line), Widget (widget, "pump", 7), uint.MaxValue, true, false);
            Assert.Equal ("pump", Assert.Single (InstancesOn (line))["Name"].StringValue);
            }

        [Fact]
        public void RemoveInstanceTakesTheIndexedMatchOrAllOfTheClass ()
            {
            ECClass widget;
            Bentley.ECXAttributes.ECXAttributes.ImportSchema (Model, WidgetSchema (0, out widget), false);
            ElementData line = m_file.Models[0].AddElement (new ElementData { Type = 3 });
            foreach (string name in new[] { "a", "b", "c" })
                Bentley.ECXAttributes.ECXAttributes.AppendInstance (ElementOf (line), Widget (widget, name, 1));

            Assert.Equal (1, Bentley.ECXAttributes.ECXAttributes.RemoveInstance (ElementOf (line), widget, 1));
            Assert.Equal (new[] { "a", "c" }, InstancesOn (line).ConvertAll (i => i["Name"].StringValue));

            Assert.Equal (2, Bentley.ECXAttributes.ECXAttributes.RemoveInstance (ElementOf (line), widget, uint.MaxValue, false));
            Assert.Empty (InstancesOn (line));
            }

        [Fact]
        public void ModelHeaderInstancesAreAppendedWithTheirSchemaAndRemoved ()
            {
            ECClass widget;
            WidgetSchema (0, out widget);
            ECInstanceList instances = new ECInstanceList ();
            instances.Add (Widget (widget, "header", 3));
            Assert.Equal (1, Bentley.ECXAttributes.ECXAttributes.AppendInstancesToModelHeaderElement (Model, instances));
            SaveAndReopen ();

            Assert.NotNull (Bentley.ECXAttributes.ECXAttributes.FindStoredSchema (Cache, "ECXTest", 1, 0));
            List<IECInstance> found = new List<IECInstance> ();
            Bentley.ECXAttributes.ECXAttributes.TraverseModelHeaderElement ((instance, userObj) => { found.Add (instance); return false; }, null, Model, null);
            Assert.Equal ("header", Assert.Single (found)["Name"].StringValue);

            Assert.Equal (1, Bentley.ECXAttributes.ECXAttributes.RemoveInstancesFromModelHeaderElement (Model, instances));
            found.Clear ();
            Bentley.ECXAttributes.ECXAttributes.TraverseModelHeaderElement ((instance, userObj) => { found.Add (instance); return false; }, null, Model, null);
            Assert.Empty (found);
            }

        sealed class DeletionRecorder : IECXAttributeChangeHandler
            {
            public readonly List<string> Deleted = new List<string> ();
            public void ECXAttributeChanged (ECXAttributeChangedArgs arg) { }
            public void ECXAttributeDeleted (ECXAttributeDeletedArgs arg) { Deleted.Add (arg.Instance["Name"].StringValue); }
            }

        [Fact]
        public void RegisteredHandlerHearsOfTheRemovedInstance ()
            {
            ECClass widget;
            Bentley.ECXAttributes.ECXAttributes.ImportSchema (Model, WidgetSchema (0, out widget), false);
            ElementData line = m_file.Models[0].AddElement (new ElementData { Type = 3 });
            Bentley.ECXAttributes.ECXAttributes.AppendInstance (ElementOf (line), Widget (widget, "valve", 2));
            DeletionRecorder recorder = new DeletionRecorder ();
            ECXAttributeHandlerManager.RegisterHandler ("ECXTest", "Widget", recorder);
            try
                {
                Bentley.ECXAttributes.ECXAttributes.RemoveInstance (ElementOf (line), widget, 0);
                }
            finally
                {
                ECXAttributeHandlerManager.RegisterHandler ("ECXTest", "Widget", null);
                }
            Assert.Equal (new[] { "valve" }, recorder.Deleted);
            }

        [Fact]
        public void InstanceWhoseSchemaElementIsNotFoundIsInvalid ()
            {
            ECClass widget;
            Bentley.ECXAttributes.ECXAttributes.ImportSchema (Model, WidgetSchema (0, out widget), false);
            ElementData line = m_file.Models[0].AddElement (new ElementData { Type = 3 });
            Bentley.ECXAttributes.ECXAttributes.AppendInstance (ElementOf (line), Widget (widget, "pump", 7));
            Bentley.ECXAttributes.ECXAttributes.DeleteSchema (Cache, "ECXTest", 1, 0);
            SaveAndReopen ();

            Assert.Throws<ECXAttributesException.InstanceInvalid> (() => InstancesOn (m_file.Models[0].FindElement (line.Id)));
            }
        }
    }
