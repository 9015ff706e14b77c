/*
 * Builds the "PersTest" schema with its Widget class and creates widget instances with an id, a
 * name and a size, for the persistence tests.
 */
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.EC.Persistence.Tests
{
    /// <summary>
    /// A schema "PersTest" with one class "Widget" (string "Name", int "Size").
    /// </summary>
    internal static class TestSchema
    {
        /// <summary>
        /// The schema comes back through the out parameter; both properties are added to the class
        /// before the class joins the schema.
        /// </summary>
        internal static ECClass CreateWidgetClass(out ECSchema schema)
        {
            schema = new ECSchema("PersTest", 1, 0, "pt");
            ECClass widget = new ECClass("Widget");
            widget.Add(new ECProperty("Name", ECObjects.ECObjects.StringType));
            widget.Add(new ECProperty("Size", ECObjects.ECObjects.IntegerType));
            schema.AddClass(widget);
            return widget;
        }

        /// <summary>
        /// The class passed in must have the Name and Size properties, since both values are set by
        /// name.
        /// </summary>
        internal static IECInstance Widget(IECClass widget, string id, string name, int size)
        {
            IECInstance instance = widget.CreateInstance();
            instance.InstanceId = id;
            instance["Name"].StringValue = name;
            instance["Size"].IntValue = size;
            return instance;
        }
    }
}
