using System;
using System.Data;
using System.ServiceModel;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Persistence;

namespace Bentley.ECSystem.ServiceModel
    {
    /// <summary>
    /// Interface for all methods of a remote PageableContainer ExposingFormattedValueDataSets.
    /// </summary>
    [ServiceContract(Namespace = "http://Bentley.ECSystem.ServiceModel",
                     Name = "PageableContainerService",
                     SessionMode = SessionMode.Required)]
    [ServiceKnownType(typeof(Bentley.Serialization.DynamicType))]
    public interface IPageableContainerServiceFormattedValuesContract : IDisposable
        {
        /// <summary>
        /// Gets the formatted values of all of the supplier items as a DataSet, one DataTable per instance.
        /// </summary>
        /// <returns>
        /// DataSet consisting of all value DataTables
        /// </returns>
        [FaultContract(typeof(ExceptionSerializationInfo))]
        [OperationContract(IsInitiating = false)]
        DataSet GetAllAsFormattedValuesDataSet ();

        /// <summary>
        /// Gets the formatted values of a supplier page as a DataSet containing one DataTable per instance.
        /// </summary>
        /// <returns>
        /// DataSet consisting of the formatted page value DataTable.
        /// </returns>
        [FaultContract(typeof(ExceptionSerializationInfo))]
        [OperationContract(IsInitiating = false)]
        DataSet GetPageAsFormattedValuesDataSet ();
        }
    }
