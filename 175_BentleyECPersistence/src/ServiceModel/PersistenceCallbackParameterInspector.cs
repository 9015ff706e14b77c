using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ServiceModel;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Description;

using Bentley.Collections;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem;
using Bentley.ECSystem.Operations;
using Bentley.ECSystem.ServiceModel;
using Bentley.ECSystem.Configuration;

using Bentley.Exceptions;
using Bentley.ECObjects.Instance;


namespace Bentley.EC.Persistence.ServiceModel
    {
    //==========================================================================
    //! Inspects parameters before calls from the client and 
    //! executes callbacks for each result of the batch execution
    //==========================================================================
    internal class PersistenceCallbackParameterInspector : IParameterInspector
        {
        //==========================================================================
        //! Stores information in <code>BeforeCall</code> to be used by <code>AfterCall</code>
        //==========================================================================
        private class ParameterInspectorContextData
            {
            //! Gets/Sets the Connection to the repository
            public RepositoryConnection Connection { get; set; }
            //! Gets/Sets the controller to use during execution handling
            public BatchExecutionController<IECInstance> Controller { get; set; }
            //! Gets/Sets the List of results for the last batch
            public List<ExecutionResult<IECInstance>> Results { get; set; }
            //! Gets/Sets the returned container
            public PageableContainer<IECInstance> Container { get; set; }
            };


        //==========================================================================
        //! Executes after the operation in the service is complete.
        //!
        //! Use it to modify it or log it. In addition, because correlationState is
        //! passed by reference, the value passed as correlationState in 
        //! BeforeCall(String, Object[]) is passed here.
        //!
        //! @param operationName Name of the requested method
        //! @param outputs [Out] Array of outputs: Object arrays
        //! @param returnValue Service operation return value
        //! @param correlationState The user-defined object (if any).
        //==========================================================================
        public void AfterCall(string operationName, object[] outputs, object returnValue, object correlationState)
            {
            // BeforeCall returns null when there is no controller, connection, callback or
            // container, so a null correlation state means there is nothing to flush or dispose.
            ParameterInspectorContextData data = correlationState as ParameterInspectorContextData;

            if (null == data)
                return;

            // the container will have had its updated executions traversed while it was serialized.  It can't leave the containing using statement unused since all of the
            // executions have been accessed so throw it out
            if (null != data.Container)
                data.Container.Dispose();

            // send over results not processed as a continuing batch
            if (null == data.Connection || null == data.Results || null == data.Controller || 0 == data.Results.Count)
                return;

            // Reached only when BeforeCall subscribed the result handler, since only that path
            // stores Connection, Results and Controller.
            IPersistenceServiceContractCallback callback = OperationContext.Current.GetCallbackChannel<IPersistenceServiceContractCallback>();

            if (null != callback)
                {
                try
                    {
                    // Flushes the results left over after the last full group, so the client gets
                    // every result even when the total is not a multiple of the group size.
                    callback.BatchExecutionResultsCallback(data.Connection, data.Controller, data.Results);
                    }
                catch (FaultException<ExceptionSerializationInfo> fe)
                    {
                    // Faults from the client are turned back into the exception they carry, so
                    // service code sees the original exception type and not a WCF fault.
                    Exception unwrappedException = fe.Detail.Deserialize();
                    // When the detail yields no exception, the fault is swallowed and the call
                    // completes as usual.
                    if (null != unwrappedException)
                        throw unwrappedException;
                    }
                }
            }

        //==========================================================================
        //! Enables inspection or modification of a message before a operation (on the Host)
        //! is invoked
        //!
        //! Use it to modify messages (to compress them) or log messages.
        //!
        //! @param operationName Name of the requested method
        //! @param inputs Array of inputs: Object arrays
        //==========================================================================
        public object BeforeCall(string operationName, object[] inputs)
            {
            BatchExecutionController<IECInstance> controller = null;
            RepositoryConnection connection = null;
            PageableContainer<IECInstance> container = null;

            // Counts every input, not only the matching ones, so parameterIndex is the container's
            // true position in inputs.
            int parameterCount = 0;
            int parameterIndex = -1;
            foreach (object inputObject in inputs)
                {
                if (inputObject is BatchExecutionController<IECInstance>)
                    {
                    // The is-check above means this cast never yields null, so the fallback
                    // controller below is not reached from this branch.
                    controller = inputObject as BatchExecutionController<IECInstance>; 

                    if (null == controller)
                        controller = new BatchExecutionController<IECInstance>(true);
                    }
                else if (inputObject is RepositoryConnection)
                    connection = inputObject as RepositoryConnection;
                else if (inputObject is PageableContainer<IECInstance>)
                    {
                    // When several containers are passed, the last one wins, because both the
                    // index and the reference are overwritten.
                    parameterIndex = parameterCount;
                    container = inputObject as PageableContainer<IECInstance>;
                    }

                parameterCount++;
                }
            
            object data = null;

            // This one list is shared by the handler closure and the context data, so AfterCall
            // sees whatever the handler has not yet sent.
            List<ExecutionResult<IECInstance>> results = new List<ExecutionResult<IECInstance>>();
            IPersistenceServiceContractCallback callback = OperationContext.Current.GetCallbackChannel<IPersistenceServiceContractCallback>();

            // if the batch controller supplies a handler for when an execution result is recieved, then subscribe
            // to it pass results back one by one.

            if (null != controller && null != connection && null != callback)
                {
                // the default size for the returned execution results

                int numberInBatch = 5;
                // A missing setting keeps the default of 5. A value that does not parse sets
                // numberInBatch to 0, because TryParse writes 0 on failure.
                String batchSizeParam = ConfigurationRoot.GetAppSetting("NumberOfResultsInBatch");
                if (null != batchSizeParam) int.TryParse(batchSizeParam, out numberInBatch);

                // Results are relayed only when the client asked for them. Without a handler, data
                // stays null and AfterCall has nothing to flush.
                if (controller.ExecutionResultHandlerAvailable)
                    {
                    controller.ExecutionResultAvailable += delegate(object sender, ExecutionResultAvailableEventArgs<IECInstance> e)
                        { 
                        try
                            {
                            // Only errors that wrap an inner exception are rebuilt. Other results
                            // are added unchanged.
                            if (null != e.Result.Error && null != e.Result.Error.InnerException)
                                {
                                // change the inner exception typing from system.exception to use the Bentley.Exceptions library
                                BaseException newInnerException = new BaseException(e.Result.Error.ErrorMessage);

                                // An inner exception that is not a BaseException, or one with
                                // another category, keeps the plain BaseException built just
                                // above. Only the message is carried across.
                                BaseException inner = e.Result.Error.InnerException as BaseException;
                                if (null != inner)
                                    {
                                    switch (inner.Category)
                                        {
                                        case ExceptionCategory.EnvironmentalException:
                                            newInnerException = new EnvironmentalException(newInnerException.Message);
                                            break;

                                        case ExceptionCategory.ProgrammerException:
                                            newInnerException = new ProgrammerException(newInnerException.Message);
                                            break;

                                        case ExceptionCategory.UserFriendlyException:
                                            newInnerException = new UserFriendlyException(newInnerException.Message);
                                            break;
                                        }
                                    }

                                // put the results in the orignal error

                                ExecutionError execError = new ExecutionError(
                                        e.Result.Error.ErrorIndex,
                                        newInnerException);

                                // rebuild the results and put the new error in it
                                results.Add(new ExecutionResult<IECInstance>(
                                                e.Result.OperationSequence,
                                                e.Result.Item,
                                                execError,
                                                e.Result.ECPluginID));
                                }
                            else
                                results.Add(e.Result);

                            // The check is strictly greater-than, so each group sent holds
                            // numberInBatch + 1 results. With the default of 5, results go out six
                            // at a time.
                            if (results.Count > numberInBatch)
                                {
                                // The client is called while the batch is still running. Clearing
                                // the list afterwards stops the same results from going out again
                                // in AfterCall.
                                callback.BatchExecutionResultsCallback(connection, controller, results);
                                results.Clear();
                                }
                            }
                        catch (FaultException<ExceptionSerializationInfo> fe)
                            {
                            Exception unwrappedException = fe.Detail.Deserialize();
                            if (null != unwrappedException)
                                throw unwrappedException;
                            }
                        };

                    // create a context data object so any results will be passed back after the method call

                    data = new ParameterInspectorContextData()
                        {
                        Connection = connection,
                        Results = results,
                        Controller = controller
                        };
                    }

                // The continue prompt is set up on its own, so it can run even when no result
                // handler is wired up.
                if (controller.ContinuingBatchHandlerAvailable)
                    {
                    // The counter lives in the closure, so it spans every ContinuingBatch raise
                    // for this one call.
                    int counter = 0;
                    controller.ContinuingBatch += delegate(object sender, ContinuingBatchEventArgs args)
                        {
                        try
                            {
                            // The client is asked once every numberInBatch + 1 raises: raises 0
                            // through numberInBatch - 1 only count, and the next one prompts and
                            // resets. With 5, every sixth raise prompts.
                            if (counter == numberInBatch)
                                {
                                String reasonForCancel;
                                // The callback returns true to continue, so its result is negated
                                // into Cancel.
                                args.Cancel = !callback.ContinuingBatchCallback(connection, controller, out reasonForCancel);
                                args.ReasonForCancel = reasonForCancel;
                                counter = 0;
                                }
                            else
                                counter++;
                            }
                        catch (FaultException<ExceptionSerializationInfo> fe)
                            {
                            Exception unwrappedException = fe.Detail.Deserialize();
                            if (null != unwrappedException)
                                throw unwrappedException;
                            }
                        };
                    }
                }

            // if the container value is provided, replace it with a duplicate container using a forward cursor supplier

            if (null != container)
                {
                // A new container with the same session, count and page size pulls pages from the
                // client through the forward cursor supplier, using the original container's ID
                // and page count. Here connection or callback may be null, since the guard above
                // was not applied to this branch.
                container = new PageableContainer<IECInstance>(container.Session, container.Count, container.PageSize, new ForwardCursorClientDataSupplier<IECInstance>(connection, container.ID, callback, container.PageCount));

                ParameterInspectorContextData containerData = null;

                // Reuses the context that already holds the result state, so AfterCall can both
                // flush results and dispose the container.
                if (null != data)
                    containerData = data as ParameterInspectorContextData;
                else containerData = new ParameterInspectorContextData();

                containerData.Container = container;
                data = containerData;

                // swap the old container for the new version

                ((PageableContainer<IECInstance>)inputs[parameterIndex]).Dispose();
                // The original container is disposed before it is replaced. From here on, the
                // operation sees only the new container, and AfterCall disposes it.
                inputs[parameterIndex] = container;
                }

            return data;
            }
         }

     //==========================================================================
     //! Inspects parameters before calls from the client and 
     //! retrieves ExtendedParameters from a RepositoryConnection
     //==========================================================================
    internal class AddWorkingDirectoryToExtendedParametersParameterInspector : IParameterInspector
        {
        #region IParameterInspector Members

        //==========================================================================
        //! Executes after the operation in the service is complete.
        //!
        //! Use it to modify it or log it. In addition, because correlationState is
        //! passed by reference, the value passed as correlationState in 
        //! BeforeCall(String, Object[]) is passed here.
        //!
        //! @param operationName Name of the requested method
        //! @param outputs [Out] Array of outputs: Object arrays
        //! @param returnValue Service operation return value
        //! @param correlationState The user-defined object (if any).
        //==========================================================================
        public void AfterCall(string operationName, object[] outputs, object returnValue, object correlationState)
            { }

        //==========================================================================
        //! Enables inspection or modification of a message before a operation (on the Host)
        //! is invoked
        //!
        //! Use it to modify messages (to compress them) or log messages.
        //!
        //! @param operationName Name of the requested method
        //! @param inputs Array of inputs: Object arrays
        //==========================================================================
        public object BeforeCall(string operationName, object[] inputs)
            {
            RepositoryConnection repositoryConnection = null;
            // These operations take the connection as their first argument and the extended
            // parameters as their last. If the first is not a connection, nothing is changed.
            repositoryConnection = inputs[0] as RepositoryConnection;
            if (null == repositoryConnection)
                return null;

            // Once the marker is set on the connection, later calls skip this step. The working
            // directory is sent only on the first call that carries one.
            if (repositoryConnection.ExtendedData.ContainsKey("WORKING_DIR_TRANSMITTED"))
                return null;

            // When the last argument is not extended parameters, a fresh set is built and written
            // back below. This replaces whatever sat in that last slot.
            IExtendedParameters extendedParameters = inputs[inputs.Length - 1] as IExtendedParameters;
            if (null == extendedParameters)
                extendedParameters = ExtendedParameters.Create();

            if (EC.Persistence.FileSystemResource.WorkingDirectory.WellKnownNameAccessor.IsContainedIn(repositoryConnection.ExtendedData))
                {
                EC.Persistence.FileSystemResource.WorkingDirectory.WellKnownNameAccessor.SetIn(extendedParameters,
                                                                                               EC.Persistence.FileSystemResource.WorkingDirectory.WellKnownNameAccessor.GetFrom(repositoryConnection.ExtendedData));
                // The marker is set only when a working directory was actually copied, so
                // connections that have none are checked again on every call.
                repositoryConnection.ExtendedDataValueSetter.Add("WORKING_DIR_TRANSMITTED", 1);
                }

            inputs[inputs.Length - 1] = extendedParameters;

            return null;
            }

        #endregion
        }

     //==========================================================================
     //! Inspects parameters before calls from the client and 
     //! adds ExtendedParameters to a RepositoryConnection
     //==========================================================================
    internal class PullWorkingDirectoryFromExtendedParametersParameterInspector : IParameterInspector
        {
        #region IParameterInspector Members

        //==========================================================================
        //! Executes after the operation in the service is complete.
        //!
        //! Use it to modify it or log it. In addition, because correlationState is
        //! passed by reference, the value passed as correlationState in 
        //! BeforeCall(String, Object[]) is passed here.
        //!
        //! @param operationName Name of the requested method
        //! @param outputs [Out] Array of outputs: Object arrays
        //! @param returnValue Service operation return value
        //! @param correlationState The user-defined object (if any).
        //==========================================================================
        public void AfterCall(string operationName, object[] outputs, object returnValue, object correlationState)
            { }

        //==========================================================================
        //! Enables inspection or modification of a message before a operation (on the Host)
        //! is invoked
        //!
        //! Use it to modify messages (to compress them) or log messages.
        //!
        //! @param operationName Name of the requested method
        //! @param inputs Array of inputs: Object arrays
        //==========================================================================
        public object BeforeCall(string operationName, object[] inputs)
            {
            RepositoryConnection repositoryConnection = null;
            // This is the host side of the exchange: the working directory travels in the call's
            // extended parameters and is copied back onto the connection.
            repositoryConnection = inputs[0] as RepositoryConnection;

            IExtendedParameters extendedParameters = inputs[inputs.Length - 1] as IExtendedParameters;
            // When the last argument is not extended parameters, the connection is left as it came
            // in.
            if (null == extendedParameters)
                return null;

            if (EC.Persistence.FileSystemResource.WorkingDirectory.WellKnownNameAccessor.IsContainedIn(extendedParameters))
                {
                // If inputs[0] is not a connection, repositoryConnection is null here and goes to
                // SetIn as it is.
                EC.Persistence.FileSystemResource.WorkingDirectory.WellKnownNameAccessor.SetIn(repositoryConnection,
                                                                                               EC.Persistence.FileSystemResource.WorkingDirectory.WellKnownNameAccessor.GetFrom(extendedParameters));
                }

            // Writes back the same reference; the change above is made on that object.
            inputs[0] = repositoryConnection;

            return null;
            }

        #endregion
        }
    }
