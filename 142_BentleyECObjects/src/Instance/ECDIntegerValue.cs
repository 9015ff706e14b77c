/*
 * Exposes an integer property value held in an ECDInstance, routing every read and write through
 * InternalValue, which calls the instance's GetIntegerValue and SetIntegerValue. The int, double,
 * string and object accessors convert to and from int and then go through IntValue. All writes
 * therefore share one path, which raises OnECPropertyValueChanged on the containing instance only
 * after the store reports Success. The TryGet methods check IsNull first and return false with 0
 * or null, so callers can tell a null property from a stored zero.
 */
using System;
using System.Globalization;
using Bentley.ECObjects.Schema;
using System.IO;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Internal class implementing IECPropertyValue for integers
    /// </summary>
    internal partial class ECDIntegerValue : ECDPrimitiveValue
        {
        public override int IntValue
            {
            get
                {
                return InternalValue;
                }

            set
                {
                InternalValue = value;
                }
            }

        /// <summary>
        /// Storage is read from and written to BaseECDInstance, the instance given at construction.
        /// The change notice goes to Instance, which walks up any parent value to the outermost
        /// instance.
        /// </summary>
        public virtual int InternalValue
            {
            get { return (BaseECDInstance.GetIntegerValue (this)); }

            set
                {
                // The notice is raised only when the store returns Success, so listeners hear
                // nothing when a write is refused.
                if ( ECOStatus.Success == (BaseECDInstance.SetIntegerValue (this, value)) )
                    {
                    IECInstance instance = Instance;
                    if ( null != instance )
                        instance.OnECPropertyValueChanged (this);
                    }
                }
            }

        //--------------------------------------------------------------------------------------
        // Gets a native object of the int type of this ECDIntegerValue 
        //--------------------------------------------------------------------------------------
        public override object NativeValue
            {
            get { return (InternalValue); }
            // The cast unboxes, so the object must hold an int; a boxed long or double throws
            // InvalidCastException before the store is called.
            set { InternalValue = (int)value; }
            }

        public override string StringValue
            {
            get
                {
                int xValue = IntValue;
                // The "d" format with invariant info gives plain decimal digits with a leading
                // minus and no group separators, so -1234 becomes "-1234" whatever the current
                // culture is.
                return (xValue.ToString ( "d", NumberFormatInfo.InvariantInfo ));
                }

            set
                {
                IntValue = ECObjects.StringToInt ( value );
                }
            }

        public override double DoubleValue
            {
            get { return (double)(IntValue); }
            // The cast drops the fraction toward zero, so 2.9 stores 2 and -2.9 stores -2.
            set { IntValue = (int)value; }
            }

        //--------------------------------------------------------------------------------------
        // IECTypedValue members
        //--------------------------------------------------------------------------------------
        public override IECType Type
            {
            get { return ECObjects.IntegerType; }
            }

        public override bool TryGetDoubleValue ( out double doubleValue )
            {
            // Checking IsNull first keeps a null property apart from a stored 0, which the plain
            // IntValue getter can't show.
            if ( IsNull )
                {
                doubleValue = 0.0;
                return false;
                }

            doubleValue = (double)InternalValue;
            return true;
            }

        public override bool TryGetIntValue ( out int intValue )
            {
            if ( IsNull )
                {
                intValue =  0;
                return false;
                }

            intValue = InternalValue;
            return true;
            }

        public override bool TryGetNativeValue ( out object nativeValue )
            {
            if ( IsNull )
                {
                nativeValue = null;
                return false;
                }

            nativeValue = InternalValue;
            return true;
            }

        /// <summary>
        /// Formats the value directly, with the same invariant "d" format as StringValue, instead
        /// of going through the base class XML serializer.
        /// </summary>
        public override bool TryGetStringValue ( out string stringValue )
            {
            if ( IsNull )
                {
                stringValue = null;
                return false;
                }

            int intValue = InternalValue;
            stringValue = intValue.ToString ( "d", NumberFormatInfo.InvariantInfo );
            return true;
            }

        //--------------------------------------------------------------------------------------
        // return null if value is null. 
        //--------------------------------------------------------------------------------------
        public override IECPropertyValue Clone ( IECValueContainer container )
            {
            return (null);
            }

        //--------------------------------------------------------------------------------------
        // Dump this ECDValue - 
        //--------------------------------------------------------------------------------------
        public override void Dump ( TextWriter output, string linePrefix )
            {
            // The base call throws when output is null, so it runs before any line is written.
            base.Dump ( output, linePrefix );

            if ( linePrefix == null )
                linePrefix = "";

            if ( IsNull )
                {
                output.WriteLine ( linePrefix + "IECPrimitiveValue.StringValue = NULL" );
                output.WriteLine ( linePrefix + "IECIntegerValue.IntValue = NULL" );
                }
            else
                {
                output.WriteLine ( "{0}ECDPrimitiveValue.StringValue = <{1}>", linePrefix, StringValue );
                output.WriteLine ( "{0}ECDIntegerValue.IntValue = <{1}>", linePrefix, IntValue );
                }
            }
        }
    }
