namespace Bentley.IModel.Core.BusinessData
{
    using System.Collections.Generic;

    /// <summary>
    /// Provides methods that implement the Business Data Interface for the core managed iModel platform.
    /// </summary>
    public interface IContainer
    {
        /// <summary>
        /// Removes the instance of specified type from the Container.
        /// </summary>
        /// <typeparam name="T">The type of instance to remove.</typeparam>
        void Remove<T>();

        /// <summary>
        /// Removes the specified instance from the Container.
        /// </summary>
        /// <typeparam name="T">The type of specified object.</typeparam>
        /// <param name="instance">The object to remove.</param>
        void Remove<T>(T instance);

        /// <summary>
        /// Defines the supplied object such that it will be included in the EC instance document written to the iModel.
        /// </summary>
        /// <param name="anyObject">The instance object to add.</param>
        void Add(object anyObject);

        /// <summary>
        /// Defines the supplied object such that it will be included in the EC instance document written to the iModel.
        /// </summary>
        /// <typeparam name="T">The type of iModel data object to add.</typeparam>
        /// <param name="instances">The iModel data objects to add.</param>
        void Add<T>(IEnumerable<T> instances);

        /// <summary>
        /// Creates and attaches a new set of instances to an iModel.
        /// </summary>
        /// <typeparam name="T">The type of objects to attach to iModel.</typeparam>
        /// <param name="instances">The objects to attach to iModel.</param>
        /// <param name="tag">The key to identify the supplied objects.</param>
        void Augment<T>(IEnumerable<T> instances, string tag);
    }
}
