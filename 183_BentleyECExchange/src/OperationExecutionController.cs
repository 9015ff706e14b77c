/*
 * Listens to a BatchExecutionController for each finished instance and decides what to do with
 * failures. In fail-on-error mode, the first failure's inner exception is thrown out of the event
 * handler; otherwise the failure is stored together with its instance key. Every result,
 * successful or not, is then offered to the resource processors in array order, and a failure that
 * none of them claims is logged. Dispose removes the event subscription made in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Bentley.ECSystem.Operations;
using Bentley.ECObjects.Instance;

namespace Bentley.ECExchange
    {
    internal class OperationExecutionController : IDisposable
        {
        private BatchExecutionController<IECInstance> m_controller;
        private List<KeyValuePair<ECKey, ExecutionError>> m_errors = new List<KeyValuePair<ECKey, ExecutionError>> ( );
        private bool m_failOnError = true;
        private ExchangeLogger m_logger;

        /// <summary>
        /// Empty by default, so a null processor array passed to the constructor makes the
        /// processor loop do nothing.
        /// </summary>
        private IBackedResourceProcessor [] m_resourceProcessors = new IBackedResourceProcessor [ 0 ];

        public OperationExecutionController ( BatchExecutionController<IECInstance> controller, IBackedResourceProcessor [] resourceProcessors, bool failOnError, ExchangeLogger logger )
            {
            m_controller = controller;
            m_failOnError = failOnError;
            m_logger = logger;

            if ( null != resourceProcessors )
                m_resourceProcessors = resourceProcessors;

            m_controller.ExecutionResultAvailable += new EventHandler<ExecutionResultAvailableEventArgs<IECInstance>> ( OnExecutionResultAvailable );
            }

        public bool FailOnError
            {
            get { return m_failOnError; }
            set { m_failOnError = value; }
            }

        /// <summary>
        /// Returns the internal list itself, so callers also see entries added later.
        /// </summary>
        public List<KeyValuePair<ECKey, ExecutionError>> Errors
            {
            get { return m_errors; }
            }

        private void OnExecutionResultAvailable ( object sender, ExecutionResultAvailableEventArgs<IECInstance> e )
            {
            if ( !e.Result.IsSuccess )
                {
                if ( FailOnError )
                    throw e.Result.Error.InnerException;

                // store all the errors
                m_errors.Add ( new KeyValuePair<ECKey, ExecutionError> ( new ECKey ( e.Result.Item ), e.Result.Error ) );
                }

            bool processed = false;
            foreach ( IBackedResourceProcessor resourceProcessor in m_resourceProcessors )
                {
                processed = resourceProcessor.ProcessExecutionResult ( e.Result );
                // The first processor that returns true ends the search, and the processors after
                // it are not called.
                if ( processed )
                    break;
                }

            if ( !processed && !e.Result.IsSuccess )
                {
                // For example, class Pump with instance id 7 gives "Pump:7"; the error message is
                // then appended directly after the formatted text, with nothing in between.
                string instanceDescription = e.Result.Item.ClassDefinition.Name + ":" + e.Result.Item.InstanceId;
                string errorMessage = string.Format ( CultureInfo.InvariantCulture, LocalizedStrings.ErrorExecutingOperationsOnInstance0, instanceDescription );
                errorMessage += e.Result.Error.ErrorMessage;
                m_logger.error ( errorMessage );
                }
            }

        #region IDisposable Members

        public void Dispose ()
            {
            // A new delegate built for the same method and target is equal to the one added, so
            // this removes the constructor's subscription.
            m_controller.ExecutionResultAvailable -= new EventHandler<ExecutionResultAvailableEventArgs<IECInstance>> ( OnExecutionResultAvailable );
            }

        #endregion
        }
    }
