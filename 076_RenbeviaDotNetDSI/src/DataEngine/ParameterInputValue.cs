using System.ComponentModel;

namespace Renbevia.DotNetDSI.DataEngine
{
    /// <summary>
    /// Represents a parameter input value.
    /// </summary>
    public class ParameterInputValue
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <seealso cref="ParameterInputValue"/> class with the specified
        /// data and metadata.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="metadata">The metadata.</param>
        public ParameterInputValue(object data, ParameterMetadata metadata)
        {
            // This value is not marked as default or pushed, so it carries real data.
            Data = data;
            Metadata = metadata;
            IsDefaultValue = false;
            IsPushed = false;
        }

        /// <summary>
        /// Initializes a new instance of the <seealso cref="ParameterInputValue"/> class with the specified
        /// metadata, parameter default setting, and push state.
        /// </summary>
        /// <param name="metadata">the metadata.</param>
        /// <param name="isDefault">parameter is default value.</param>
        /// <param name="isPushed">parameter is pushed.</param>
        public ParameterInputValue(ParameterMetadata metadata, bool isDefault, bool isPushed)
        {
            // No data is stored here. Only the flags describe the value, for example a parameter
            // that uses its default.
            Data = null;
            Metadata = metadata;
            IsDefaultValue = isDefault;
            IsPushed = isPushed;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the data.
        /// </summary>
        [DefaultValue(null)]
        public object Data
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether the parameter is default value.
        /// </summary>
        [DefaultValue(false)]
        public bool IsDefaultValue
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether the parameter is pushed.
        /// </summary>
        [DefaultValue(false)]
        public bool IsPushed
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the metadata.
        /// </summary>
        public ParameterMetadata Metadata
        {
            get;
            private set;
        }

        #endregion
    }
}
