using System.Xml.Serialization;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Base behavior for keys that can be created by instances or instance emitters.
    /// </summary>
    /// <remarks>
    /// The key is used to uniquely identify a particular instance of a particular Schema/class definition in a
    /// string format that can be captured in XML or written to a Persistent store.
    /// </remarks>
    public interface IECKey : IXmlSerializable
        {
        #region Properties

        /// <summary>
        /// Gets the name of the class that the instance is an instance of.
        /// </summary>
        /// <value>The name of the class.</value>
        string ClassName { get; }

        /// <summary>
        /// Gets the name of the schema that the instance is an instance of.
        /// </summary>
        /// <value>The name of the schema.</value>
        string SchemaName { get; }

        /// <summary>
        /// Gets the instance id of the instance.
        /// </summary>
        /// <value>The instance id.</value>
        string InstanceId { get; }
        #endregion

        #region Methods

        /// <summary>
        /// Compares to another IECKey and determines if it is logically equal.
        /// </summary>
        /// <param name="key">instance to compare to.</param>
        bool Compare (IECKey key);

        /// <summary>
        /// Compares to another object and determines if it is logically equal.
        /// </summary>
        /// <remarks>
        /// This method gets called by .NET in a lot of circumstances. It is usually a good way to determine
        /// if 2 objects are really logically the same. If the objects are the same type and the value returned
        /// here is true, then these 2 are probably the best objects to call the static Compare call on.
        /// </remarks>
        /// <param name="obj">The obj.</param>
        new bool Equals (object obj);

        /// <summary>
        /// Gets the hash code for this object.
        /// </summary>
        int GetHashCode ();
        #endregion
        }
    }
