/*
 * Exposes a native-backed date/time property value through the generic property value interface.
 * Every typed accessor ends up at InternalValue, which reads and writes through the owning
 * NativeBackedECInstance, and its setter then tells the owning instance that the value changed.
 * String forms use the invariant sortable "s" pattern, while the XML form carries the raw tick
 * count. The TryGet methods test IsNull first and return false with a default out value instead of
 * reading the native value.
 */
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using System;
using System.IO;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET.DgnEC.NativeBacked
{
    /// <summary>
    /// <see cref="IECPropertyValue"/> implementation for values that are expected to be primitives.
    /// </summary>
    internal class DateTimePropertyValue : PrimitivePropertyValue
    {

        public DateTimePropertyValue(NativeBackedInstance instance, IECProperty prop, ECValueAccessor va)
            : base(instance, prop, va)
        {}

        #region Overridables

        /// <summary>
        /// Gets/sets this <see cref="IECPropertyValue"/> as a <see cref="DateTime"/>.
        /// </summary>
        public virtual DateTime DateTimeValue
        {
            get
            {
                // Delegates to InternalValue, so a subclass that overrides InternalValue changes
                // this property as well.
                return this.InternalValue;
            }
            set   
            { 
                this.InternalValue = value;
            }
            
        }

        /// <summary>
        /// Gets/Sets the value of this <see cref="IECPropertyValue"/> as a <see cref="DateTime"/>.
        /// </summary>
        public virtual DateTime InternalValue 
        {
            get
            {
                return NativeBackedECInstance.GetDateTimeValue(this);
            }

            set
            {
                // The native write comes before the notification, so listeners read the new value;
                // notification is skipped when the value has no owning instance.
                NativeBackedECInstance.SetDateTimeValue(this, value);
                if (null != this.Instance)
                    this.Instance.OnECPropertyValueChanged (this);
            }
        }

        /// <summary>
        /// Gets/sets this <see cref="IECPropertyValue"/> as a <c>object</c>.
        /// </summary>
        public override object NativeValue
        {
            get
            {
                return this.InternalValue;
            }
            set 
            {
                // The cast unboxes, so a null or non-DateTime object throws before anything is
                // written.
                this.InternalValue = (DateTime) value;
            }
        }

        /// <summary>
        /// Gets/sets this <see cref="IECPropertyValue"/> as a <c>string</c>.
        /// </summary>
        public override string StringValue
        {
            get
            {
                // The invariant "s" pattern yields yyyy-MM-ddTHH:mm:ss, dropping fractional
                // seconds and any time zone, so the string form can lose precision that
                // XmlStringValue keeps.
                return this.DateTimeValue.ToString ("s", System.Globalization.DateTimeFormatInfo.InvariantInfo);
            }
            set
            {
                DateTime dateTimeValue = new DateTime();
                Bentley.ECObjects.ECObjects.StringToDateTime (out dateTimeValue, value);
                this.DateTimeValue = dateTimeValue;
            }
        }

        /// <summary>
        /// Gets/sets this <see cref="IECPropertyValue"/> as a xml raw <c>string</c> holding the ticks.
        /// </summary>
        public override string XmlStringValue
        {
            // A long formatted with "g" is its plain decimal tick count; one second after
            // DateTime.MinValue gives "10000000".
            get { return string.Format ("{0:g}", this.DateTimeValue.Ticks); }
            set 
            {
                // Ticks are turned back into a DateTime whose Kind is Unspecified; a tick count
                // outside the DateTime range makes the constructor throw.
                DateTime dateTime = new DateTime (Bentley.ECObjects.ECObjects.StringToInt64 (value));
                this.DateTimeValue = dateTime;
            }
        }

        /// <summary>
        /// Gets the <see cref="ECObjects.DateTimeType"/>.
        /// </summary>
        public override Bentley.ECObjects.Schema.IECType Type
        {
            get
            {
                return Bentley.ECObjects.ECObjects.DateTimeType;
            }
        }


        #endregion

        /// <seealso cref="IECPropertyValue.Clone(IECValueContainer)"/>
        public override IECPropertyValue Clone (IECValueContainer container)
        {
            // The container argument is not used; the clone stays bound to the same native
            // instance, with a new accessor built from this one.
            return new DateTimePropertyValue (this.NativeBackedECInstance, this.Property, new ECValueAccessor(this.ValueAccessor));
        }

        /// <seealso cref="IECPropertyValue.Dump(TextWriter, string)"/>
        public override void Dump (TextWriter output, string linePrefix)
        {
            base.Dump (output, linePrefix);
            // The base Dump receives the prefix as passed, possibly null; it is normalized only
            // for the lines written here.
            if (null == linePrefix)
                linePrefix = "";

            // A null value is reported as NULL without calling the native getter.
            if (this.IsNull)
            {
                output.WriteLine(linePrefix + "PrimitivePropertyValue.StringValue = NULL");
                output.WriteLine(linePrefix + "DateTimePropertyValue.DateTimeValue = NULL");
            }
            else
            {
                output.WriteLine("{0}PrimitivePropertyValue.StringValue = <{1}>", linePrefix, this.StringValue);
                DateTime dateTimeValue = this.DateTimeValue;
                output.WriteLine("{0}DateTimePropertyValue.BooleanValue = <{1}", linePrefix, dateTimeValue);
            }
        }

        #region TypesafeMembers

        /// <summary>
        /// Marshals the result as a one-byte boolean for native callers.
        /// </summary>
        [return : MarshalAs (UnmanagedType.I1)]
        public virtual bool TryGetDateTimeValue (out DateTime dateTimeValue)
        {
            // The check runs first so that a null value is never read through the native getter.
            if (this.IsNull)
            {
                dateTimeValue = new DateTime();
                return false;
            }
            
            DateTime val = this.InternalValue;
            dateTimeValue = val;
            return true;
        }

        [return : MarshalAs (UnmanagedType.I1)]
        public override bool TryGetNativeValue (out object nativeValue)
        {
            if (this.IsNull)
            {
                nativeValue = null;
                return false;
            }
            
            DateTime tempDateTime = this.InternalValue;
            // Boxes the DateTime so it can be returned through the object out parameter.
            object tempObject = ((object)tempDateTime);
            nativeValue = tempObject;
            return true;
        }

        [return : MarshalAs (UnmanagedType.I1)]
        public override bool TryGetStringValue (out string stringValue)
        {
            if (this.IsNull)
            {
                stringValue = null;
                return false;
            }
            DateTime val = this.InternalValue;
            // Uses the same invariant "s" format as StringValue but reads InternalValue directly,
            // bypassing any override of DateTimeValue.
            stringValue = val.ToString("s", DateTimeFormatInfo.InvariantInfo);
            return true;
        }

        #endregion
    }
}
