using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Net.Security;
using System.Data;

using Bentley.ECSystem;
using Bentley.ECObjects;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Repository;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.Collections;
using Bentley.Serialization;

namespace Bentley.ECSystem.ServiceModel
    {
    /// <summary>
    /// Interface for consumers of PageableContainer items to consume the properties and methods of the PageableContainer
    /// </summary>
    [ServiceContract (Namespace="http://Bentley.ECSystem.ServiceModel", Name="PageableContainerService",
          SessionMode=SessionMode.Required)]
    [ServiceKnownType (typeof(Bentley.Serialization.DynamicType))]
    public interface IPageableContainerServiceContract : IDisposable
        {
        /// <summary>
        /// Attaches the PageableContainer to a new, persistent container
        /// </summary>
        /// <param name="containerID"></param>
        [OperationContract (IsInitiating=true)]
        [FaultContract (typeof(Bentley.ECSystem.ServiceModel.ExceptionSerializationInfo))]
        void    Attach (ECSession session, string containerID);

        /// <summary>
        /// Gets the element in the container by index
        /// </summary>
        /// <param name="elementIndex"></param>
        /// <returns></returns>
        [OperationContract (IsInitiating=false)]
        [FaultContract (typeof(Bentley.ECSystem.ServiceModel.ExceptionSerializationInfo))]
        Object  GetElement (int elementIndex);

        /// <summary>
        /// The page of elements the container contains is serialized with all it's associated types and the data is
        /// returned.  The pages are serialized and sent one instance at a time.
        /// </summary>
        /// <returns></returns>
        [OperationContract (IsInitiating=false)]
        [FaultContract (typeof(Bentley.ECSystem.ServiceModel.ExceptionSerializationInfo))]
        System.Collections.IEnumerable ElementsInCurrentPage ();

        /// <summary>
        /// All pages in the container are serialized with all their associated types and the data returned
        /// </summary>
        /// <returns></returns>
        [OperationContract (IsInitiating=false)]
        [FaultContract (typeof(Bentley.ECSystem.ServiceModel.ExceptionSerializationInfo))]
        System.Collections.IEnumerable ElementsInAllPages ();

        /// <summary>
        /// Moves the container to the first page
        /// </summary>
        [OperationContract (IsInitiating=false)]
        [FaultContract (typeof(Bentley.ECSystem.ServiceModel.ExceptionSerializationInfo))]
        void    FirstPage ();

        /// <summary>
        /// Moves the container to the last page
        /// </summary>
        [OperationContract (IsInitiating=false)]
        [FaultContract (typeof(Bentley.ECSystem.ServiceModel.ExceptionSerializationInfo))]
        void    LastPage ();

        /// <summary>
        /// Moves the container to the next page if possible
        /// </summary>
        [OperationContract (IsInitiating=false)]
        [FaultContract (typeof(Bentley.ECSystem.ServiceModel.ExceptionSerializationInfo))]
        void    NextPage ();

        /// <summary>
        /// Moves the container to the previous page if possible
        /// </summary>
        [OperationContract (IsInitiating=false)]
        [FaultContract (typeof(Bentley.ECSystem.ServiceModel.ExceptionSerializationInfo))]
        void    PreviousPage ();

        /// <summary>
        /// Moves the container to the page index
        /// </summary>
        [OperationContract (IsInitiating=false)]
        [FaultContract (typeof(Bentley.ECSystem.ServiceModel.ExceptionSerializationInfo))]
        void    GotoPage (int index);
        
        /// <summary>
        /// Number of elements in all pages
        /// </summary>
        [OperationContract (IsInitiating=false)]
        [FaultContract (typeof(Bentley.ECSystem.ServiceModel.ExceptionSerializationInfo))]
        int    Count ();

        /// <summary>
        /// Index of current page in [FirstPage, LastPage]
        /// </summary>
        [OperationContract (IsInitiating=false)]
        [FaultContract (typeof(Bentley.ECSystem.ServiceModel.ExceptionSerializationInfo))]
        int    CurrentPage ();

        /// <summary>
        /// The total number of pages in the container
        /// </summary>
        [OperationContract (IsInitiating=false)]
        [FaultContract (typeof(Bentley.ECSystem.ServiceModel.ExceptionSerializationInfo))]
        int    PageCount ();

        /// <summary>
        /// The number of elements to display at once in each page
        /// </summary>
        [OperationContract (IsInitiating=false)]
        [FaultContract (typeof(Bentley.ECSystem.ServiceModel.ExceptionSerializationInfo))]
        int    PageSize ();

        /// <summary>
        /// Provides a System.Data.DataSet/System.Data.DataTable collection containing the results of the page in the container for client/server scenarios.
        /// </summary>
        /// <returns></returns>
        [OperationContract (IsInitiating=false)]
        [FaultContract (typeof(Bentley.ECSystem.ServiceModel.ExceptionSerializationInfo))]
        DataSet    GetAllAsDataSet ();

        /// <summary>
        /// Provides a System.Data.DataSet/System.Data.DataTable collection containing the results of the page in the container for client/server scenarios.
        /// </summary>
        /// <returns></returns>
        [OperationContract (IsInitiating=false)]
        [FaultContract (typeof(Bentley.ECSystem.ServiceModel.ExceptionSerializationInfo))]
        DataSet    GetPageAsDataSet ();
        }

    /// <summary>
    /// Interface for consumers of PageableContainer items to consume the properties and methods of the PageableContainer
    /// Note that this interface is not a sub interface of IPageableContainerServiceContract because of the return-type-based
    /// overload.
    /// </summary>
    [ServiceContract (Namespace="http://Bentley.ECSystem.ServiceModel", Name="PageableContainerService",
          SessionMode=SessionMode.Required)]
    [ServiceKnownType (typeof(Bentley.Serialization.DynamicType))]
    public interface IPageableContainerServiceFormattedValuesContract : IDisposable
        {
        /// <summary>
        /// The page of elements the container contains is serialized with all it's associated types and the data is
        /// returned.  The pages are serialized and sent one instance at a time.
        /// </summary>
        /// <returns></returns>
        [OperationContract (IsInitiating=false)]
        [FaultContract (typeof(Bentley.ECSystem.ServiceModel.ExceptionSerializationInfo))]
        DataSet    GetAllAsFormattedValuesDataSet ();

        /// <summary>
        /// Provides a System.Data.DataSet/System.Data.DataTable collection containing the results of the page in the container for client/server scenarios.
        /// </summary>
        /// <returns></returns>
        [OperationContract (IsInitiating=false)]
        [FaultContract (typeof(Bentley.ECSystem.ServiceModel.ExceptionSerializationInfo))]
        DataSet    GetPageAsFormattedValuesDataSet ();
        }
    }
