/*
 * Managed wrappers over native text runs. Each object keeps the native pointer it was built from
 * in m_native, along with the object passed as its container, and subclasses reinterpret m_native
 * as their own native type. Accessors call into Module1 with that pointer and convert results back
 * to managed objects, passing this as the container for child wrappers. Nothing here allocates or
 * frees native memory.
 */
using System;

using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
namespace Bentley.DgnPlatformNET
{
    public partial class Run
    {
        /// <summary>
        /// Strong reference to the container passed at construction, which keeps that object
        /// reachable for as long as this run exists.
        /// </summary>
        private object m_container;
        /// <summary>
        /// Protected so that subclasses can cast it to their own native type; every such cast
        /// assumes the constructor received a pointer of that type.
        /// </summary>
        protected unsafe Bentley.DgnPlatform.Run* m_native;
        public unsafe Bentley.DgnPlatform.Run* GetNativeP()
        {
            return m_native;
        }

        /// <summary>
        /// Neither argument is checked, so a null peer is stored as is.
        /// </summary>
        public unsafe Run(Bentley.DgnPlatform.Run* peer, object container)
        {
            m_native = peer;
            m_container = container;
        }

        public unsafe RunProperties GetProperties()
        {
            // Converts the native RunProperties pointer from Module1.lrn into a managed
            // RunProperties, with this run as its container.
            return Convert.RunPropertiesToManaged((Bentley.DgnPlatform.RunProperties*)Module1.lrn((Bentley.DgnPlatform.Run*)m_native)
                , this);
        }
    }

    /// <summary>
    ///  A string of characters with specified properties.
    /// </summary>
    public partial class CharStream : Run
    {
        internal unsafe Bentley.DgnPlatform.CharStream* GetNativeCharStreamP()
        {
            // Reinterprets the base pointer without a type check; this holds because the
            // CharStream constructor passes its own peer up as the base pointer.
            return (Bentley.DgnPlatform.CharStream*)m_native;
        }

        internal unsafe CharStream(Bentley.DgnPlatform.CharStream* peer, object container)
            : base((Bentley.DgnPlatform.Run*)peer, container)
        {
        }

        public unsafe string GetString()
        {
            // The StdWString from Module1.lrl goes through Convert.WStringToManaged to become a
            // managed string.
            return Convert.WStringToManaged((StdWString *)Module1.lrl((Bentley.DgnPlatform.CharStream*)m_native)
                );
        }

    }

    /// <summary>
    ///  A CharStream that has EDF-specific content
    /// </summary>
    public partial class EdfCharStream : CharStream
    {
        internal unsafe Bentley.DgnPlatform.EdfCharStream* GetNativeEdfCharStreamP()
        {
            return (Bentley.DgnPlatform.EdfCharStream*)m_native;
        }

        public unsafe EdfJustification GetEdfJustification()
        {
            // Casts the native value straight to EdfJustification, so the two enumerations have to
            // share numbering.
            return (EdfJustification)Module1.lrk((Bentley.DgnPlatform.EdfCharStream*)m_native)
                ;
        }

    }

    /// <summary>
    ///  A Run subclass encapsulating all fractions.  
    /// </summary>
    public partial class Fraction : Run
    {
        /// <summary>
        /// Private, unlike the internal accessors on CharStream and EdfCharStream; the members
        /// below cast m_native inline instead of calling it.
        /// </summary>
        private unsafe Bentley.DgnPlatform.Fraction* GetNativeFractionP()
        {
            return (Bentley.DgnPlatform.Fraction*)m_native;
        }

        internal unsafe Fraction(Bentley.DgnPlatform.Fraction* peer, object container)
            : base((Bentley.DgnPlatform.Run*)peer, container)
        {
        }

        public unsafe StackedFractionType FractionType
        {
            get
            {
                return (StackedFractionType)Module1.lrj((Bentley.DgnPlatform.Fraction*)m_native)
                    ;
            }
        }
        public unsafe StackedFractionAlignment Alignment
        {
            get
            {
                return (StackedFractionAlignment)Module1.lri((Bentley.DgnPlatform.Fraction*)m_native)
                    ;
            }
            set
            {
                // The managed value is cast to the native StackedFractionAlignment before the
                // call; the enum cast does no validation, so an undefined value passes through as
                // its number.
                Module1.lrh((Bentley.DgnPlatform.Fraction*)m_native, (Bentley.DgnPlatform.StackedFractionAlignment)value)
                    ;
            }
        }
        public unsafe CharStream GetNumerator()
        {
            // Wraps the native CharStream from Module1.lrg in a managed CharStream whose container
            // is this fraction.
            return Convert.CharStreamToManaged((Bentley.DgnPlatform.CharStream*)Module1.lrg((Bentley.DgnPlatform.Fraction*)m_native)
                , this);
        }

        public unsafe CharStream GetDenominator()
        {
            // Wraps the CharStream pointer returned by Module1.lrg for this fraction's pointer,
            // again with this fraction as container.
            return Convert.CharStreamToManaged((Bentley.DgnPlatform.CharStream*)Module1.lrg((Bentley.DgnPlatform.Fraction*)m_native)
                , this);
        }

    }

    /// <summary>
    ///  A Fraction in the form of whole # and fraction sperated by spaces.
    /// </summary>
    public partial class NoBarFraction : Fraction
    {
        /// <summary>
        /// Only reinterprets the peer as a Fraction pointer and forwards it; this class adds no
        /// state.
        /// </summary>
        internal unsafe NoBarFraction(Bentley.DgnPlatform.NoBarFraction* peer, object container)
                    : base((Bentley.DgnPlatform.Fraction*)peer, container)
        {
        }
    }

    /// <summary>
    ///  A Fraction having a solid horizontal bar separating numerator and denominator.
    /// </summary>
    public partial class HorizontalBarFraction : Fraction
    {
        internal unsafe HorizontalBarFraction(Bentley.DgnPlatform.HorizontalBarFraction* peer, object container)
                    : base((Bentley.DgnPlatform.Fraction*)peer, container)
        {
        }
    }

    /// <summary>
    ///  A Fraction having a solid diagonal bar separating Numerator and denominator.
    /// </summary>
    public partial class DiagonalBarFraction : Fraction
    {
        internal unsafe DiagonalBarFraction(Bentley.DgnPlatform.DiagonalBarFraction* peer, object container)
                    : base((Bentley.DgnPlatform.Fraction*)peer, container)
        {
        }
    }

    /// <summary>
    ///  A single space character. Whitespace is composed of any number of space characters in a run
    /// </summary>
    public partial class WhiteSpace : Run
    {
        /// <summary>
        /// Upcasts the peer to a Run pointer; WhiteSpace adds no state of its own.
        /// </summary>
        internal unsafe WhiteSpace(Bentley.DgnPlatform.WhiteSpace* peer, object container)
            : base((Bentley.DgnPlatform.Run*)peer, container)
        {
        }
    }

    /// <summary>
    ///  A single "paragraph" marker, forcing a line break
    /// </summary>
    public partial class LineBreak : WhiteSpace
    {
        internal unsafe Bentley.DgnPlatform.LineBreak* GetNativeLineBreakP()
        {
            // Casts m_native to a LineBreak pointer without a check, relying on the object having
            // been built from a LineBreak peer.
            return (Bentley.DgnPlatform.LineBreak*)m_native;
        }
    }

}
