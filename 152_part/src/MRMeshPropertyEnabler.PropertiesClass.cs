using Bentley.ECObjects.Lightweight;

internal partial class MRMeshPropertyEnabler
{
    /// <summary>
    /// The class of the enabler's instances: the string properties its delegates serve (Name, FileName, URL), each
    /// hidden when null and read-only as ElementIsReadOnly decides; the property data is the property's selector.
    /// </summary>
    private LightweightClass MRMeshPropertiesClass
    {
        get
        {
            if (null == m_MRMeshPropertiesClass)
            {
                m_MRMeshPropertiesClass = new LightweightClass("MRMeshProperties");
                foreach (MRMeshPropertySelector selector in new[] { MRMeshPropertySelector.Name, MRMeshPropertySelector.FileName, MRMeshPropertySelector.URL })
                {
                    LightweightStringType type = new LightweightStringType(GetStringDelegate, null);
                    type.IsNullDelegate = IsNull;
                    type.IsReadOnlyDelegate = ElementIsReadOnly;
                    m_MRMeshPropertiesClass.Add(new LightweightProperty(selector.ToString(), type, selector));
                }
            }
            return m_MRMeshPropertiesClass;
        }
    }
}
