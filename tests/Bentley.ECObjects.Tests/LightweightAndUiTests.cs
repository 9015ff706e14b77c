/*
 * Tests two parts of ECObjects: a lightweight class whose properties read and write a plain Pipe
 * object through getter and setter delegates, and the multi-instance property adapter that turns
 * an instance into type descriptors for a property pane. PipeClass builds the lightweight class,
 * and an instance made from it reads the wrapped object on each access, so later changes to the
 * object show through. Box builds an ordinary EC instance with two values set. PaneRows wraps an
 * instance in a one-list instance set, runs it through the adapter with optional presentation
 * filters, and flattens the descriptors into name-to-display-string rows for the assertions.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Lightweight;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.UI;
using Xunit;

namespace Bentley.ECObjects.Tests
{
    /// <summary>
    /// A lightweight class whose values live in a caller's object, and the property pane's descriptors
    /// listing an instance's properties with their values.
    /// </summary>
    public class LightweightAndUiTests
    {
        /// <summary>
        /// Plain object the lightweight class wraps; its public fields are what the delegates in
        /// PipeClass read and write.
        /// </summary>
        class Pipe
        {
            public string Name;
            public double Length;
        }

        /// <summary>"Pipe" with a writable string "Name" and a read-only (no setter) double "Length".</summary>
        static LightweightClass PipeClass()
        {
            LightweightClass pipeClass = new LightweightClass("Pipe");
            // Gives the class a schema to belong to; the schema object itself is not kept.
            new ECSchema("LwTest", 1, 0, "lw").AddClass(pipeClass);
            // Each delegate casts the data object to Pipe, so CreateInstance has to be given a
            // Pipe; the getter ignores the property, index and value arguments, and the setter
            // stores the string it receives.
            pipeClass.Add(new LightweightProperty("Name", new LightweightStringType(
                (data, prop, index, value) => ((Pipe)data).Name,
                (data, prop, index, value, s) => ((Pipe)data).Name = s), null));
            // Passing null as the setter makes Length read-only, which LightweightErrors relies on
            // when it expects writing Length to throw ReadOnly.
            pipeClass.Add(new LightweightProperty("Length", new LightweightDoubleType(
                (data, prop, index, value) => ((Pipe)data).Length, null), null));
            return pipeClass;
        }

        [Fact]
        public void LightweightInstanceReadsAndWritesItsObject()
        {
            Pipe pipe = new Pipe { Name = "P-1", Length = 2.5 };
            // The instance wraps this same pipe object, so changes made on either side are seen on
            // the other.
            IECInstance instance = PipeClass().CreateInstance(pipe);

            Assert.Equal("P-1", instance["Name"].StringValue);
            Assert.Equal(2.5, instance["Length"].DoubleValue);

            // Writing through the instance runs the Name setter delegate, which stores straight
            // into pipe.
            instance["Name"].StringValue = "P-2";
            Assert.Equal("P-2", pipe.Name);

            // Enumerating the instance walks the class's properties, reading the object as it is now.
            pipe.Length = 4;
            List<string> listed = new List<string>();
            foreach (IECPropertyValue value in instance)
                listed.Add(value.AccessString + "=" + value.StringValue);
            // The order follows the order the properties were added in PipeClass, and the double 4
            // is listed as "4".
            Assert.Equal(new[] { "Name=P-2", "Length=4" }, listed);
        }

        [Fact]
        public void LightweightErrors()
        {
            LightweightClass pipeClass = PipeClass();
            // A lightweight instance needs an object to read from, so a null data object is
            // refused.
            Assert.Throws<ECObjectsException.UnsupportedOperation>(() => pipeClass.CreateInstance(null));

            IECInstance instance = pipeClass.CreateInstance(new Pipe());
            Assert.Throws<ECObjectsException.ReadOnly>(() => instance["Length"].DoubleValue = 3);
            // Asking for a property the class lacks gives null rather than an exception.
            Assert.Null(instance["Diameter"]);
        }

        static IECInstance Box()
        {
            IECSchema schema = new ECSchema("PaneTest", 1, 0, "pt");
            IECClass boxClass = new ECClass("Box");
            schema.AddClass(boxClass);
            boxClass.Add(new ECProperty("Width", ECObjects.DoubleType));
            boxClass.Add(new ECProperty("Name", ECObjects.StringType));
            // Values are set so the pane has something to show; 3.5 later appears as the string
            // "3.5".
            IECInstance box = boxClass.CreateInstance();
            box["Width"].DoubleValue = 3.5;
            box["Name"].StringValue = "lid";
            return box;
        }

        /// <summary>Property name to its displayed value, as the pane's descriptors give them.</summary>
        static Dictionary<string, string> PaneRows(IECInstance instance, ECFilterList filters)
        {
            // The adapter takes a set of lists, so the single instance goes into a one-element
            // list inside a one-list set.
            ECInstanceList list = new ECInstanceList(1);
            list.Add(instance);
            ECInstanceListSet set = new ECInstanceListSet();
            set.Add(list);
            // With a null filter list both properties appear, as
            // PropertyPaneListsPropertiesWithValues checks.
            ECMultiInstancePropertyAdapter adapter = new ECMultiInstancePropertyAdapter(set, filters, null, "Test", null);

            Dictionary<string, string> rows = new Dictionary<string, string>();
            foreach (ICustomTypeDescriptor category in adapter.GetTypeDescriptors())
                foreach (PropertyDescriptor property in category.GetProperties())
                    rows[property.DisplayName] = property.Converter.ConvertToString(property.GetValue(category));
            return rows;
        }

        [Fact]
        public void PropertyPaneListsPropertiesWithValues()
        {
            IECInstance box = Box();
            Dictionary<string, string> rows = PaneRows(box, null);

            Assert.Equal(2, rows.Count);
            Assert.Equal("3.5", rows["Width"]);
            Assert.Equal("lid", rows["Name"]);
            // The display-string helper gives the same text as the pane's converter for this
            // value.
            Assert.Equal("3.5", ECPropertyValueDisplayStringGetter.Get(box["Width"]));
        }

        class HideName : IECPresentationFilter
        {
            public PresentationFilterReturnValue FilterProperty(string requestor, string controlType, string propertyEnabler, string category,
                string stateFileName, IECPropertyValue propertyValue, ECInstanceListSet instanceListSet)
            {
                // Hides only the property named Name; NoEffect leaves every other property to the
                // adapter's default handling.
                return propertyValue.Property.Name == "Name" ? PresentationFilterReturnValue.DontShow : PresentationFilterReturnValue.NoEffect;
            }
        }

        [Fact]
        public void PresentationFilterHidesAProperty()
        {
            ECFilterList filters = new ECFilterList();
            filters.Add(new HideName());

            Dictionary<string, string> rows = PaneRows(Box(), filters);
            // Only Width is left once the filter answers DontShow for Name.
            Assert.Equal(new[] { "Width" }, rows.Keys);
        }
    }
}
