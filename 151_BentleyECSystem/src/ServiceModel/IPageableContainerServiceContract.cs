/*
 * Exposes a pageable container as a session-based WCF service that mirrors the client container
 * interface. Count, CurrentPage, PageCount and PageSize become operations here instead of
 * properties. A client must call Attach first with its session and container ID. Every other
 * operation is marked non-initiating, so WCF rejects it on a channel whose session Attach has not
 * started. Later calls act on the container attached within that session. Failures return as
 * ExceptionSerializationInfo faults.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using Bentley.Collections;
using Bentley.Serialization;

using Bentley.ECSystem.ServiceModel;
using Bentley.ECSystem.Session;
using ECInstance = Bentley.ECObjects.Instance;
using System.ServiceModel;

namespace Bentley.ECSystem.ServiceModel
	{
	using ServiceModel = System.ServiceModel;

	/// <summary>
	/// Registers DynamicType so values returned as Object or IEnumerable can be serialized when
	/// they carry it.
	/// </summary>
	[ServiceModel.ServiceKnownType (typeof (DynamicType))]
	[ServiceModel.ServiceContract (Namespace = "http://Bentley.ECSystem.ServiceModel",
		Name = "PageableContainerService",
		SessionMode = SessionMode.Required)]
	public interface IPageableContainerServiceContract : IDisposable
		{
		/// <summary>
		/// The only initiating operation: it opens the WCF session that SessionMode.Required
		/// demands and that every later call depends on.
		/// </summary>
		[ServiceModel.OperationContract]
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		void Attach (ECSession session, string containerID);

		/// <summary>
		/// Non-initiating, so it is valid only after Attach on the same session.
		/// </summary>
		[ServiceModel.OperationContract (IsInitiating = false)]
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		Object GetElement (Int32 elementIndex);

		[ServiceModel.OperationContract (IsInitiating = false)]
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		IEnumerable ElementsInCurrentPage();

		[ServiceModel.OperationContract (IsInitiating = false)]
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		IEnumerable ElementsInAllPages();

		[ServiceModel.OperationContract (IsInitiating = false)]
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		void FirstPage();

		[ServiceModel.OperationContract (IsInitiating = false)]
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		void LastPage();

		[ServiceModel.OperationContract (IsInitiating = false)]
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		void NextPage();

		[ServiceModel.OperationContract (IsInitiating = false)]
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		void PreviousPage();    //previous (not n-1)

		/// <summary>
		/// The index is handed to the attached container, which decides which values are valid.
		/// </summary>
		[ServiceModel.OperationContract (IsInitiating = false)]
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		void GotoPage (Int32 index);

		// These operations return simple types, so contract IsInitiating attribute is false
		[ServiceModel.OperationContract (IsInitiating = false)]
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		Int32 Count();

		/// <summary>
		/// WCF operation contracts apply to methods only, which is why the interface's properties
		/// appear here as methods.
		/// </summary>
		[ServiceModel.OperationContract (IsInitiating = false)]
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		Int32 CurrentPage();

		[ServiceModel.OperationContract (IsInitiating = false)]
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		Int32 PageCount();

		[ServiceModel.OperationContract (IsInitiating = false)]
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		Int32 PageSize();

		/// <summary>
		/// Returns every element as one DataSet, while GetPageAsDataSet covers only the current
		/// page.
		/// </summary>
		[ServiceModel.OperationContract (IsInitiating = false)]
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		DataSet GetAllAsDataSet();

		[ServiceModel.OperationContract (IsInitiating = false)]
		[ServiceModel.FaultContract (typeof (ExceptionSerializationInfo))]
		DataSet GetPageAsDataSet();
		}   //interface IPageableContainerServiceContract
	}
