using System;
using System.IO;

using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// Used as a way to pass around any kind of type to a property value.
    /// </summary>
    [Serializable]
    public abstract class ECType : IECType
        {
        private string m_typeName;
        private string m_displayLabel;

        /// <summary>
        /// Derived types decide how values and array members are made and which types they may
        /// override.
        /// </summary>
        public abstract IECPropertyValue CreateValue (IECProperty property, IECValueContainer container);
        public abstract IECPropertyValue CreateArrayMember (IECArrayValue owningArray, int arrayIndex);
        public abstract bool CanOverride (IECType overrideType);

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="typeName"></param>
        public ECType (string typeName)
            {
            // A type name can never be null or empty. The constructor and the Name setter enforce
            // the same rule.
            if (null == typeName)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "typeName");
            if (String.Empty == typeName)
                throw new ECObjectsException.ArgumentError ("CantBeEmptyExceptionMessage", "typeName");
            m_typeName = typeName;
            }

        /// <summary>
        /// The name of the class for this type.
        /// </summary>
        public virtual string Name
            {
            get    { return m_typeName; }
            set
                {
                if (null == value)
                    throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "value");
                if (String.Empty == value)
                    throw new ECObjectsException.ArgumentError ("CantBeEmptyExceptionMessage", "value");
                m_typeName = value;
                }
            }

        /// <summary>
        /// The display label for this type.
        /// </summary>
        public virtual string DisplayLabel
            {
            // Has no fallback. It returns null when no label was set, unlike ECClass.DisplayLabel.
            get    { return m_displayLabel; }
            set    { m_displayLabel = value; }
            }

        /// <summary>
        /// If we get cloned, we don't allow cloning of the *abstract* base class unless the dervied guy explicitly overrides this method.
        /// </summary>
        /// <returns></returns>
        public virtual object Clone()
            {
            // Types that do not override Clone cannot be cloned and always throw.
            throw new ECObjectsException.UnsupportedOperation ("CantCloneAbstract");
            }

        /// <summary>
        /// A way to Dump all of the information about this type.
        /// </summary>
        /// <param name="output"></param>
        /// <param name="linePrefix"></param>
        public virtual void Dump (TextWriter output, string linePrefix)
            {
            if (output == null)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "output");
            if (linePrefix == null)
                linePrefix = "";

            output.WriteLine ("{0}IECType.Name = <{1}>", linePrefix, Name);
            }
        }
    }
