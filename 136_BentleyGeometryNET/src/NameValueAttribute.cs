using System;

namespace Bentley.GeometryNET
    {
    /// <summary>
    /// Stores an arbitrary name and value pair that can be attached to any kind of code element.
    /// </summary>
    [AttributeUsage (AttributeTargets.All)]
    public class NameValueAttribute : Attribute
        {
        public string Name { get; }
        public object Value { get; }

        public NameValueAttribute (string name, object value)
            {
            Name = name;
            Value = value;
            }
        }
    }
