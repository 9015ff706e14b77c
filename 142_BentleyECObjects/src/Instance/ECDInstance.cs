using System.Diagnostics;
using Bentley.ECObjects;
using Bentley.ECObjects.Utils;
using Bentley.ECObjects.DateTime;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.Units.Basic;
using Bentley.Exceptions;
using Bentley.Globalization;


namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// A utility class that resizes the MemoryBlock, Properties and Null sections of an ECDInstance.
    /// </summary>
    internal class ArrayResizer
        {
        /// <summary>
        /// Set once in the constructor; the pre and post sizes below are derived from these
        /// together with the allocated count read from the instance.
        /// </summary>
        PropertyLayout  m_propertyLayout;
        ECDInstance     m_instance;
        
        uint            m_arrayOffset;
        uint            m_resizeIndex;
        uint            m_resizeElementCount;
        uint            m_resizeFixedSectionByteCount;
        PrimitiveType   m_elementType;
        bool            m_elementTypeIsFixedSize;
        uint            m_elementSizeInFixedSection;

        uint            m_preAllocatedArrayCount;
        uint            m_preNullFlagBitmasksCount;
        uint            m_preHeaderByteCount;
        uint            m_preFixedSectionByteCount;
        uint            m_preArrayByteCount;

        uint            m_postAllocatedArrayCount;
        uint            m_postNullFlagBitmasksCount;
        uint            m_postHeaderByteCount;
        uint            m_postFixedSectionByteCount;

        uint            m_postSecondaryOffsetOfResizeIndex;

        unsafe byte*    m_pResizeIndexPreShift;
        unsafe byte*    m_pResizeIndexPostShift;
        unsafe byte*    m_data;

        /// <summary>
        /// constructor
        /// </summary>
        internal ArrayResizer (PropertyLayout propertyLayout, ECDInstance instance, uint resizeIndex, uint resizeElementCount)
            {
            m_propertyLayout        = propertyLayout; 
            m_instance              = instance;
            
            m_resizeIndex           = resizeIndex;
            m_resizeElementCount    = resizeElementCount;


            // Element count currently allocated for this array property. The post-resize count is
            // this plus resizeElementCount, so the array only grows.
            m_preAllocatedArrayCount    = m_instance.GetAllocatedArrayCount (propertyLayout);
            
            ECTypeDescriptor elementTypeDescriptor = propertyLayout.m_typeDescriptor;
            if (elementTypeDescriptor.IsPrimitiveArray ())
                {
                m_elementType = elementTypeDescriptor.GetPrimitiveType ();
                }
            else
                {
                // Struct array elements are sized as Integer entries, and the fixed-size test
                // below treats struct arrays as fixed size whatever the layout flags say.
                if (elementTypeDescriptor.IsStructArray ())
                    {
                    m_elementType = PrimitiveType.Integer;
                    }
                else
                    {
#pragma warning disable 0429
                    // Only primitive and struct arrays are expected. In release builds any other
                    // kind falls through and is sized as Binary.
                    Debug.Assert (false);
#pragma warning restore
                    m_elementType = PrimitiveType.Binary;
                    }
                }
            // Fixed-size elements sit directly in the fixed section. All other elements take one
            // uint offset slot each.
            m_elementTypeIsFixedSize = (PropertyFlags.IsFixedSize == ((PropertyFlags) propertyLayout.m_typeFlags & PropertyFlags.IsFixedSize)) ||
                                       elementTypeDescriptor.IsStructArray ();

            if (m_elementTypeIsFixedSize)
                {
                m_elementSizeInFixedSection = m_elementType.GetFixedStorageSize ();
                }
            else
                {
                // all variable sized elements are stored in memory blocks which are accessed via offsets in the fixed section.
                m_elementSizeInFixedSection = sizeof (uint);
                }


            // An empty array (count 0) has no header at all, so growing from zero adds the whole
            // header. A non-empty array has a 4-byte header plus 4 bytes per null-flag bitmask.
            m_preNullFlagBitmasksCount                  = ByteMath.GetBitmaskCountForBitCount (m_preAllocatedArrayCount);
            m_preHeaderByteCount                        = (0 == m_preAllocatedArrayCount) ? 0 : (4 * (m_preNullFlagBitmasksCount + 1));
            m_preFixedSectionByteCount                  = (m_elementSizeInFixedSection * m_preAllocatedArrayCount) + m_preHeaderByteCount;
            // The total byte size of the array's value as the instance reports it. It covers more
            // than the fixed section computed above.
            m_preArrayByteCount                         = instance.GetPropertyValueSize (propertyLayout);


            m_postAllocatedArrayCount       = m_preAllocatedArrayCount + m_resizeElementCount;
            m_postNullFlagBitmasksCount     = ByteMath.GetBitmaskCountForBitCount (m_postAllocatedArrayCount);
            // Unlike the pre header, this is never zero: a header is always counted after the
            // resize. Example with variable-size elements and one bitmask: growing from 0 to 5
            // elements gives a header of 8 and a fixed section of 5*4+8 = 28 bytes.
            m_postHeaderByteCount           = (uint) ((m_postNullFlagBitmasksCount + 1) * sizeof (int));
            m_postFixedSectionByteCount     = (m_elementSizeInFixedSection * m_postAllocatedArrayCount) + m_postHeaderByteCount;

            // Unsigned subtraction. It relies on the post size being at least the pre size, which
            // holds because the element count only grows. If adding resizeElementCount wraps past
            // uint.MaxValue, the subtraction wraps as well.
            m_resizeFixedSectionByteCount   = m_postFixedSectionByteCount - m_preFixedSectionByteCount;
            }
        }


    #region ECDInstance Public API
    /// <summary>
    /// Class for static methods to abe to enable ECDInstances. This class cannot be instantiated.
    /// </summary>
    public abstract class ECDInstanceHelper
        {
        /// <summary>
        /// Constructor for ECDInstanceHelper. Undocumented as Abstract means the constructor is never called.
        /// </summary>
        protected ECDInstanceHelper ()
            { }

        /// <summary>
        /// optionally provide a method of setting the override the behavior of ECSchema.CreateInstance so it create a ECDInstance.
        /// </summary>
        /// <param name="schema">The ECSchema whose classes to turn on usage of ECDInstances for</param>
        /// <param name="enable">True to enable, false to disable, the creation of ECDInstances.</param>
        public static void EnableECSchemaToCreateECDInstances (Bentley.ECObjects.Schema.ECSchema schema, bool enable)
            {
            // Only ECClass instances accept a factory. Any other IECClass in the schema is skipped
            // and left unchanged.
            foreach (Bentley.ECObjects.Schema.IECClass ecClass in schema.GetClasses ())
                {
                Bentley.ECObjects.Schema.ECClass memEcClass = ecClass as Bentley.ECObjects.Schema.ECClass;
                if (null != memEcClass)
                    {
                    if (enable)
                        memEcClass.SetInstanceFactory (new ECDInstanceFactory ());
                    else
                        memEcClass.SetInstanceFactory (null);
                    }
                }
            }



        /// <summary>
        /// optionally provide a method of setting the default factory to create ECDInstances. This only has an affect on newly created ECInstances, not existing ECInstances.
        /// </summary>
        /// <param name="enable">True to enable, false to disable, the creation of ECDInstances.</param>
        public static void EnableGlobalUseOfECDInstances (bool enable)
            {
            // This sets a process-wide static, so it affects every later instance creation that
            // goes through the default factory.
            if (enable)
                ECObjects.DefaultInstanceFactory = new ECDInstanceFactory ();
            else
                ECObjects.DefaultInstanceFactory = null;
            }
        };       // end of ECDInstanceHelper class



    /// <summary>
    /// Provides an ECDInstance when requested to create an instance.
    /// Currently the methods of using ECDInstances are:
    /// 1) Set the default IECInstanceFactory to use for instance creation in the ECObjects static class as follows
    ///     ECObjects.DefaultInstanceFactory = new Bentley.ECObjects.Instance.ECDInstanceFactory ();
    /// 2) Set the IECInstanceFactory for a specific ECClass as follows
    ///     ecClassDefinition.SetInstanceFactory (new Bentley.ECObjects.Instance.ECDInstanceFactory ());
    /// 3) Call the helper methods of ECDInstanceHelper for individual schemas or globally, respectively.
    /// </summary>
    public class ECDInstanceFactory : IECInstanceFactory
        {
        #region IECInstanceFactory Members

        /// <summary>
        /// Returns an ECDInstance that will be created to represent the ECClass and initialize the containing ECPropertyValues based on the specified count of ECPropertyValue
        /// </summary>
        /// <param name="classForInstance">The ECClass for which to create an empty ECInstance</param>
        /// <param name="initialPropertyValueCount">The number of ECProperties the caller expects this instance to have. ECDInstances do not use this information.</param>
        /// <returns>The ECDInstance</returns>
        public virtual IECInstance CreateInstance (IECClass classForInstance, int initialPropertyValueCount)
            {
            // initialPropertyValueCount is ignored. The instance is built from the class alone.
            return new ECDInstance (classForInstance);
            }
        #endregion
        }       // end of ECDInstanceFactory class
    #endregion ECDInstance Public API
    }
