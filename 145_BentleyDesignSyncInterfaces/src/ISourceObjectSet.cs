using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.ECExchange.Differencing;
using Bentley.EC.Persistence;

namespace Bentley.DesignSync.Interfaces
{
    /// <summary>
    /// Interface that maintains a collection of ECInstances representing a source, and/or target, and/or differenced based on context.
    /// </summary>
    public partial interface ISourceObjectSet
    {
        /// <summary>
        /// Gets or sets the pre-processing callback for the change sets spawed by this source
        /// </summary>
        ChangeSetPreprocessor ChangeSetPreprocessHandler { get; set; }

        /// <summary>
        /// Represent the default value of IgnoreNullValues
        /// True - we are ignoring the Null values
        /// False - We are able to get the null values
        /// </summary>
        bool IgnoreNullValuesDefault { get; set; }

        /// <summary>
        /// Indicates to the object set whether to use {00000000-0000-0000-0000-000000000000} when converting XML ids 
        /// to EC Guids.  When the instances are applied to the server, a real ec guid will be assigned to the instance.
        /// </summary>
        /// <remarks>
        /// This property has no effect on existing instances.
        /// </remarks>
        bool SetGuidForNewInstanceIds { get; set; }

        /// <summary>
        /// defines if all the undecided properties are to be used during commit or not.
        /// True-undecided properties in the applied staus are marked as rejected and applied
        /// False - At least one property was undecided
        /// </summary>
        bool CommitUndecidedProperties { get; set; }

        /// <summary>
        /// Set to true if you want binary arrays encoded as a vector instead of the default behavior which
        /// would set them as a device independent point id for pointlist type properties and ignore binary
        /// arrays for other types.
        /// </summary>
        bool HandleArraysAsBlobs { get; set; }

        /// <summary>
        /// Indicates whether the Always Reject option is supported by this object set.
        /// </summary>
        Boolean AlwaysRejectOptionEnabled { get;}

        /// <summary>
        /// Create all the necessary supporting objects for handling accept/reject of a single object/instance.
        /// </summary>
        /// <param name="ecKey">EC Key of the object/instance</param>
        /// <returns>Returns an object with all supporting objects intialized (like property level accept references</returns>
        IObjectStatus CreateObjectStatusInstance(IECKey ecKey);

        /// <summary>
        /// Return the instance represented by the IECKey. May return null if the object set doesn't contain the instance.
        /// </summary>
        /// <param name="ecKey">EC Key</param>
        IECInstance GetInstance(IECKey ecKey);

        /// <summary>
        /// Return the source instance represented by the IECKey. May return null if the object set doesn't contain the instance
        /// </summary>
        /// <param name="ecKey">EC Key</param>
        IECInstance GetSourceInstance(IECKey ecKey);

        /// <summary>
        /// Return the target instance represented by the IECKey. May return null if the object set doesn't contain the instance
        /// </summary>
        /// <param name="ecKey">EC Key</param>
        IECInstance GetTargetInstance(IECKey ecKey);

        /// <summary>
        /// This method returns all the instances with a given status.
        /// </summary>
        /// <param name="diffStatus"></param>
        /// <returns> IList of ECKeys  </returns>
        IList<ECKey> GetInstanceKeysWithStatus(DiffStatus diffStatus);

        /// <summary>
        /// Get the source or target instance property value as a string depending on the PropertyValueVersion
        /// </summary>
        /// <param name="ecKey">EC Key</param>
        /// <param name="propertyName">Property Name</param>
        /// <param name="propValueVersion">explicitly specifies the source or target instance</param>
        string GetPropertyStringValue(IECKey ecKey, string propertyName, PropertyValueVersion propValueVersion);

        /// <summary>
        /// Get the source or target instance property value depending on the PropertyValueVersion
        /// </summary>
        /// <param name="ecKey">EC Key</param>
        /// <param name="propertyName">Property Name</param>
        /// <param name="propValueVersion">explicitly specifies the source or target instance</param>
        IECPropertyValue GetECPropertyValue(IECKey ecKey, string propertyName, PropertyValueVersion propValueVersion);

        /// <summary>
        /// This method returns all the relationships with a given status. Possible values are
        /// Inserted, Modified and Deleted
        /// </summary>
        /// <param name="diffStatus"></param>
        /// <returns> IList of ECKeys  </returns>
        IList<ECKey> GetRelationshipKeysWithStatus(DiffStatus diffStatus);


        /// <summary>
        /// Gets the status of an IECKey
        /// Inserted, Modified or Deleted
        /// </summary>
        /// <param name="key"></param>
        DiffStatus GetStatus(IECKey key);

        /// <summary>
        /// Provides a way to determine if a given property in an ECKey needs to be displayed as being 
        /// modified.
        /// </summary>
        /// <param name="ecKey">EC Key</param>
        /// <param name="propertyName">Property Name</param>
        Boolean IsPropertyModified(IECKey ecKey, String propertyName);

        /// <summary>
        /// Create a change set from this diffed instance with all properties accepted/rejected applied.  It is quite
        /// easy for this function to very slow if the number of instances is quite large.  Consider using the overloaded
        /// <see cref="CreateChangeSet(bool, IEnumerable{IObjectStatus})"/>.
        /// </summary>
        /// <param name="baselineEnabled">Is baselining enabled</param>
        ChangeSet CreateChangeSet(Boolean baselineEnabled);

        /// <summary>
        /// Create a change set from this diffed instance with all properties accepted/rejected applied.  This overload
        /// allows for a selected set of object statuses to be chosen for the output change set.
        /// </summary>
        /// <param name="baselineEnabled">Is baselining enabled</param>
        /// <param name="objectStatusItems">Set of selected output object statuses</param>
        ChangeSet CreateChangeSet(Boolean baselineEnabled, IEnumerable<IObjectStatus> objectStatusItems);

        /// <summary>
        /// Tries to get the cached map of keys for the given instance key.
        /// </summary>
        /// <param name="instanceKey"></param>
        List<ECKey> TryGetCachedMapForInstanceKey(IECKey instanceKey);

        /// <summary>
        /// Gets the relationship end point instance
        /// </summary>
        /// <param name="ecKey">EC key of the ECRelatioshn Instance</param>
        /// <param name="endPoint">Relationship enum source/target</param>
        /// <param name="propValueVersion">explicilty specifies the source or target instance</param>
        IECInstance GetRelationshipEndPoint(IECKey ecKey, ECRelationshipEnd endPoint, PropertyValueVersion propValueVersion);
    }
}
