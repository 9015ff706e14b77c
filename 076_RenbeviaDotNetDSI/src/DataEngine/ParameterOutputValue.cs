using System.ComponentModel;

namespace Renbevia.DotNetDSI.DataEngine
{
    /// <summary>
    /// Class to encapsulate output values for parameters.  These must be passed in as instances
    /// of ParamOutputValue, and are passed by reference, not by value.
    /// </summary>
    public class ParameterOutputValue
    {
        /// <summary>
        /// Internal constructor, only instances of the client's xxxConnection would have the
        /// right to create one of these.
        /// </summary>
        internal ParameterOutputValue( ParameterMetadata metadata )
        {
            // Metadata is set only here; the setter is private, so the reference can't be swapped
            // afterwards.
            Metadata = metadata;
        }

        /// <summary>
        /// Boxed (object) value for the output.
        /// </summary>
        [DefaultValue(null)]
        public object Data
        {
            // Null until an output value is written.
            get;
            set;
        }

        /// <summary>
        /// Metadata for this parameter.  Do not modify this while the output value has been
        /// passed as a parameter on an instance of IStatement!
        /// </summary>
        public ParameterMetadata Metadata
        {
            get;
            private set;
        }
    }
}
