namespace Bentley.ECObjects.Instance
    {

    /// <summary>
    /// This is an interface for classes that extend ECStructs to allow customized serialization operations.  This
    /// does not, however, replace the behavior for IBinarySerializable and IXmlSerializable on the ECStruct itself.
    /// </summary>
    public interface IECStructSerializer
        {
        /// <summary>
        /// Populate the specified struct's member values so that its state captures all of the extended state
        /// information necessary to serialize.
        /// </summary>
        /// <param name="iecStruct"></param>
        /// <returns>True if populate was successful, false otherwise.</returns>
        bool PopulateStruct(ref IECStructValue iecStruct);

        /// <summary>
        /// Initialize this extension with custom state information contained within the struct.
        /// </summary>
        /// <param name="iecStruct"></param>
        bool LoadFromStruct(IECStructValue iecStruct, object context);
        }
    }
