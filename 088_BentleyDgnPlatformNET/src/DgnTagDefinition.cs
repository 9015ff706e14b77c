using System;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Represents a DGN tag definition.
    /// </summary>
    public class DgnTagDefinition
    {
        string m_name;
        ushort m_id;
        string m_prompt;
        ushort m_propsMask;
        string m_styleName;
        TagType m_tagType;
        object m_value;

        /// <summary>
        /// Returns the stored value or, when none is set, a typed zero or empty default for the tag
        /// type; any other tag type gives null.
        /// </summary>
        internal object GetValue()
        {
            object value = m_value;
            if (value != null)
            {
                return value;
            }
            switch (m_tagType)
            {
                case TagType.Char:
                    return string.Empty;
                case TagType.Int16:
                    return (short)0;
                case TagType.Int32:
                    return 0;
                case TagType.Double:
                    return 0.0;
                case TagType.Binary:
                    // A new empty array is created on each call, so callers never share the
                    // instance.
                    return new byte[0];
            }
            return null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Bentley.DgnPlatformNET.DgnTagDefinition">DgnTagDefinition</see> class.
        /// </summary>
        /// <param name="copy">
        /// The tag to copy-construct from.
        /// </param>
        public DgnTagDefinition(DgnTagDefinition copy)
        {
            // A null copy leaves every field at its default, including null strings, because the
            // property setters are skipped.
            if (copy != null)
            {
                Name = copy.m_name;
                StyleName = copy.m_styleName;
                Prompt = copy.m_prompt;
                m_tagType = copy.m_tagType;
                m_id = copy.m_id;
                // Copied directly, so a source whose value was never set copies as unset.
                m_value = copy.m_value;
                m_propsMask = copy.m_propsMask;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Bentley.DgnPlatformNET.DgnTagDefinition">DgnTagDefinition</see> class.
        /// </summary>
        public DgnTagDefinition()
        {
            // Strings start out empty rather than null; Value stays null until it is set.
            Name = string.Empty;
            StyleName = string.Empty;
            Prompt = string.Empty;
        }

        /// <summary>
        /// Gets or sets the name of the tag.
        /// </summary>
        public string Name
        {
            get
            {
                return m_name;
            }

            set
            {
                // must be < 32 characters.
                if (value == null)
                {
                    m_name = string.Empty;
                }
                else
                {
                    // Longer names are silently cut to their first 32 characters rather than
                    // rejected.
                    if (value.Length > 32)
                    {
                        value = value.Substring(0, 32);
                    }
                    m_name = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the prompt of the tag.
        /// </summary>
        public string Prompt
        {
            get
            {
                return m_prompt;
            }

            set
            {
                // must be < 255 characters.
                if (value == null)
                {
                    m_prompt = string.Empty;
                }
                else
                {
                    // Prompts are cut to at most 255 characters.
                    if (value.Length > 255)
                    {
                        value = value.Substring(0, 255);
                    }
                    m_prompt = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the style name of the tag.
        /// </summary>
        public string StyleName
        {
            get
            {
                return m_styleName;
            }

            set
            {
                // must be < 32 characters.
                if (value == null)
                {
                    m_styleName = string.Empty;
                }
                else
                {
                    // Style names are cut to at most 32 characters.
                    if (value.Length > 32)
                    {
                        value = value.Substring(0, 32);
                    }
                    m_styleName = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets The default value of the tag, or null for TagType::Unspecified. Valid tag types are short, int, double, string and binary (byte[]).
        /// </summary>
        public object Value
        {
            get { return m_value; }

            set
            {
                // The field is assigned before validation, so if a check below throws, m_value
                // keeps what these two lines left.
                m_value = value;
                m_value = GetValue();

                if (value == null)
                {
                    throw Bentley.Exceptions.ThrowingPolicy.Apply(new DgnPlatformNetException("value cannot be null"));
                }

                // The check uses the exact runtime type, so boxed values of other numeric types,
                // such as long or float, are rejected.
                Type type = value.GetType();
                if (type != typeof(double) &&
                    type != typeof(int) &&
                    type != typeof(short) &&
                    type != typeof(string) &&
                    !(value is byte[]))
                {
                    throw Bentley.Exceptions.ThrowingPolicy.Apply(new DgnPlatformNetException(string.Format("type is {0}, expected double, short, string, or byte[].", type.ToString())));
                }

                // Stored only after both checks pass.
                m_value = value;
            }
        }

        /// <summary>
        /// Gets or sets the ID of the tag.
        /// </summary>
        public ushort Id
        {
            get { return m_id; }

            set
            {
                m_id = value;
            }
        }

        /// <summary>
        /// Gets or sets the Mask controlling whether the tag is visible, protected, alphanumeric, display mark, tabstop and is displayed with a history bar (performs undo with update).
        /// </summary>
        public ushort PropertiesMask
        {
            get { return m_propsMask; }
            set { m_propsMask = value; }
        }

        /// <summary>
        /// Gets or sets  Tag Data Type. For valid data types see TagType enum.
        /// </summary>
        public TagType TagDataType
        {
            get
            {
                return m_tagType;
            }
            set
            {
                m_tagType = value;
            }
        }
    }
}
