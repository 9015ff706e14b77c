using System;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.DgnPlatformNET.DgnEC;

/// <summary>
/// Custom TypeConverter for supporting standard value lists for ECProperties and managing how the ECProperties are presented in a ProperyGrid.
/// </summary>
partial class ECStandardTypeConverter : Bentley.ECObjects.UI.ECCustomFormatTypeConverter, Bentley.ECObjects.Expressions.IECPropertyValueFormatter, IDGNECPropertyValueFormatter
    {

    private unsafe Bentley.DgnPlatform.IDgnECTypeAdapter* m_nativeAdapter;
    private IDgnECInstance                                m_dgnInstance;
    private Bentley.ECObjects.Instance.IECPropertyValue   m_propertyValue;
    private unsafe Bentley.ECN.ECProperty*                m_nativeProperty;
    private bool                                          m_initialized;
    private unsafe Bentley.ECN.ECClass*                   m_nativeClass;
    private Bentley.DgnPlatformNET.DgnFile                m_dgnfileForSchema;
    /// <summary>
    /// Only the parameterless constructor leaves this true; the native-adapter constructor clears
    /// it, so converters built around a native adapter use the local model.
    /// </summary>
    private Boolean m_useEffectiveModelRef = true; //should the NativePropertyValue be initialized assuming an 
                                                //the effective model ref (for E-E references)
                                                //for top level "refmodel" ECInstances
                                                //or the "local model" (in all other cases)
                                                //only relevant to mixed type converters

    [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    protected unsafe virtual bool IsForArray()
    {
        return false;
    }

    /// <summary>
    /// Initializes a new instance ...
    /// </summary>
    public ECStandardTypeConverter() { }
    /// <summary>
    /// The native adapter pointer is stored as given and not owned here; it must stay valid for the
    /// whole life of this converter.
    /// </summary>
    internal unsafe ECStandardTypeConverter(Bentley.DgnPlatform.IDgnECTypeAdapter* nativeAdapter)
        { m_nativeAdapter = nativeAdapter; m_useEffectiveModelRef = false; }

    internal unsafe Bentley.ECN.ECProperty* GetNativeProperty()
        {
        return m_nativeProperty;
        }

    /// <summary>
    /// Gets the IECProperty corresponding the IDGNECTypeAdapter represented by this ITypeDescriptorContext.
    /// </summary>
    internal Bentley.ECObjects.Schema.IECProperty GetProperty()
        {
        return m_propertyValue.Property;
        }

    /// <summary>
    /// Gets the IECPropertyValue corresponding to the IDGNECTypeAdapter represented by this ITypeDescriptorContext.
    /// </summary>
    internal Bentley.ECObjects.Instance.IECPropertyValue GetPropertyValue()
        {
        return m_propertyValue;
        }

    /// <summary>
    /// Gets the IECInstance containing the property represented by this ITypeDescriptorContext.
    /// </summary>
    internal Bentley.ECObjects.Instance.IECInstance GetManagedInstance()
        {
        // Read into a local once so the null test and the return use the same reference.
        var dgnInstance = m_dgnInstance;
        // The DGN instance wins when one is set; otherwise the instance comes from the property
        // value, which then must not be null.
        return (null != (object)dgnInstance ? dgnInstance : m_propertyValue.Instance);
        }

    /// <summary>
    /// Gets the IDgnECInstance containing the property represented by this ITypeDescriptorContext.
    /// </summary>
    internal IDgnECInstance GetDgnInstance()
        {
        return m_dgnInstance;
        }

    /// <summary>
    /// Should the NativePropertyValue routine try and use the element effective model rel for the Ctor?.
    /// </summary>
    [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal bool UseEffectiveModelRef()
        {
        return m_useEffectiveModelRef;
        }

    /// <summary>
    /// Gets whether an expportable value will have conversions to / from native units
    /// </summary>
    /// <param name="propVal">The EC property value to evaluate</param>
    /// <param name="evalOptions">The evaluation settings used for the property expression engine</param>
    /// <returns>true if the property needs type conversion, false if it doesnt</returns>
    [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe virtual bool RequiresExpressionTypeConversion(Bentley.ECObjects.Instance.IECPropertyValue propVal, Bentley.ECObjects.Expressions.EvaluationOptions evalOptions)
        {
        // If the converter cannot be bound to this property value, no conversion is reported and
        // the native adapter is never called.
        if (!InitFromContext(propVal))
            return false;

        // The managed options are mapped to native flags one by one, starting from zero when
        // conversions are not suppressed.
        Bentley.ECN.EvaluationOptions ecn = (Bentley.ECN.EvaluationOptions)(evalOptions.SuppressTypeConversions ? Bentley.ECN.EvaluationOptions.SuppressTypeConversions : 0);
        if (evalOptions.EnforceUnits)
            ecn |= Bentley.ECN.EvaluationOptions.EnforceUnits;
        if (evalOptions.EnforceGlobalRepresentation)
            ecn |= Bentley.ECN.EvaluationOptions.EnforceGlobalRepresentation;

        return Bentley.DgnPlatformNET.NativeMethods.TypeAdapterRequiresExpressionTypeConversion((Bentley.ECN.IECTypeAdapter*)m_nativeAdapter, ecn);
        }

    /// <summary>
    /// Gets whether or not this class supports a standard set of values that can be picked from a list.
    /// </summary>
    /// <remarks>
    /// Use the <see cref="GetStandardValues"/> method to retrieve the list of values.
    /// </remarks>
    [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public override unsafe bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
        // A context that carries no property value gives false rather than an exception.
        Bentley.ECObjects.Instance.IECPropertyValue propValue = Bentley.ECObjects.UI.ECMultiInstancePropertyAdapter.GetPropertyValueFromContext(context);
        if (null != (object) propValue && InitFromContext(propValue))
            {
            return Bentley.DgnPlatformNET.NativeMethods.TypeAdapterSupportsStandardValues((Bentley.ECN.IECTypeAdapter*)m_nativeAdapter);
            }
        return false;
        }


    /// <summary>
    /// Gets whether or not the TypeConverter's list of standard values is exclusivly adhered to.
    /// </summary>
    /// <returns>This method always returns false.</returns>
    /// <remarks>
    /// If true, it means that the property's value CANNOT contain anything BUT the values specified by <see cref="GetStandardValues"/>.
    /// However, all ECProperties are by their very nature allowed to have values which do not match any value from one of its standard value lists.
    /// </remarks>
    [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext context)
        {
        // Changing this to true would make the grid refuse any typed value that is not in the
        // pick-list.
        return false;   // All ECProperty values may convert to and from strings. Therefore, no string-based standard value is ever exclusive.
        }


    [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type type)
        {
        // Pick-list entries are accepted as input in addition to whatever the base converter
        // takes.
        return (type == typeof(ECStandardTypeConverter.StandardValue)) || base.CanConvertFrom(context, type);
        }

    public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
        // A picked entry is turned into its display string first, so the base converter only ever
        // parses strings.
        var standardValue = value as ECStandardTypeConverter.StandardValue;
        if (null != standardValue)
            value = standardValue.ToString();

        return base.ConvertFrom(context, culture, value);
        }


    /// <summary>
    /// Gets whether or not the IECPropertyValue represented by this DGN ECProperty has child members, and fills out descriptors for those members.
    /// </summary>
    [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe override bool ExpandProperties(Bentley.ECObjects.Instance.IECPropertyValue propVal)
        {
        // The && stops the native call when initialization fails, so an uninitialized adapter is
        // never asked about child properties.
        return InitFromContext(propVal) && Bentley.DgnPlatformNET.NativeMethods.TypeAdapterHasChildProperties((Bentley.ECN.IECTypeAdapter*)m_nativeAdapter);
        }


    /// <summary>
    /// Represents one of a set of String values from which a DGN ECProperty may be chosen.
    /// </summary>
    protected class StandardValue : Bentley.ECObjects.UI.IECStandardValuesEntry
        {
        private String m_displayString;


        /// <summary>
        /// The text is copied into a managed string right away, so the native buffer need only live
        /// for the length of this call.
        /// </summary>
        public unsafe StandardValue(char* str)
            {
            // The string constructor reads up to the first NUL character; a null pointer is not
            // checked here.
            m_displayString = new string(str);
            }

        public override String ToString()
            {
            return m_displayString;
            }

        public virtual String DisplayString
            {
            get
                {
                return m_displayString;
                }
            }
        }
    }


/// <summary>
/// Custom TypeConverter for supporting standard value lists for ECProperties and managing how the ECProperties are presented in a ProperyGrid.
/// </summary>
class ECStandardArrayMemberTypeConverter : ECStandardTypeConverter
    {
    [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    protected override unsafe bool IsForArray()
    {
        return true;
    }

    /// <summary>
    /// Initializes a new instance ...
    /// </summary>
    public ECStandardArrayMemberTypeConverter() { }
    }


/// <summary>
/// Keeps only the native adapter pointer it is given; that pointer is not owned or freed by this
/// object.
/// </summary>
internal partial class PropertyValueFormatOptionsSupplier : Bentley.ECObjects.UI.IPropertyValueFormatOptionsSupplier
    {
    private unsafe Bentley.DgnPlatform.IDgnECTypeAdapter* m_native;

    internal unsafe PropertyValueFormatOptionsSupplier(Bentley.DgnPlatform.IDgnECTypeAdapter* native)
        { m_native = native; }
    }

namespace Bentley.DgnPlatformNET.XDataTree
{
    /// <summary>
    /// base class for ECReportEditors
    /// </summary>
    public class ECReportManager
        {
        /// <summary>
        /// Cached on first use. If the lookup returns null, it is tried again on every later read.
        /// </summary>
        private static Bentley.ECObjects.Schema.IECSchema s_schema = null;

        public static unsafe IECSchema BaseSchema
            {
            get
                {
                // The check and the assignment are not locked, so two threads may both look up the
                // schema; the last one to finish is kept.
                if (null == s_schema)
                    s_schema = XDataTreeManager.GetSchemaForNewInstances(new string(NativeMethods.GetECReportSchemaName()));
                return s_schema;
                }
            }


        /// <summary>
        /// Scans the node and all of the node's descendents that are tables.
        /// </summary>
        public static ReportResults GetReportResults(XDataTreeNode rptNode, DgnModel defaultModel)
        {
            return ReportResults.Create(rptNode, defaultModel);
        }

        /// <summary>
        /// Add an event handler to the ECReportNodeEventRouter.
        /// Event handlers are removed when the host unloads
        /// </summary>
        /// <param name="handler"></param>
        public static void AddEventHandler(ECReportNodeEventHandler handler)
        {
            ECReportNodeEventRouter.Instance.Add(handler);
        }

        /// <summary>
        /// Remove an event handler from the ECReportNodeEventRouter
        /// </summary>
        /// <param name="handler"></param>
        public static void DropEventHandler(ECReportNodeEventHandler handler)
        {
            ECReportNodeEventRouter.Instance.Drop(handler);
        }


        /// <summary>
        /// Unpacks the packed 'flags' which contains the four relationship-related flags
        /// (required, backward, related polymorphic, relationship polymorphic) in consumable form.
        /// </summary>
        public static void ParseRelatedItemFlags(ref bool required, ref bool backward, ref bool relatedPolymorphic, ref bool relationshipPolymorphic, UInt32 flags)
        {
            // Bit layout: 0x1 required, 0x2 backward, 0x4 related polymorphic, 0x8 relationship
            // polymorphic. Higher bits are ignored.
            required = (0 != (flags & 0x1u));
            backward = (0 != (flags & 0x2u));
            relatedPolymorphic = (0 != (flags & 0x4u));
            relationshipPolymorphic = (0 != (flags & 0x8u));
        }

        /// <summary>
        /// Packs the four relationship-related flags (required, backward, related polymorphic, relationship polymorphic)
        /// into a UInt32.
        /// </summary>
        public static UInt32 ConstructRelatedItemFlags([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool required, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool backward, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool relatedPolymorphic, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool relationshipPolymorphic)
        {
            // Must use the same bit layout as ParseRelatedItemFlags. For example, required plus
            // relatedPolymorphic gives 0x1 | 0x4 = 5.
            UInt32 flags = 0;
            if (required)
                flags |= 0x1u;
            if (backward)
                flags |= 0x2u;
            if (relatedPolymorphic)
                flags |= 0x4u;
            if (relationshipPolymorphic)
                flags |= 0x8u;

            return flags;
        }

    }

    /// <summary>
    /// base class for DgnlibUserInterfaceEditors
    /// </summary>
    public class DgnlibUserInterfaceManager
        {
        private static Bentley.ECObjects.Schema.IECSchema s_schema = null;
        private static string s_BaseClassName = null;

        /// <summary>
        /// Same lazy, unlocked caching as in ECReportManager; a null result is not cached.
        /// </summary>
        public static unsafe IECSchema BaseSchema
            {
            get
                {
                if (null == s_schema)
                    s_schema = XDataTreeManager.GetSchemaForNewInstances(new string(NativeMethods.GetDgnlibUserInterfaceSchemaName()));
                return s_schema;
                }
            }

        public static unsafe string BaseClassName
            {
            // The class name is read from native code once and then reused for the rest of the
            // process.
            get { if (null == s_BaseClassName) s_BaseClassName = new string(NativeMethods.GetDgnlibUserInterfaceClassName()); return s_BaseClassName; }
            }
        }

    /// <summary>
    /// base class for DetailingSymbolStyleEditors
    /// </summary>
    public class DetailingSymbolStyleManager
        {
        private static Bentley.ECObjects.Schema.IECSchema s_schema = null;
        private static string s_BaseClassName = null;

        /// <summary>
        /// Same lazy, unlocked caching as the other managers; a null result is not cached.
        /// </summary>
        public static unsafe IECSchema BaseSchema
            {
            get
                {
                if (null == s_schema)
                    s_schema = XDataTreeManager.GetSchemaForNewInstances(new string (NativeMethods.GetDetailingSymbolStyleSchemaName()));
                return s_schema;
                }
            }

        public static unsafe string BaseClassName
            {
            // Read from native code once and then reused.
            get { if (null == s_BaseClassName) s_BaseClassName = new string(NativeMethods.GetDetailingSymbolStyleClassName()); return s_BaseClassName; }
            }
        }
}
