using System;
using System.Collections.Generic;
using System.Globalization;
using System.Collections;
using System.Linq;
using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem;
using Bentley.ECSystem.Operations;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Operations;
using Bentley.Exceptions;

namespace Bentley.EC.PluginBuilder.Modules
    {
    /// <summary>
    ///     A default implementation of the operation module, which needs to be used by code builders.
    /// </summary>
    /// <seealso cref="OperationModule" />
    /// <seealso cref="IAutomaticPolicySupportingModule" />
    internal class DefaultOperationModule : OperationModule, IAutomaticPolicySupportingModule
        {
        /// <summary>
        /// Keyed by the exact runtime type of the operation; a subclass of a registered operation
        /// type does not match and is treated as unsupported.
        /// </summary>
        private readonly IDictionary<Type, OperationHandlerFactory> m_handlerFactories = new Dictionary<Type, OperationHandlerFactory>();

        private IDictionary<Type, OperationHandlerFactory> HandlerFactories
            {
            get { return m_handlerFactories; }
            }

        #region Public members
        /// <summary>
        ///     Sets the operation handler (as a delegate). The operation handler is the method that performs the operation.
        /// </summary>
        /// <typeparam name="TOperation">The type of the operation.</typeparam>
        /// <param name="executeOperationHandler">The execute operation handler.</param>
        public void SetOperationHandler<TOperation>(ExecuteOperationHandler<TOperation> executeOperationHandler) where TOperation : ECOperation
            {
            Type operationType = typeof (TOperation);
            // Registering a second handler for the same operation type replaces the earlier one
            // rather than adding to it.
            HandlerFactories[operationType] = new OperationHandlerFactory<TOperation>(executeOperationHandler);
            }
        #endregion Public members

        /// <summary>
        ///     Commits the change set using the mapped sequences for instance states.
        /// </summary>
        /// <param name="connection">The repository connection to use.</param>
        /// <param name="changeSet">The change set that contains the instances to commit.</param>
        /// <param name="comments">The comments. If specified they will be applied to all committed instances.</param>
        /// <param name="writeModifiers">Specifies modifiers for the write behavior.</param>
        /// <param name="preCommitSequence">
        ///     The pre commit operation sequence. If present, those operations will be executed prior
        ///     to the actual commit.
        /// </param>
        /// <param name="postCommitSequence">
        ///     The post commit operation sequence. If present, those operations are applied after
        ///     the actual commit.
        /// </param>
        /// <param name="batchExecutionController">The batch execution controller for the operation.</param>
        /// <param name="extendedParameters">
        ///     The additional parameters for module extensibility.
        /// </param>
        public override void CommitChangeSet(RepositoryConnection connection, ChangeSet changeSet, string comments, WriteModifiers writeModifiers, IList<ECOperation> preCommitSequence,
            IList<ECOperation> postCommitSequence, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters)
            {
            // Based on the automatic policy handling (performed by an automatic policy supporting module) we know which
            // writeable operations are supported. Now we simply need to handle state to operation mapping a bit better.
            bool returnSuccessResults = batchExecutionController.RaiseOnSuccessResult;

            // Generate sequence only if necessary
            Lazy<OperationHandlerSequence> insertSequence = new Lazy<OperationHandlerSequence>(() => GenerateHandlerSequence(connection, preCommitSequence, new InsertOperation(false), postCommitSequence, comments, writeModifiers, returnSuccessResults, extendedParameters));
            // Each sequence is built at most once per commit and only if some instance in the
            // change set needs it, so a change set with only additions never checks whether update
            // or delete handlers exist.
            Lazy<OperationHandlerSequence> updateSequence = new Lazy<OperationHandlerSequence>(() => GenerateHandlerSequence(connection, preCommitSequence, new UpdateOperation(false), postCommitSequence, comments, writeModifiers, returnSuccessResults, extendedParameters));
            Lazy<OperationHandlerSequence> deleteSequence = new Lazy<OperationHandlerSequence>(() => GenerateHandlerSequence(connection, preCommitSequence, new DeleteOperation(false), postCommitSequence, comments, writeModifiers, returnSuccessResults, extendedParameters));

            // Instances are processed in change set order, and each one runs its whole sequence
            // before the next one starts.
            foreach (IECInstance instance in changeSet)
                {
                ChangeSetElementState state = changeSet.GetState(instance);

                OperationHandlerSequence operationHandlerSequence = null;
                // Instances in any other state get no sequence and are skipped without producing a
                // result.
                switch (state)
                    {
                    case ChangeSetElementState.New:
                        operationHandlerSequence = insertSequence.Value;
                        break;
                    case ChangeSetElementState.Modified:
                        operationHandlerSequence = updateSequence.Value;
                        break;
                    case ChangeSetElementState.Deleted:
                        operationHandlerSequence = deleteSequence.Value;
                        break;
                    }

                if (operationHandlerSequence != null)
                    {
                    // Errors from the sequence come back as a result for this instance, so one
                    // failing instance does not stop the rest of the change set.
                    ExecuteOperationsOnInstance(instance, operationHandlerSequence, batchExecutionController);
                    }
                }
            }

        /// <summary>
        ///     Performs the specified operations on the supplied instances. This method is used by most of the heavy
        ///     lifting operations, such as Insert, Replace, Update, ...
        /// </summary>
        /// <param name="connection">The repository connection to use.</param>
        /// <param name="instances">The instances.</param>
        /// <param name="comments">The comments. If specified they will be applied to all committed instances.</param>
        /// <param name="operationSequence">The operation sequence.</param>
        /// <param name="writeModifiers">Specifies modifiers for the write behavior.</param>
        /// <param name="batchExecutionController">The batch execution controller for the operation.</param>
        /// <param name="extendedParameters">
        ///     The additional parameters for module extensibility.
        /// </param>
        public override void ExecuteOperations(RepositoryConnection connection, IEnumerable<IECInstance> instances, string comments, IList<ECOperation> operationSequence,
            WriteModifiers writeModifiers, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters)
            {
            bool returnSuccessResults = batchExecutionController.RaiseOnSuccessResult;
            // Built once, before the loop, so an unsupported operation throws before any instance
            // is touched.
            OperationHandlerSequence operationHandlerSequence = GenerateHandlerSequence(connection, operationSequence, comments, writeModifiers, returnSuccessResults, extendedParameters);

            foreach (IECInstance instance in instances)
                {
                ExecuteOperationsOnInstance(instance, operationHandlerSequence, batchExecutionController);
                }
            }

        #region Private methods for deriving the operation sequence
        /// <summary>
        ///     Executes the queued up operations for a specific instance. The results will be returned accordingly.
        /// </summary>
        /// <param name="instance">The instance the operations are executed for.</param>
        /// <param name="operationHandlerSequence">The operation handler sequence containing the ordered operations to run.</param>
        /// <param name="batchExecutionController">The batch execution controller responsible for the batch operation.</param>
        /// <exception cref="BatchExecutionTerminatedException"></exception>
        private static void ExecuteOperationsOnInstance(IECInstance instance, OperationHandlerSequence operationHandlerSequence, BatchExecutionController<IECInstance> batchExecutionController)
            {
            // Cancellation is checked between instances only; a handler that is already running is
            // not interrupted here.
            batchExecutionController.ThrowIfCanceled();
            ExecutionResult<IECInstance> executionResult = operationHandlerSequence.ExecuteOperationsOnInstance(instance);

            // A null result means success with success reporting turned off, so nothing is raised
            // for that instance.
            if (executionResult != null)
                {
                batchExecutionController.RaiseExecutionResultAvailable(executionResult);
                }
            }

        /// <summary>
        ///     Generates an operation handler sequence consisting of whatever the pre-commit operation sequence is with
        ///     the supplied operation added in between and the post-commit operation sequence added after that.
        /// </summary>
        /// <param name="connection">The repository connection the generated sequence should be bound to.</param>
        /// <param name="preCommitSequence">The pre commit operation sequence. Those operations will be executed first.</param>
        /// <param name="middleOperation">The middle operation. That operation will be executed after the pre-commit sequence.</param>
        /// <param name="postCommitSequence">The post commit operation sequence. Those operations will be executed after the middle operation.</param>
        /// <param name="comments">The comments.</param>
        /// <param name="writeModifiers">The write modifiers.</param>
        /// <param name="raiseSuccessResults">if set to <c>true</c> [raise success results].</param>
        /// <param name="extendedParameters">
        ///     The additional parameters for module extensibility.
        /// </param>
        /// <returns>
        ///     An operation sequence containing the operations.
        /// </returns>
        private OperationHandlerSequence GenerateHandlerSequence(RepositoryConnection connection, IEnumerable<ECOperation> preCommitSequence, ECOperation middleOperation,
            IEnumerable<ECOperation> postCommitSequence, string comments, WriteModifiers writeModifiers, bool raiseSuccessResults, IExtendedParameters extendedParameters)
            {
            List<ECOperation> totalOperationSequence = new List<ECOperation>();
            if (preCommitSequence != null)
                {
                totalOperationSequence.AddRange(preCommitSequence);
                }
            // The write operation sits between the pre and post sequences; with both lists null
            // the sequence is that single operation.
            totalOperationSequence.Add(middleOperation);
            if (postCommitSequence != null)
                {
                totalOperationSequence.AddRange(postCommitSequence);
                }

            return GenerateHandlerSequence(connection, totalOperationSequence, comments, writeModifiers, raiseSuccessResults, extendedParameters);
            }

        /// <summary>
        ///     Generates the operation handler sequence out of the supplied operation sequence.
        /// </summary>
        /// <param name="connection">The repository connection the generated sequence should be bound to.</param>
        /// <param name="operationSequence">The operation sequence.</param>
        /// <param name="comments">The comments.</param>
        /// <param name="writeModifiers">The write modifiers.</param>
        /// <param name="raiseSuccessResults">if set to <c>true</c> [raise success results].</param>
        /// <param name="extendedParameters">
        ///     The additional parameters for module extensibility.
        /// </param>
        /// <returns>
        ///     A generated operation handler sequence.
        /// </returns>
        /// <exception cref="OperationNotSupportedException"></exception>
        private OperationHandlerSequence GenerateHandlerSequence(RepositoryConnection connection, IList<ECOperation> operationSequence, string comments, WriteModifiers writeModifiers, bool raiseSuccessResults, IExtendedParameters extendedParameters)
            {
            List<OperationHandler> operationHandlers = new List<OperationHandler>();
            // The index counts every operation in the sequence, including skipped ones, so error
            // indexes match positions in the caller's list. For example, with the list [A, B, C]
            // and B skipped, C still has index 2.
            int i = -1;
            foreach (ECOperation operation in operationSequence)
                {
                ++i;
                Type operationType = operation.GetType();
                OperationHandlerFactory factory = null;
                // Lookup is by the operation's exact type, matching how handlers are registered.
                if (!HandlerFactories.TryGetValue(operationType, out factory))
                    {
                    // An unsupported operation flagged as optional is dropped from the handler
                    // list but keeps its place in the index count.
                    if (operation.IgnoreIfNotSupported)
                        {
                        continue;
                        }

                    // The exception carries the full operation list and the failing index so the
                    // caller can tell which entry was rejected.
                    throw ThrowingPolicy.Apply(new OperationNotSupportedException(string.Format(CultureInfo.InvariantCulture, "The operation is not supported by this module: {0}", operation.ToString(),
                        CultureInfo.InvariantCulture), operationSequence.ToList(), i));
                    }

                operationHandlers.Add(factory.CreateOperationHandler(operation, i));
                }

            // The original operation list, including skipped entries, is stored so that results
            // refer to the same positions the caller sent.
            return new OperationHandlerSequence(this, connection, operationHandlers, operationSequence, comments, writeModifiers, raiseSuccessResults, ParentECPlugin.ECPluginId, extendedParameters);
            }
        #endregion Private methods for deriving the operation sequence

        #region IAutomaticPolicySupportingModule implementation
        /// <summary>
        ///     Applies the policy handlers.
        /// </summary>
        /// <param name="policyModule">The policy module.</param>
        public virtual void ApplyPolicyHandlers(DefaultPolicyModule policyModule)
            {
            bool hasInsertOperation = false;
            // Despite its name, this flag is set by the update handler before the InsertOrUpdate
            // check below; the delete, replace and lock checks come after that check and so do not
            // affect it.
            bool hasWriteOperationThatMayBeRequiredForRelationshipsOperation = false;
            // Each assertion is set only if not already present, so an explicitly registered
            // policy handler wins over this automatic one.
            if (HandlerFactories.ContainsKey(typeof (InsertOperation)))
                {
                hasInsertOperation = true;
                policyModule.SetPolicyAssertionHandlerIfNotExists<PersistenceServicePolicy>(PersistenceServicePolicy.PolicyAssertionNames.Insertable, (module, policy, context) =>
                    {
                    // The assertion is written only when the context checks pass; otherwise the
                    // policy is left unchanged.
                    if (!module.PerformECPolicyContextChecks(context, true, true, true))
                        {
                        return;
                        }
                    policy.Insertable = new InsertablePolicyAssertion(true);
                    });
                }
            if (HandlerFactories.ContainsKey(typeof (UpdateOperation)))
                {
                hasWriteOperationThatMayBeRequiredForRelationshipsOperation = true;
                policyModule.SetPolicyAssertionHandlerIfNotExists<PersistenceServicePolicy>(PersistenceServicePolicy.PolicyAssertionNames.Updateable, (module, policy, context) =>
                    {
                    if (!module.PerformECPolicyContextChecks(context, true, true, true))
                        {
                        return;
                        }
                    policy.Updateable = new UpdateablePolicyAssertion(true);
                    });
                }

            if (hasInsertOperation)
                {
                // With insert and update handlers but no InsertOrUpdate handler, the policy states
                // that InsertOrUpdate is not allowed. This assertion has no context check.
                if (hasWriteOperationThatMayBeRequiredForRelationshipsOperation && !HandlerFactories.ContainsKey(typeof (InsertOrUpdateOperation)))
                    {
                    policyModule.SetPolicyAssertionHandlerIfNotExists<PersistenceServicePolicy>(PersistenceServicePolicy.PolicyAssertionNames.DoNotAllowInsertOrUpdateOperation, (module, policy, context) =>
                        {
                        policy.DoNotAllowInsertOrUpdateOperation = new DoNotAllowInsertOrUpdateOperationPolicyAssertion(true);
                        });
                    }
                }
            if (HandlerFactories.ContainsKey(typeof (DeleteOperation)))
                {
                hasWriteOperationThatMayBeRequiredForRelationshipsOperation = true;
                policyModule.SetPolicyAssertionHandlerIfNotExists<PersistenceServicePolicy>(PersistenceServicePolicy.PolicyAssertionNames.Deleteable, (module, policy, context) =>
                    {
                    if (!module.PerformECPolicyContextChecks(context, true, true, true))
                        {
                        return;
                        }
                    policy.Deleteable = new DeleteablePolicyAssertion(true);
                    });
                }
            if (HandlerFactories.ContainsKey(typeof (ReplaceOperation)))
                {
                hasWriteOperationThatMayBeRequiredForRelationshipsOperation = true;
                policyModule.SetPolicyAssertionHandlerIfNotExists<PersistenceServicePolicy>(PersistenceServicePolicy.PolicyAssertionNames.Replaceable, (module, policy, context) =>
                    {
                    if (!module.PerformECPolicyContextChecks(context, true, true, true))
                        {
                        return;
                        }
                    policy.Replaceable = new ReplaceablePolicyAssertion(true);
                    });
                }
            if (HandlerFactories.ContainsKey(typeof (ManageLockOperation)))
                {
                hasWriteOperationThatMayBeRequiredForRelationshipsOperation = true;
                policyModule.SetPolicyAssertionHandlerIfNotExists<PersistenceServicePolicy>(PersistenceServicePolicy.PolicyAssertionNames.Lockable, (module, policy, context) =>
                    {
                    if (!module.PerformECPolicyContextChecks(context, true, true, true))
                        {
                        return;
                        }
                    policy.Lockable = new LockablePolicyAssertion(true);
                    });
                }
            }
        #endregion IAutomaticPolicySupportingModule implementation

        #region Private classes for delegate handling
        /// <summary>
        /// Holds a registered delegate and produces one handler per operation occurrence, bound to
        /// that operation and its index.
        /// </summary>
        private abstract class OperationHandlerFactory
            {
            protected OperationHandlerFactory()
                {
                }

            internal abstract OperationHandler CreateOperationHandler(ECOperation operation, int operationIndex);
            }

        private sealed class OperationHandlerFactory<TOperation> : OperationHandlerFactory where TOperation : ECOperation
            {
            private readonly ExecuteOperationHandler<TOperation> m_executeOperationAction;

            internal OperationHandlerFactory(ExecuteOperationHandler<TOperation> executeOperationHandler)
                {
                ArgumentChecker.ThrowIfNull(executeOperationHandler, "executeOperationHandler");
                m_executeOperationAction = executeOperationHandler;
                }

            internal override OperationHandler CreateOperationHandler(ECOperation operation, int operationIndex)
                {
                return new OperationHandler<TOperation>((TOperation)operation, m_executeOperationAction, operationIndex);
                }
            }

        private abstract class OperationHandler
            {
            /// <summary>
            /// Position of the operation in the original sequence, reported in any execution error.
            /// </summary>
            private readonly int m_operationIndex;

            protected OperationHandler(int operationIndex)
                {
                m_operationIndex = operationIndex;
                }

            internal int OperationIndex
                {
                get { return m_operationIndex; }
                }

            internal abstract void ExecuteOperationOnInstance(DefaultOperationModule module, RepositoryConnection connection, IECInstance instance, string comments, WriteModifiers writeModifiers, IExtendedParameters extendedParameters);
            }

        private sealed class OperationHandler<TOperation> : OperationHandler where TOperation : ECOperation
            {
            private readonly TOperation m_operation;
            private readonly ExecuteOperationHandler<TOperation> m_executeOperationHandler;

            public OperationHandler(TOperation operation, ExecuteOperationHandler<TOperation> executeOperationHandler, int operationIndex)
                : base(operationIndex)
                {
                ArgumentChecker.ThrowIfNull(operation, "operation");
                ArgumentChecker.ThrowIfNull(executeOperationHandler, "executeOperationHandler");

                m_operation = operation;
                m_executeOperationHandler = executeOperationHandler;
                }

            internal override void ExecuteOperationOnInstance(DefaultOperationModule module, RepositoryConnection connection, IECInstance instance, string comments, WriteModifiers writeModifiers, IExtendedParameters extendedParameters)
                {
                ArgumentChecker.ThrowIfNull(instance, "instance");
                m_executeOperationHandler(module, connection, m_operation, instance, comments, writeModifiers, extendedParameters);
                }
            }

        private sealed class OperationHandlerSequence
            {
            private readonly DefaultOperationModule m_module;
            private readonly RepositoryConnection m_connection;
            private readonly string m_comments;
            private readonly WriteModifiers m_writeModifiers;
            private readonly IExtendedParameters m_extendedParameters;
            /// <summary>
            /// Each handler in this list runs once per instance, in order.
            /// </summary>
            private readonly IEnumerable<OperationHandler> m_handlers;
            private readonly IList<ECOperation> m_originalOperationSequence;
            private readonly bool m_returnSuccessResults;
            private readonly string m_ecPluginId;

            internal OperationHandlerSequence(DefaultOperationModule module, RepositoryConnection connection, IEnumerable<OperationHandler> operationHandlers,
                IList<ECOperation> originalOperationSequence, string comments, WriteModifiers writeModifiers, bool returnSuccessResults, string ecPluginId,
                IExtendedParameters extendedParameters)
                {
                ArgumentChecker.ThrowIfNull(module, "module");
                ArgumentChecker.ThrowIfNull(connection, "connection");
                ArgumentChecker.ThrowIfNull(operationHandlers, "operationHandlers");
                ArgumentChecker.ThrowIfNull(originalOperationSequence, "originalOperationSequence");
                ArgumentChecker.ThrowIfNullOrWhiteSpace(ecPluginId, "ecPluginId");

                m_module = module;
                m_connection = connection;
                m_handlers = operationHandlers;
                m_originalOperationSequence = originalOperationSequence;
                m_comments = comments;
                m_writeModifiers = writeModifiers;
                m_returnSuccessResults = returnSuccessResults;
                m_ecPluginId = ecPluginId;
                m_extendedParameters = extendedParameters;
                }

            internal ExecutionResult<IECInstance> ExecuteOperationsOnInstance(IECInstance instance)
                {
                // The identifier is read before the handlers run so that an identifier changed by
                // a handler, for example on insert, can be reported alongside the result.
                string origInstanceId = instance.InstanceId;

                ArgumentChecker.ThrowIfNull(instance, "instance");

                foreach (OperationHandler handler in m_handlers)
                    {
                    try
                        {
                        // Handlers run in order on the same instance; a later handler sees any
                        // changes an earlier one made to it.
                        handler.ExecuteOperationOnInstance(m_module, m_connection, instance, m_comments, m_writeModifiers, m_extendedParameters);
                        }
                    catch (BatchExecutionTerminatedException)
                        {
                        // Termination of the batch is rethrown so it stops the whole batch instead
                        // of becoming an error on one instance.
                        throw;
                        }
                    catch (Exception e)
                        {
                        // The first failing handler ends the sequence for this instance; no later
                        // operations run, including post-commit ones.
                        ExecutionError error = new ExecutionError(e.Message, handler.OperationIndex, e);
                        return new ExecutionResult<IECInstance>(m_originalOperationSequence, instance, error, m_ecPluginId);
                        }
                    }

                if (m_returnSuccessResults)
                    {
                    var result = new ExecutionResult<IECInstance>(m_originalOperationSequence, instance, m_ecPluginId);

                    // The original identifier is attached only when it changed, so callers can map
                    // the new identifier back to what they sent.
                    if (instance.InstanceId != origInstanceId)
                        {
                        NamedValueAccessor<OriginalInstanceIdAccessor, string>.SetIn(result, origInstanceId);
                        }
                    return result;
                    }
                return null;
                }
            }
        #endregion Private classes for delegate handling
        }
    }
