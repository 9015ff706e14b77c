/*
 * Exposes properties of a mesh element to the property manager through an EC schema and static or
 * instance callbacks. The constructor registers the enabler with PropertyManager when an instance
 * exists. Schema builds the schema on first access. Each callback receives an MRMeshPropertyData
 * as instanceData and a boxed MRMeshPropertySelector as propertyData, and uses the selector to
 * decide its answer.
 */
using System;
using Bentley.Properties;
using Bentley.Internal.MicroStation;
using System.Runtime.InteropServices;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Lightweight;

[InstanceOnLoad]
internal partial class MRMeshPropertyEnabler : BaseElementPropertyEnabler
{
    /// <summary>
    /// Members without explicit values follow the previous one, so RotationX, RotationY and
    /// RotationZ are 1006, 1007 and 1008.
    /// </summary>
    enum MRMeshPropertySelector { Scale = 1004, URL = 1003, Offset = 1005, RotationX, RotationY, RotationZ, Name = 1001, FileName = 1002, RotationAngle = 1009, ExportResolution = 1010 }
    private IECSchema m_schema;
    private LightweightClass m_MRMeshPropertiesClass;
    static MRMeshPropertyEnabler s_instance = null;


    public MRMeshPropertyEnabler() : base("Bentley.Ustn.MRMeshPropertyEnabler", "MRMeshPropertyEnabler")
    {
        // If no PropertyManager instance exists, the enabler is built but never registered.
        if (null != PropertyManager.Instance)
        {
            PropertyManager.Instance.AddElementPropertyEnabler(this);

        }
    }

    public override IECSchema Schema
    {
        get
        {
            // The schema and its class are created once; later reads return the same object.
            if (null == m_schema)
            {
                m_schema = new ECSchema("MRMeshElementSchema", 1, 0, "cshm");
                m_schema.AddClass(MRMeshPropertiesClass);
            }
            return m_schema;
        }
    }


    [return: MarshalAs(UnmanagedType.U1)]
    private static bool ElementIsReadOnly(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
    {
        // ExportResolution stays editable whatever the lock or model state, and this check runs
        // before instanceData is cast or its element is read.
        if (null != propertyData && (MRMeshPropertySelector)propertyData == MRMeshPropertySelector.ExportResolution)
        {
            return false;
        }

        MRMeshPropertyData propertyData_t = instanceData as MRMeshPropertyData;
        Bentley.Internal.MicroStation.Elements.Element element_t = propertyData_t.Element;
        if (element_t.IsEffectivelyLocked)
        {
            return true;
        }
        ModelReference modelReference_t = element_t.GetModelReference();
        if (null != modelReference_t)
        {
            if (modelReference_t.IsReadOnly)
            {
                return true;
            }

            // An element in a model that is not active, not a self attachment to the active model
            // and not a non-model is treated as read-only.
            if (!modelReference_t.IsActive && !modelReference_t.IsSelfAttachmentToActive && !modelReference_t.IsNonModel)
            {
                return true;
            }
        }
        bool result = (PropertyManager.UnmodifiableComponent(element_t));
        return result;

    }

    static unsafe LWIsNullReturnValue IsNull(object instanceDataIn, object propertyDataIn, int arrayIndexIn, IECPropertyValue propValIn)
    {
        MRMeshPropertySelector propertySelector_t = (MRMeshPropertySelector)propertyDataIn;
        MRMeshPropertyData propertyData_t = instanceDataIn as MRMeshPropertyData;

        // FileName and URL read the same stored name at offset 12, and IsUrl picks which of the
        // two applies; the other reports null and cannot be set.
        if (propertySelector_t == MRMeshPropertySelector.FileName && Module1.IsUrl((BeFileName*)((nint)propertyData_t.Data + 12)))
        { return LWIsNullReturnValue.IsNullCantSet; }
        if (propertySelector_t == MRMeshPropertySelector.URL && !Module1.IsUrl((BeFileName*)((nint)propertyData_t.Data + 12)))
        { return LWIsNullReturnValue.IsNullCantSet; }
        return LWIsNullReturnValue.NotNull;
    }

    unsafe String GetStringDelegate(object instanceDataIn, object propertyDataIn, int arrayIndexIn, IECPropertyValue propValIn)
    {
        MRMeshPropertyData propertyData_t = instanceDataIn as MRMeshPropertyData;
        MRMeshPropertySelector propertySelector_t = (MRMeshPropertySelector)propertyDataIn;
        // Name reads the string at offset 40, while FileName and URL both read offset 12; any
        // other selector gives null.
        switch (propertySelector_t)
        {
            case MRMeshPropertySelector.Name:
                return new string(Module1.WStringCStr((std.wstring*)((nint)propertyData_t.Data + 40)));
            case MRMeshPropertySelector.FileName:
            case MRMeshPropertySelector.URL:
                return new string(Module1.WStringCStr((std.wstring*)((nint)propertyData_t.Data + 12)));
            default:
                return null;
        }
    }


}
