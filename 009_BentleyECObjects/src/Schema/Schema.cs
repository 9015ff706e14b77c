using Bentley.Exceptions;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.Expressions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Units;

namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// This interface factory can be used to customize the class of IECInstance classes created for
    /// classes inside the SchemaGraph.
    /// </summary>
    public interface IECInstanceFactory
        {
        /// <summary>
        /// Creates the instance.
        /// </summary>
        /// <param name="classForInstance">The class for instance.</param>
        /// <param name="initialPropertyValueCount">The initial property value count.</param>
        /// <returns></returns>
        IECInstance CreateInstance(IECClass classForInstance, int initialPropertyValueCount);
        }

    /// <summary>
    /// Implemented by named objects whose name can be changed.
    /// </summary>
    public interface IECSetName : IECNamed
        {
        /// <summary>
        /// Sets the name and display label.
        /// </summary>
        /// <param name="newName">The new name.</param>
        /// <param name="newDisplayLabel">The new display label.</param>
        /// <param name="options">The change options.</param>
        void SetName(string newName, string newDisplayLabel, ChangeOptions options);
        }

    /// <summary>
    /// Describes a struct type.
    /// </summary>
    public interface IECStructType : IECType
        {
        /// <summary>
        /// Gets whether a custom struct serializer is required.
        /// </summary>
        bool RequiresCustomStructSerializer { get; }

        /// <summary>
        /// Gets the name of the custom struct serializer.
        /// </summary>
        string CustomStructSerializerName { get; }
        }

    /// <summary>
    /// Determines who provides order ids.
    /// </summary>
    public enum OrderIdStorageMode
        {
        /// <summary>
        /// No order ids.
        /// </summary>
        None,
        /// <summary>
        /// Order ids are provided by the persistence.
        /// </summary>
        ProvidedByPersistence,
        /// <summary>
        /// Order ids are provided by the client.
        /// </summary>
        ProvidedByClient,
        }

    /// <summary>
    /// Called for each custom attribute container being traversed.
    /// </summary>
    public delegate bool TraverseCustomAttributeContainerDelegate(IECCustomAttributeContainer container, object arg);

    /// <summary>
    /// Called for each derived class being traversed.
    /// </summary>
    public delegate bool TraverseDerivedClassesDelegate(IECClass derivedClass, out bool visitClassesDerivedFromThisClass, object arg);
    }
