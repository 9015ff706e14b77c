using Bentley.ECObjects.Standards;
using Bentley.ECObjects.Instance;
using Bentley.Interop.MicroStationDGN;
using Bentley.ECObjects.Schema;
using Bentley.Markup;

///<summary>
///InstanceCollector inherited class used to collect markup and markupextension ECInstances used in MarkupManager.
///</summary>
internal class MarkupCollector : InstanceCollector
    {
    IECInstance  m_originalInstance;
    IECInstance  m_extensionInstance;

    /// <summary>
    /// Keeps the last match of each class. Returning true once both are found ends the scan early.
    /// </summary>
    protected override bool CollectCallback(IECInstance ecInstance, object userObj)
        {
        if (IsMatch (ecInstance, MarkupECSchema.MarkupClass))
            m_originalInstance = ecInstance;
        else if (IsMatch (ecInstance, MarkupECSchema.MarkupExtensionClass))
            m_extensionInstance = ecInstance;

        // Stop asking after we find both
        return (null != m_originalInstance && null != m_extensionInstance);
        }


    public IECInstance  OriginalInstance
        {
        get {return m_originalInstance;}
        }

    public IECInstance  ExtensionInstance
        {
        get {return m_extensionInstance;}
        }

    }
