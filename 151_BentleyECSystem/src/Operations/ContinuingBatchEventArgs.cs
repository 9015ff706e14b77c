using System;

namespace Bentley.ECSystem.Operations
    {
    /// <summary>
    /// Cancel comes from CancelEventArgs; handlers set it with ReasonForCancel to stop a batch.
    /// </summary>
    public class ContinuingBatchEventArgs : System.ComponentModel.CancelEventArgs
        {
// NOT A DataContract BECAUSE THIS IS ONLY "local" while the _batch_ can actually be serialized.
        string m_reason = "";
        public ContinuingBatchEventArgs ()
            {}

        /// <summary>
        /// Reason for the cacnel, should be set when Cancel==true
        /// </summary>
        public string ReasonForCancel
            {
            get{return m_reason;}
            set
                {
                // Null is rejected so the reason is never null; it starts empty.
                if (value == null)
                    throw Exceptions.ThrowingPolicy.Apply (new ArgumentNullException ("value"));
                m_reason = value;
                }
            }
        }
    }
