using System.ComponentModel;

namespace Bentley.ECObjects.UI
    {
    /// <summary>
    /// Used for shortcutting type converters/ context objects for value to string conversions
    /// </summary>
    public class TypeConverterContext
        {
        private TypeConverter m_typeConverter;
        private ITypeDescriptorContext m_context = null;

        /// <summary>
        /// Gets/Sets a TypeConverter
        /// </summary>
        public TypeConverter TypeConverter
            {
            get { return m_typeConverter; }
            set { m_typeConverter = value; }
            }

        /// <summary>
        /// Gets/Sets an TypeDescriptorContext
        /// </summary>
        public ITypeDescriptorContext Context
            {
            get { return m_context; }
            set { m_context = value; }
            }
        }
    }
