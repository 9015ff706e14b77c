using System;

namespace Bentley.Exceptions
    {
    /// <summary>
    /// Names the handling policy that HandlingPolicy.Apply(Exception) uses for exceptions caught in this assembly
    /// instead of ExceptionPolicyConfiguration.DefaultHandlingPolicy.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExceptionHandlingPolicyAttribute : Attribute
        {
        private readonly string m_policy;

        public ExceptionHandlingPolicyAttribute(string policy)
            {
            m_policy = policy;
            }

        /// <summary>Name of the registered handling policy.</summary>
        public string Policy
            {
            get { return m_policy; }
            }
        }
    }
