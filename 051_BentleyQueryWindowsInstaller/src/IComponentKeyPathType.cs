using System.ComponentModel.Composition;

namespace Bentley.QueryWindowsInstaller
    {
    /// <summary>
    /// Defines an interface for classes that can recognize certain types of keypath
    /// and create an object that describes the keypath
    /// This interface lets others load in new object types via MEF when implemented
    /// </summary>
    [InheritedExport (typeof (IComponentKeyPathType))]
    interface IComponentKeyPathType
        {
        /// <summary>
        /// Returns true if the keypath represents the current type
        /// </summary>
        /// <param name="keyPath"></param>
        /// <returns></returns>
        bool IsType (string keyPath);

        /// <summary>
        /// Creates the IComponentKeyPath object for that keypath
        /// </summary>
        /// <param name="keyPath"></param>
        /// <returns></returns>
        IComponentKeyPath CreateKeyPathObject (string keyPath);
        }
    }
