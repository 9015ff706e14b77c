/*
 * Holds one dimension's name, typed-in text, integer length and type, and exposes the four
 * properties to COM through the dispatch interface nested in the class. get_DisplayLength turns
 * the stored length into display text. When the length is zero, the typed-in text is returned if
 * there is any. Otherwise the dimension type picks the formatting: Length values go through
 * mmToUML with the caller's unit string and fraction flag, and Fractional values are read as
 * thousandths.
 */
using System.Runtime.InteropServices;
using welvaLix.PC.MiscFunctions;

namespace welvaLix.PC.Common.Dimension
{
    /// <summary>
    /// The ComClass attribute takes the three GUID constants below, so changing them breaks COM
    /// clients that are already registered.
    /// </summary>
    [Microsoft.VisualBasic.ComClass(Dimension.ClassId, Dimension.InterfaceId, Dimension.EventsId)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid(Dimension.ClassId)]
    public class Dimension : Dimension._Dimension
    {
        #region COM GUIDs
        // These  GUIDs provide the COM identity for this class 
        // and its COM interfaces. If you change them, existing 
        // clients will no longer be able to access the class.
        public const string ClassId = "5B0B63DF-0858-4072-8749-8403795D4318";
        public const string InterfaceId = "F4258363-22DA-405d-B3C6-507303F4B0F2";
        public const string EventsId = "FB3517A5-6607-4c68-9AC4-BE03949B4F66";
        #endregion

        #region Private Members

        private string m_LegName;
        private string m_KeyIn;
        private int m_Length;
        private DimensionType m_Type;

        #endregion

        /// <summary>
        /// A new instance starts as a Length dimension, so get_DisplayLength uses mmToUML until
        /// DimType is set.
        /// </summary>
        public Dimension()
        {
            m_Type = DimensionType.Length;
        }

        public string Name
        {
            get
            {
                return m_LegName;
            }

            set
            {
                m_LegName = value;
            }
        }

        public string KeyIn
        {
            get
            {
                return m_KeyIn;
            }

            set
            {
                m_KeyIn = value;
            }
        }

        public int Length
        {
            get
            {
                return m_Length;
            }

            set
            {
                m_Length = value;
            }
        }


        public DimensionType DimType
        {
            get
            {
                return m_Type;
            }

            set
            {
                m_Type = value;
            }
        }

        public string get_DisplayLength(string UML, bool QtrsAsFractions)
        {
            // A zero length with a non-null KeyIn returns KeyIn whatever the type. With a zero
            // length and a null KeyIn, the switch still formats the zero.
            if ((this.Length == 0) && (this.KeyIn != null))
            {
                return this.KeyIn;
            }

            switch (DimType)
            {
                case DimensionType.Fractional:
                    // The value is held in thousandths and formatted with the current culture, so
                    // a Length of 2500 gives "2.5".
                    return (Length / 1000d).ToString();

                case DimensionType.Numeric:
                case DimensionType.DepDimLeft:
                case DimensionType.DepDimRight:
                case DimensionType.Angular:
                    return Length.ToString();

                case DimensionType.Length:
                    return Convert.mmToUML(Length, UML, QtrsAsFractions);

                default:
                    // Only values outside the enum's six distinct members, such as an int cast to
                    // DimensionType, reach this case, because every alias shares one of those
                    // values.
                    throw new System.ArgumentException(string.Format("The Dimension Type {0} is not defined.", DimType));

            }
        }

        /// <summary>
        /// get_DisplayLength is not on this interface, so COM clients see only the four DispId
        /// properties.
        /// </summary>
        [Guid(Dimension.InterfaceId)]
        [ComVisible(true)]
        public interface _Dimension
        {
            [DispId(1)]
            string Name
            {
                [DispId(1)]
                get;
                [DispId(1)]
                set;
            }

            [DispId(2)]
            string KeyIn
            {
                [DispId(2)]
                get;
                [DispId(2)]
                set;
            }

            [DispId(3)]
            int Length
            {
                [DispId(3)]
                get;
                [DispId(3)]
                set;
            }

            [DispId(4)]
            DimensionType DimType
            {
                [DispId(4)]
                get;
                [DispId(4)]
                set;
            }
        }
    }
}
